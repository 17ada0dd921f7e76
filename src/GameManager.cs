/*
 * Sets up a game scene and runs its session from connect to teardown. Start warms shaders, resets
 * the session and loads the saved settings, then broadcasts GameStart, which this component also
 * receives. GameStart either connects to Photon or switches to offline mode and delivers
 * OnJoinedRoom itself. ClearedToSpawn creates the networked aircraft and keeps it in player, and
 * pause, resume and calibration messages are forwarded to it. GameStop sends a crash report and
 * frees the terrain, and a second later it disconnects; the disconnect handler then loads this
 * scene again or MainUI.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour {
    public bool isRestart;
    public GameObject terrainGameObj;
	public CameraManager cameraManager;
	
	public GameObject player;
    public bool alwaysPlayOnline;
    public bool overRidePlayMode;
    public GameObject UIInFlightPanel;
    public GameObject[] spawnSpots;
	public string gameVersion;

    /// <summary>
    /// Local time in file-time ticks, taken when an online session is paused.
    /// </summary>
    long pauseTime;
    int pauseCount;

    void Awake() {
    }

	// Use this for initialization
	void Start () {
		Shader.WarmupAllShaders();
		gameVersion = Global.composeGameVersion();
		
		GlobalGameSession.reset();
		GlobalPilotProfile._LoadSettings();
		GlobalGraphics._LoadSettings();
		GlobalInput._LoadSettings();
		GlobalEveryplay._LoadSettings();
		
		Debug.Log(gameVersion);

        // BroadcastMessage reaches this component too, so GameStart runs only after all the
        // settings above are loaded.
        BroadcastMessage("GameStart");
	}

    void OnDestroy() {
        Global.PreviousSceneName = Application.loadedLevelName;
    }
	
	void OnApplicationPause( bool pause ) {
		
		// only needed for online mode
		
		if ( PhotonNetwork.offlineMode == true )
			return;

		Debug.Log("Game suspended");
		
		if (pause) {
			pauseTime = System.DateTime.Now.ToFileTime();
            // Resuming does nothing, so a paused online session stays dropped and Photon's
            // disconnect callback leads to the scene change in OnDisconnectedFromPhoton.
            PhotonNetwork.Disconnect();			
			
		} else {
        }
	}

    void PlayerDestroyed() {
        cameraManager.ActiveCamera(2);
    }
			
	void GameStart() {
		Debug.LogWarning( "GameManager STEP 3 => GameStart" );
		
		Debug.Log("Send rate: " + PhotonNetwork.sendRate);
		Debug.Log("Send rate On Serialize: " + PhotonNetwork.sendRateOnSerialize);
		
        // connect
        BroadcastMessage("GameConnect");

        if (Global.playOnlineMode) {
            // setup
            PhotonNetwork.sendRate = GlobalNetwork.sendRate;
            PhotonNetwork.sendRateOnSerialize = GlobalNetwork.sendRateOnSerialize;
            PhotonNetwork.ConnectUsingSettings(gameVersion);

            // The profile is read again here so the callsign sent as the Photon player name comes
            // from the saved settings.
            GlobalPilotProfile._LoadSettings();
            PhotonNetwork.playerName = GlobalPilotProfile.profileCallsign;

        } else {
            Debug.Log("Running offline mode");
            // setup
            PhotonNetwork.InstantiateInRoomOnly = false;
            // Offline mode has no server to answer, so once it is enabled the join message is
            // broadcast directly to this object and its children.
            PhotonNetwork.offlineMode = true;

            // go into the (offline) room
            BroadcastMessage("OnJoinedRoom");
        }

        // Camera 0 is used when outside views are disallowed and camera 2 otherwise;
        // PlayerDestroyed also switches to camera 2.
        if (GlobalNetwork.isNoOutsideView) {
            cameraManager.ActiveCamera(0);
        } else {
            cameraManager.ActiveCamera(2);
        }

    }
	
    void GamePause() {
        Debug.Log("Game Pause");
        if (player) {
            player.BroadcastMessage("GamePause");
        }
    }

    void GameResume() {
        Debug.Log("Game Resume");
        if (player) {
            player.BroadcastMessage("GameResume");
        }
    }

    void GameStop() {

        GameObject playerGameObj = GameObject.FindGameObjectWithTag("Player");
        if (playerGameObj) {
            playerGameObj.BroadcastMessage("CrashReport");
        }

        Destroy(terrainGameObj);
        Resources.UnloadUnusedAssets();

        Invoke("LateGameStop", 1.0f);       // makes some time to run CrashReport above

    }

    void LateGameStop() {

        // free players resource
        if (PhotonNetwork.offlineMode) {
            // Offline there is no connection to close, so the disconnect handler is called
            // directly to reach the same scene change.
            OnDisconnectedFromPhoton();
        } else {
            PhotonNetwork.Disconnect();
        }

    }

    void GameRestart() {

    }

    void OnDisconnectedFromPhoton() {

        Debug.Log("Disconnected From Photon");

        // back to UI
        if (isRestart) {
            isRestart = false;
            // A pending restart clears the flag and reloads the current scene; otherwise play
            // returns to MainUI.
            Application.LoadLevel(Application.loadedLevel);
        } else {
            Application.LoadLevel("MainUI");
        }

    }

    void OnConnectionFail() {

    }

    void OnPhotonJoinRoomFailed() {
        PhotonNetwork.Disconnect();
    }
    void OnPhotonCreateRoomFailed() {
        PhotonNetwork.Disconnect();
    }

    void OnFailedToConnectToPhoton(DisconnectCause cause) {

    }

    void ClearedToSpawn(Transform spawnSpot) {

        player = Spawn(spawnSpot);

    }

    public GameObject Spawn(Transform spawnSpot) {

        GameObject player = null;

        // Throws if no object is tagged SeaLevel, since the spawn offset below is measured from
        // its position.
        Transform absoluteZero = GameObject.FindGameObjectWithTag("SeaLevel").transform;

        object[] myCustomInitData = {
            spawnSpot.transform.position - absoluteZero.position,          // localize position to other players
            Global.playerSide
        };

        // we must tell Photon about our new network object. Use the resources path to the prototype we want to instantiate.
        player = PhotonNetwork.Instantiate(Global.PlayerAircraftName + "_network", spawnSpot.position, spawnSpot.rotation, 0, myCustomInitData);

        return player;

    }

    void TouchTap(string source) {

        if (source == "tapCenter") {
            BroadcastMessage("AccelerometerCalibrate");
        }

    }

    void AccelerometerCalibrate() {
        if (player) {
            player.BroadcastMessage("AccelerometerCalibrate");
        }
    }
}
