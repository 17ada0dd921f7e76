/*
 * Scripts the messages of a first helicopter mission. MissionStart shows the briefing, and the
 * fighter, helicopter and troop groups then appear one second apart. Waypoint, loading, unloading
 * and end events each send their text upwards as showTexts.
 */
using UnityEngine;
using System.Collections;

public class Mission1 : MonoBehaviour
{

	public GameObject Fighters;
	public GameObject Helis;
	public GameObject Troops;
	string [] texts;
	

	void Awake()
	{
		// All three groups start inactive, so nothing moves before the briefing.
		Fighters.SetActive(false);
		Helis.SetActive(false);
		Troops.SetActive(false);
	}
	// Use this for initialization
	IEnumerator MissionStart ()
	{
		// Unity runs this as a coroutine. The briefing and fighters appear 3 seconds in, the
		// helicopters at 4 seconds and the troops at 5.
		yield return new WaitForSeconds(3f);
		texts = new string[8];
		texts[0] = ("This HQ, welcome to your first mission.");
		texts[1] = ("Our convoy was attacked by the VCs.\nThey are requesting for reinforcement.");
		texts[2] = ("Follow the red arrow to the carrier.\nPick and bring more grunts into the battle.");
		texts[3] = ("Watch out for enemy fires. ");
		texts[4] = ("An UH-1B Gunship will follow you for protection.");
		texts[5] = ("Keep an eye on him and also the traffics as well. Over");
		texts[6] = (".................");
		texts[7] = ("Roger! let's go!");
		
		this.SendMessageUpwards("showTexts", texts);
		Fighters.SetActive(true);
		
		yield return new WaitForSeconds(1f);
		Helis.SetActive(true);
		yield return new WaitForSeconds(1f);
		Troops.SetActive(true);
	}
	
	void WaypointFinish(int wayPointIndex)
	{
		// Only waypoints 1 (pickup) and 2 (landing zone) have messages; any other index is
		// ignored.
		switch(wayPointIndex)
		{
			
		case 1:
			texts = new string[4];
			texts[0] = ("Touched down.");
			texts[1] = ("Loading troop.");
			texts[2] = ("Be aware of heavy load.");
			texts[3] = ("We don't want to be shot down in this area.");
			this.SendMessageUpwards("showTexts", texts);
			break;
		case 2:
			texts = new string[2];
			texts[0] = ("Touch downed on Landing Zone.");
			texts[1] = ("Troop deployed. Clear for Return To Base.");
			this.SendMessageUpwards("showTexts", texts);
			break;
		default:
			break;
		
		}
		
	}

	
	void MissionCompleted()
	{
		texts = new string[1];
		
		texts[0]= ("Mission #1 completed.");
		
		
		this.SendMessageUpwards("showTexts", texts);
	}
	
	void MissionFailed()
	{
		texts = new string[2];
		
		texts[0]= ("Player is killed.");
		texts[1]= ("Mission failed!");
		
		
		this.SendMessageUpwards("showTexts", texts);
	}
	
	void TransportableFulled()
	{
		texts = new string[2];
		texts[0]= ("Troop on board.");
		texts[1]= ("Now head to the LZ.");
		this.SendMessageUpwards("showTexts", texts);
	}
	
	void TransportableEmptied()
	{
		texts = new string[2];
		texts[0]= ("Troop unloaded.");
		texts[1]= ("Fly home baby!");
		this.SendMessageUpwards("showTexts", texts);
	}
	

}
