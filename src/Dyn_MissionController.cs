/*
 * Decides a mission's outcome by counting primary targets for each side. When enabled, Start
 * schedules SlowUpdate1 to rebuild both target lists every 2 seconds and SlowUpdate2 to judge them
 * every 2 seconds after a 60 second delay. Once a side has no primary targets left, the verdict
 * goes out as a MissionSuccess or MissionFailed message both up and down the hierarchy. This
 * component then shows the result text and destroys its own game object.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class Dyn_MissionController : MonoBehaviour
{
	GameObject FlightEnv;
	
	public GlobalDist.GameDistribution gameDist;
	public bool enable = true;

	/// <summary>
	/// Side the local player is on; it decides which side's empty target list counts as success.
	/// </summary>
	public int mySide = 1;// 1 or 2
	
	public string[] missionObjective;
	
	//this List will be destryed at the mission destroying.
	public ArrayList primaryTarget_side_1_List = new ArrayList();
	public int side_1_primary_counter = 0;
	
	public ArrayList primaryTarget_side_2_List = new ArrayList();
	public int side_2_primary_counter = 0;
	
	public bool testMissionConclude = false;
	
	/// <summary>
	/// Guards the victory counter. SlowUpdate2 sends the verdict both upwards and downwards, and
	/// both paths reach this object, so MissionSuccess can run twice before the deferred Destroy
	/// takes effect.
	/// </summary>
	bool run_once=false;
	
	void Awake(){
		// A controller built for another game distribution switches itself off here, so Start
		// schedules nothing and every message handler returns early.
		if(gameDist != GlobalDist.gameDist)
		{
			enable = false;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if(!enable)
		{
			return;
		}
		FlightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");

		InvokeRepeating("SlowUpdate1",0f,2f);
		InvokeRepeating("SlowUpdate2",60f,2f);
		Invoke ("DisplayMissionObjective", 2f);
	}
	
	void MissionSuccess()
	{
		if(!enable)
		{
			return;
		}
		string[]texts = new string[2];
		texts[0]="Main Objective Accomplished!";
		texts[1]="Return to base.";
		
		this.SendMessageUpwards("showTexts", texts);
		if(!run_once)
		{
			run_once=true;
			GlobalGameSession.my_victories++;
		}
		
		MissionConclude();
		
	}
	
	void MissionFailed()
	{
		if(!enable)
		{
			return;
		}
		string [] texts = new string[2];
		texts[0]="Main Objective Failed!";
		texts[1]="Return to base.";		
		
		this.SendMessageUpwards("showTexts", texts);
		
		MissionConclude();
	}
	
	void MissionConclude ()
	{
		Destroy(this.gameObject);
	}
	
	void DisplayMissionObjective ()
	{
		if(!enable)
		{
			return;
		}
		FlightEnv.BroadcastMessage("showTexts", missionObjective);
	}
	
	
	void FindPrimartTarget(string targetTag)
	{
		ObjectInfo[] allTargets = GameObject.FindObjectsOfType<ObjectInfo>();
		
		foreach(ObjectInfo oi in allTargets)
		{
				
			// An objective type can equal only one of the two values, so a target lands in at most
			// one list; objects of any other type are ignored.
			if(oi.myObjectiveType == ObjectInfo.ObjectiveType.PrimarySide1)
			{
				primaryTarget_side_1_List.Add(oi);
			}
			if(oi.myObjectiveType == ObjectInfo.ObjectiveType.PrimarySide2)
			{
				primaryTarget_side_2_List.Add(oi);
			}
		}
	}

	void SlowUpdate1()
	{
		if(!enable)
		{
			return;
		}
		// The lists are rebuilt from scratch on each pass, so destroyed targets drop out without
		// any removal bookkeeping.
		primaryTarget_side_1_List.Clear();
		primaryTarget_side_2_List.Clear();
		FindPrimartTarget(string.Empty);
		
		side_1_primary_counter = primaryTarget_side_1_List.Count;
		side_2_primary_counter = primaryTarget_side_2_List.Count;		
	}
	
	void SlowUpdate2()
	{
		if(!enable)
		{
			return;
		}
		// Side 1 is tested first, so if both lists are empty at once the side 1 rule decides: a
		// side 2 player wins and a side 1 player loses.
		if(primaryTarget_side_1_List.Count==0)
		{
			if(mySide == 2)
			{
				this.SendMessageUpwards("MissionSuccess",SendMessageOptions.RequireReceiver);
				this.BroadcastMessage("MissionSuccess",SendMessageOptions.RequireReceiver);
			}
			else
			{
				this.SendMessageUpwards("MissionFailed",SendMessageOptions.RequireReceiver);
				this.BroadcastMessage("MissionFailed",SendMessageOptions.RequireReceiver);
			}
			return;
		}
		
		if(primaryTarget_side_2_List.Count==0)		
		{
			if(mySide == 1)
			{
				this.SendMessageUpwards("MissionSuccess",SendMessageOptions.RequireReceiver);
				this.BroadcastMessage("MissionSuccess",SendMessageOptions.RequireReceiver);
			}
			else
			{
				this.SendMessageUpwards("MissionFailed",SendMessageOptions.RequireReceiver);
				this.BroadcastMessage("MissionFailed",SendMessageOptions.RequireReceiver);
			}
			return;
		}
	}
}
