using UnityEngine;
using System.Collections;

public class PlayerManagerNET : Photon.MonoBehaviour
{
	Transform tSeaLevel;

	public string ownerName;
	public int ownerID;
	public bool isOwnerMasterClient = false;
	public bool isRemote = false;
	public string playerPrefabPath = "MainPrefabs/Aircrafts/Players";
	public string obsrvrPrefabPath = "MainPrefabs/Aircrafts/Observers";
	public string playerPrefabName;
	public string obsrvrPrefabName;
	public Vector3 playerPosition = Vector3.zero;
	public Vector3 correctPlayerPos = Vector3.zero;
	public Quaternion correctPlayerRot = Quaternion.identity;
	public Vector3 correctVelocity = Vector3.zero;

	/// <summary>
	/// Only slot 0 of the buffer is written by OnPhotonSerializeView and read by FixedUpdate.
	/// </summary>
	public double m_InterpolationBackTime = 0.1;
	public double m_ExtrapolationLimit = 0.5;
	internal struct State
	{
		internal double timestamp;
		internal Vector3 pos;
		internal Vector3 velocity;
		internal Quaternion rot;
		internal Vector3 angularVelocity;
	}

	// We store twenty states with "playback" information
	private State[] m_BufferedState = new State[20];
	private int m_TimestampCount;

	public GameObject player;
	Transform playerTransform;
	Rigidbody playerRigid;
	int c=0;

	bool isMove=false;
	Vector3 dest;

	void Start ()
	{
		isOwnerMasterClient = photonView.owner.isMasterClient;
		tSeaLevel = GameObject.FindGameObjectWithTag ("SeaLevel").transform;
        BroadcastMessage("InstantiateCoroutine", SendMessageOptions.RequireReceiver);

		if(isRemote){
			// Remote copies check every 10 seconds, after a 20 second delay, whether the owner has
			// left or the aircraft is gone.
			InvokeRepeating ("CheckMissingPlayerObj", 20, 10);
		}

	}

	void OnPhotonInstantiate (PhotonMessageInfo info){
	}

	void spawnUnit ()
	{
		// With no owner left, the aircraft and this proxy are both removed.
		if (photonView.owner == null) {
			if (player) {
				Destroy (player);
			}
			Destroy (gameObject);
			return;
		}


		// A missing aircraft is spawned again.
		if (player==null) {
			BroadcastMessage("InstantiateCoroutine", SendMessageOptions.RequireReceiver);
		}
	}

	void CheckMissingPlayerObj ()
	{
		spawnUnit ();
	}

	IEnumerator InstantiateCoroutine ()
	{

		isRemote = !photonView.isMine;

		if (isRemote) {//for remote owners
			isMove=false;
			object[] objs = photonView.instantiationData;
			// Instantiation data carry the position relative to sea level at index 0 and the side
			// at index 1.
			Vector3 relPos = (Vector3)objs [0];


			transform.position = relPos + tSeaLevel.position;

			int mySide = (int)objs [1];

			ResourceRequest request = Resources.LoadAsync (obsrvrPrefabPath+obsrvrPrefabName);
			while (!request.isDone) {
				yield return 0;
			}
			GameObject preCache = request.asset as GameObject;

			// The observer is created inactive at the extrapolated destination and shown four
			// seconds later, giving the synced state time to arrive.
			yield return new WaitForSeconds (2f);
            Debug.Log("Loading observer resource: " + obsrvrPrefabPath + obsrvrPrefabName);
            player = (GameObject)Instantiate(preCache, dest, transform.rotation);
			player.SetActive (false);
			playerRigid = player.GetComponent<Rigidbody> ();

			if (playerRigid) {
				// Frozen rotation and a zeroed center of mass keep physics from spinning the
				// observer, whose pose is set directly in FixedUpdate.
				playerRigid.freezeRotation = true;
				playerRigid.centerOfMass = Vector3.zero;
			}	

			 
			StateSyncRemoteNET stateSyncRemote = player.GetComponent<StateSyncRemoteNET> ();
			stateSyncRemote.parentNETManager = gameObject.GetComponent<PlayerManagerNET> ();

			yield return new WaitForSeconds (4f);
			player.SetActive (true);

			player.BroadcastMessage ("SetOwnerName", photonView.owner.name, SendMessageOptions.DontRequireReceiver);
			player.BroadcastMessage ("SetObserverMode", SendMessageOptions.DontRequireReceiver);

			player.BroadcastMessage ("SetSide",mySide);
			Debug.Log ("Spawn remote player: " + player.name+" | side: "+mySide);

			playerRigid.position = dest;

			isMove = true;
		} else {//for player owner

            Debug.Log("Loading player resource: " + playerPrefabPath + playerPrefabName);

			Debug.Log ("Local player side: "+Global.playerSide);
            // The owner loads the prefab synchronously and places it at this object's pose.
            player = (GameObject)Instantiate(Resources.Load(playerPrefabPath + playerPrefabName), transform.position, transform.rotation);
            player.BroadcastMessage ("SetSide",Global.playerSide);

			StateSyncNET stateSync = player.GetComponent<StateSyncNET> ();
			stateSync.parentNETManager = gameObject.GetComponent<PlayerManagerNET> ();
		}

		player.transform.position = transform.position;

		playerTransform = player.transform;
		playerRigid = player.GetComponent<Rigidbody> ();


		// Suffixing the view ID gives each spawned aircraft a distinct name.
		player.name += "~"+photonView.viewID;
		Shader.WarmupAllShaders();

		yield return new WaitForSeconds (0f);
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		
		if (stream.isWriting&&isRemote==false) {//Host local
			

			if (playerTransform) {
				// Sends three values in a fixed order, position relative to this object, then
				// rotation, then velocity; the reader below must read them in the same order.
				stream.SendNext (playerTransform.GetComponent<Rigidbody>().position - transform.position);				
				stream.SendNext (playerTransform.GetComponent<Rigidbody>().rotation);		


				stream.SendNext (playerTransform.GetComponent<Rigidbody>().velocity);		

			}
		} else if (isRemote)
		{

			Vector3 pos = Vector3.zero;
			Vector3 vel=Vector3.zero;

			Quaternion rot = Quaternion.identity;
			Vector3 velocity=Vector3.zero;


			// Adds this object's own position back to restore a world position.
			pos = (Vector3)stream.ReceiveNext()+transform.position;
			rot = (Quaternion)stream.ReceiveNext ();
			vel = (Vector3)stream.ReceiveNext ();


			State state;
			state.timestamp=info.timestamp;
			state.pos = pos;

			state.velocity = vel;
			state.rot = rot;
			state.angularVelocity = velocity;

			// Each sample replaces the previous one and keeps Photon's send timestamp for
			// extrapolation.
			m_BufferedState[0] =state;

		}
	}

	void FixedUpdate () {

		State targetState = m_BufferedState [0];

		// Extrapolates by the sample's age, e.g. position (0,100,0), velocity (50,0,0) and age 0.2
		// s give (10,100,0).
		float velTime = (float)(PhotonNetwork.time - targetState.timestamp);
		dest = targetState.pos + targetState.velocity * velTime;


		if ( isMove && isRemote && playerTransform!=null) {

			float distance= Vector3.Distance (playerRigid.GetComponent<Rigidbody>().position, dest);

			// With no sample received the buffered state is all zeros and dest is zero, so the
			// observer stays hidden.
			if (dest==Vector3.zero) {
				player.SetActive (false);
				return;
			} else {
				player.SetActive (true);
			}

			float myMoveSpeed;
			// Lerp clamps its factor to 1, so a slow target 100 units away with a 0.02 s step
			// (factor 2) snaps at once, while a fast one moves 1 percent of the gap each step.
			if (targetState.velocity.magnitude < 5) {
				myMoveSpeed = distance * Time.deltaTime;
			} else {
				myMoveSpeed = distance * Time.deltaTime * 0.005f;
			}

			if (distance < 200) {
				playerRigid.position = Vector3.Lerp (playerRigid.position, dest,  myMoveSpeed);
				c = 0;
			} else {
				// Gaps of 200 or more are left alone until they last 100 consecutive steps, then
				// the observer jumps to the destination.
				c++;
				if (c >= 100) {
					playerRigid.position = dest;
					c = 0;
				}
			}
					
			playerRigid.rotation = Quaternion.Lerp (playerRigid.rotation, targetState.rot, Time.deltaTime*5);
			// Velocity is copied directly so the rigidbody keeps moving between samples.
			playerRigid.velocity = targetState.velocity;
		}
	}

	void AccelerometerCalibrate ()
	{
		player.BroadcastMessage ("AccelerometerCalibrate", SendMessageOptions.DontRequireReceiver);
	}

	void GamePause ()
	{
		player.BroadcastMessage ("GamePause");
	}

	void GameResume ()
	{
		player.BroadcastMessage ("GameResume");
	}

	void OnDestroy ()
	{
		// The spawned aircraft is removed with its proxy.
		Destroy (player);
	}

	void PlayerDestroyed ()
	{
        // Removes this proxy across the network when the player's aircraft is destroyed.
        if (gameObject)
            PhotonNetwork.Destroy(gameObject);
	}

	void GameRestart (Transform tSpawnSpot)
	{
		if (player) {
			// Moves the aircraft to the spawn spot before telling its components to restart.
			player.transform.position = tSpawnSpot.position;
			player.transform.rotation = tSpawnSpot.rotation;

			player.BroadcastMessage ("GameRestart");
		}
	}

	void SetHome (Transform home)
	{
		if (player) {
			player.BroadcastMessage ("SetHome", home, SendMessageOptions.DontRequireReceiver);
		}

	}
}
