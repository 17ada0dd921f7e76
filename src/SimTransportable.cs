/*
 * Lets an aircraft pick up personnel by staying in contact with them, and drop them when it is
 * nearly stopped inside a zone tagged "ReLoad". Collected objects are parented to seats and kept
 * in passengers. Changes are followed by an UpdateMass broadcast that sets rigidbody mass from the
 * passenger count. A copy with isRemote set ignores trigger contact. Such a copy is driven only
 * through RequestCollectPassenger and RequestReleasePassengers, and it skips the UI text and mass
 * updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimTransportable : MonoBehaviour {

	public Rigidbody aircraft_rig;
	
	public float VehicleEmptyWeight;
	public float unitWeight = 100;
	
	public GameObject flightEnvironment;
	
	private string deployZoneTagName = "ReLoad";
	
	
	public int availableSeat;
	public int passengerCount;
	public Transform[] seats;
	public Transform[] deploySpots;
	
	public ArrayList passengers = new ArrayList();
	
	public int personelLayerID = 21;
	/// <summary>
	/// Tags are matched with string.Contains, so any tag that is a substring of this string is
	/// accepted; for example "Pilot" also matches.
	/// </summary>
	public string personelTagNameList = "DownedPilot";
	
	public bool isRemote;
	public bool isDisableCollector;
	
	void Start(){
	
		VehicleEmptyWeight = aircraft_rig.mass;
		
		flightEnvironment = GameObject.FindGameObjectWithTag("FlightEnvironment");
		
		availableSeat = seats.Length;
		passengerCount = passengers.Count;
		
	}
	
	void OnTriggerEnter(Collider other){
		
		if (other.gameObject.tag == deployZoneTagName){
			
			// Collection is off while inside the deploy zone, so passengers released there are not
			// picked straight back up.
			isDisableCollector = true;
			
		}
		
	}
	
	void OnTriggerExit(Collider other){
		if (other.gameObject.tag == deployZoneTagName){
			
			isDisableCollector = false;
		}
	}
	
	void OnTriggerStay(Collider other){
		if (isRemote) return;
		
		if (other.gameObject.tag == deployZoneTagName){
			
			// Zeroing passengerCount before messaging stops later OnTriggerStay calls from
			// starting the release again on every physics step.
			if (aircraft_rig.velocity.magnitude < 1){ // less than 1 m/s
				if (passengerCount > 0){
					passengerCount = 0;
					SendMessageUpwards("PlayerReleasePassengers");
					BroadcastMessage("ReleasePassengers");
				}
				return;
			}
		
		}
		
		if ((other.gameObject.layer == personelLayerID) 
		           && !isDisableCollector
		           && personelTagNameList.Contains(other.gameObject.tag)){
			
			
			SendMessageUpwards("PlayerCollectPassenger", other.gameObject.name);
			CollectPassenger(other);
		}
		
	}
	
	/// <summary>
	/// Re-announces each currently held passenger by name to listeners above.
	/// </summary>
	void InitialStateSync(){
		for (int i=0;i<passengers.Count;i++){
			GameObject go = (GameObject)passengers[i];
			SendMessageUpwards("PlayerCollectPassenger", go.name);
			
		}
	}
	
	void RequestReleasePassengers(PhotonPlayer requester){
		
		BroadcastMessage("ReleasePassengers");
	}
	
	void RequestCollectPassenger(string passengerName){
		GameObject go = GameObject.Find(passengerName);
		if (go != null && go.GetComponent<Collider>() != null){
			CollectPassenger(go.GetComponent<Collider>());
		}
		
	}
		
	void CollectPassenger(Collider other){
		if (availableSeat > 0){
			// Seats fill from the end of the array: with 4 seats, the first passenger goes to
			// seats[3] and the next to seats[2]. With no seat left the passenger is ignored, but
			// mass is still refreshed below.
			Transform theSeat = seats[availableSeat - 1];
			availableSeat = availableSeat - 1;
			other.gameObject.BroadcastMessage("OnBoardNow");
			passengers.Add(other.gameObject);
			
			other.gameObject.transform.parent = theSeat;
			other.gameObject.transform.localPosition = Vector3.zero;
			other.gameObject.transform.localEulerAngles = Vector3.zero;

			
			
			if (!isRemote){
				other.BroadcastMessage("SetOwnerPlayer", PhotonNetwork.player, SendMessageOptions.DontRequireReceiver);
				
				flightEnvironment.BroadcastMessage("showText", "Passenger is onboard.");		
			}
		}
		
		
		if (!isRemote){
			BroadcastMessage("UpdateMass");
		}
		
	}
	
	IEnumerator ReleasePassengers(){
		
		
		yield return new WaitForSeconds(3);
		
		// After a 3 s wait, passengers leave one per second and j cycles through deploySpots; with
		// 2 spots and 3 passengers they go to spots 0, 1, 0.
		for (int i=0,j=0;i<passengers.Count;i++){
			GameObject passenger_go = (GameObject)passengers[i];
			
				if (passenger_go.transform.parent != null){
					passenger_go.transform.parent=null;
				}
				
				passenger_go.BroadcastMessage("ReleaseNow", deploySpots[j].position, SendMessageOptions.DontRequireReceiver);
				
				yield return new WaitForSeconds(1);
				
				j++;
				if (j>=deploySpots.Length) j = 0;
			
		}
		
		passengers.Clear();
		
		if (!isRemote){
			flightEnvironment.BroadcastMessage("showText", "Passengers released.");
			BroadcastMessage("UpdateMass");
		}
		
		// Resetting the count makes seats fill from the last one again on the next pickup.
		availableSeat = seats.Length;
		
		
	}
	
	IEnumerator UpdateMass(){
		
		passengerCount = passengers.Count;
		
		// For 0.25 s the mass carries 5 extra units, then it settles; an empty mass of 1000 with 2
		// passengers gives 1700, then 1200.
		aircraft_rig.mass = VehicleEmptyWeight + unitWeight*(passengerCount + 5);
		
		yield return new WaitForSeconds(0.25f);
		
		aircraft_rig.mass = VehicleEmptyWeight + unitWeight*(passengerCount);
		
		
	}
	
}
