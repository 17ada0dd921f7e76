/*
 * Places a fleet object at a random spot shared through room custom properties. The master client
 * picks a position and heading once at start and stores them under keys built from the object
 * name. Every client then reads them back every three seconds, applies them and activates a second
 * positioner if one is set. On Easy with the flag set, nothing is written or read.
 */
using UnityEngine;
using System.Collections;

public class SimCarrierRandomPosition : MonoBehaviour {
	
	public bool disbleOnEasyMode;
	
	public Transform[] spawnAreas;
	Transform tSeaLevel;
	
	public SimCarrierRandomPosition secondRandomPosition;
	
	// Use this for initialization
	void Start () {
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		if( GlobalGamePlayInterface.gameDiffMode==GlobalGamePlayInterface.GameDiffMode.Easy && disbleOnEasyMode){
			return;
		}
		
		if(PhotonNetwork.isMasterClient ){
			ExitGames.Client.Photon.Hashtable myHash = new ExitGames.Client.Photon.Hashtable();
			// The position is stored relative to sea level, and each client adds its own sea-level
			// position back when reading.
			myHash.Add( gameObject.name+"_fleet_location", genRandomPosition() - tSeaLevel.position );
			myHash.Add( gameObject.name+"_fleet_heading", UnityEngine.Random.Range(0,360f) );
			PhotonNetwork.room.SetCustomProperties( myHash );
		}
		InvokeRepeating("SlowUpdate",0.0f,3.0f);
	}
	
	void SlowUpdate () {
		ExitGames.Client.Photon.Hashtable myHash = PhotonNetwork.room.customProperties;
		// Until the properties arrive, the object keeps its current placement.
		if(myHash[ gameObject.name+"_fleet_location" ]==null) return;
		transform.position = (Vector3)myHash[ gameObject.name+"_fleet_location" ] + tSeaLevel.position;
		transform.eulerAngles = new Vector3( transform.eulerAngles.x, (float)myHash[ gameObject.name+"_fleet_heading" ], transform.eulerAngles.z);
		if(secondRandomPosition){
			secondRandomPosition.gameObject.SetActive(true);
		}
	}
	
	Vector3 genRandomPosition(){
		Vector3 p = Vector3.zero;
		// With no spawn areas the current position is kept. Otherwise a random area's sphere
		// radius bounds a square offset in x and z; for example, radius 500 gives up to ±500 on
		// each axis, while y stays at the object's own height.
		if(spawnAreas.Length==0){
			p = new Vector3( transform.position.x, transform.position.y, transform.position.z);
		}else{
			int selection = UnityEngine.Random.Range(0, spawnAreas.Length);
			float areaSize = spawnAreas[selection].GetComponent<SphereCollider>().radius;
			p = new Vector3( spawnAreas[selection].position.x + UnityEngine.Random.Range(-areaSize,areaSize),transform.position.y,
						spawnAreas[selection].position.z + UnityEngine.Random.Range(-areaSize,areaSize) );
		}
		return p;
	}

}
