/*
 * Spawns a networked scene object at this transform on the master client after a delay, then can
 * respawn it or destroy this spawner once it is gone. Start schedules SlowStart, SlowStart spawns
 * and may start a 60-second respawn check, and spawning may start a 2-second check that removes
 * the spawner.
 */
using UnityEngine;

public class AutoSceneSpawn : MonoBehaviour {
	public bool isOfflineOnly = false;
	public GameObject objectNetworkPrefab;
	public float delaySpawn = 5.0f;
	public float randomDelay = 0f;
	public int primaryTargetSideCode = 0;
	public GameObject sceneObj;
	public bool autoRespawnWhenDestroyed = false;
	public bool autoRespawnAct = false;
	public bool autoDestroy = false;
	public float skillIndex = 1.0f;
	public Transform[] wayPoints;
	private Transform tSeaLevel;
	
	void Start() {
		if(isOfflineOnly && !PhotonNetwork.offlineMode){
			Destroy(gameObject);
		}
		// With delaySpawn 5 and randomDelay 2, the first spawn comes 8 to 10 seconds after Start.
		Invoke("SlowStart",3f+delaySpawn+Random.Range(0f,randomDelay));
		// SlowStart fires at least 3 seconds later, so tSeaLevel is set before SpawnSceneObj uses
		// it.
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}
	void AutoRespawn(){
		autoRespawnAct = true;
		if(sceneObj == null){
			SpawnSceneObj();
		}
	}
	void AutoDestroy(){
		if(sceneObj == null){
			Destroy(gameObject);
		}
	}
	void SlowStart () {
		SpawnSceneObj();
		if(autoRespawnWhenDestroyed){
			InvokeRepeating("AutoRespawn",60f,60f);
		}
	}

	void SpawnSceneObj(){
		if(PhotonNetwork.isMasterClient){
			// The instantiation data holds rotation, offset from the sea-level object, network
			// time and side code, in that order.
			sceneObj = PhotonNetwork.InstantiateSceneObject(objectNetworkPrefab.name, transform.position, transform.rotation, 0, new object[]{transform.rotation, transform.position - tSeaLevel.position , PhotonNetwork.time, primaryTargetSideCode});
			sceneObj.transform.position = transform.position;
			sceneObj.transform.rotation = transform.rotation;
			// Waypoints and skill index are sent only when at least one waypoint is assigned.
			if(wayPoints.Length>0){
				sceneObj.BroadcastMessage("SetActionWaypoint",wayPoints);
				sceneObj.BroadcastMessage("SetSkillIndex",skillIndex);
			}
			if(autoDestroy){
				InvokeRepeating("AutoDestroy",5f,2f);
			}
		}
	}
}
