/*
 * Finds or creates a survival room and spawns the local player in it. On a room list update, Easy
 * or offline play joins the first open room that suits the aircraft type and tier, or creates one;
 * other modes show the room-select panel. OnJoinedRoom publishes the terrain when this client made
 * the room, picks a side and broadcasts LoadTerrainNow. SpawnPlayerNow waits for the terrain, then
 * RPC_SpawnPlayerAt finds a spawn object by name, broadcasts ClearedToSpawn and stores the next
 * index in the room. ReSpawnPlayer clears the old aircraft and spawns again two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GameManagerNETSurvival : Photon.MonoBehaviour {

    public PausePanelScript pausePanel;
    public GameObject btnExit;
    public GameObject mapPanel;
    public GameObject unClickablePanel;
    public GameObject uiInFlightPanel;
    public GameObject uiLoadingPanel;
    public GameObject uiRoomSelectPanel;
    public Text btnRespawnText;
    public Button btnRespawn;
    public TeamGenerator teamGen;

    /// <summary>
    /// True when this client made the current room; OnJoinedRoom checks it before publishing the
    /// terrain name.
    /// </summary>
    bool createdOwnRoom;
    RoomInfo[] roomList;
    bool isGameStarted;
    /// <summary>
    /// Spawn index used when the room carries no SpawnIndex property; it stays 0 unless
    /// SpawnPlayerNow reads one.
    /// </summary>
    int mySpawnSpotID;

    public GameManagerNETSurvival() {
    }

    public void Start() {
        uiLoadingPanel.SetActive(true);
    }
    public void OnReceivedRoomListUpdate() {
        roomList = PhotonNetwork.GetRoomList();

        // Automatic matching happens only in Easy mode or offline; any other mode hands the choice
        // to the player.
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy || PhotonNetwork.offlineMode == true) {
            for (int i = 0; i < roomList.Length; i++) {

                bool createOwnRoom = false;

                if (roomList[i].playerCount < roomList[i].maxPlayers && roomList[i].open == true) {
                    Debug.Log("************************************************");
                    Debug.Log(roomList[i].name);
                    Debug.Log(Global.PlayerAircraftType);

                    // Here createOwnRoom only means that this room is rejected. Air types refuse
                    // rooms whose name mentions tank or naval, tank and naval types need their own
                    // word in the name, and any other type accepts every room. For example, a tank
                    // player skips 512.3_1_bomber.
                    switch (Global.PlayerAircraftType) {
                        case "bomber":
                        case "carrier_fighter":
                        case "land_fighter":
                            if (roomList[i].name.ToLower().Contains("tank") == true ||
                                roomList[i].name.ToLower().Contains("naval") == true) {
                                createOwnRoom = true;
                            }
                            break;
                        case "tank":
                            if (roomList[i].name.ToLower().Contains("tank") == false) {
                                createOwnRoom = true;
                            }
                            break;
                        case "naval":
                            if (roomList[i].name.ToLower().Contains("naval") == false) {
                                createOwnRoom = true;
                            }
                            break;
                    }

                    if (createOwnRoom == false) {

                        // CreateNewRoom names rooms time_tier_type, so the second part is the
                        // tier. For example, 512.3_2_carrier_fighter splits into 512.3, 2, carrier
                        // and fighter, which gives tier 2. Names without a numeric second part are
                        // skipped.
                        string[] roomNameParts = roomList[i].name.Split(new char[] { '_' });
                        int roomTierLevel;
                        if (roomNameParts.Length < 2 || !int.TryParse(roomNameParts[1], out roomTierLevel)) {
                            // room name does not carry a tier level
                            continue;
                        }

                        // An equal tier joins at once. Otherwise a tier 1 player joins any tier, a
                        // tier 2 player also accepts tier 1, and higher tiers keep looking; a tier
                        // 3 player, for instance, passes over a tier 2 room.
                        if (roomTierLevel == Global.PlayerAircraftTierLevel) {
                            // join with same tie level
                            PhotonNetwork.JoinRoom(roomList[i].name);
                            return;
                        } else {
                            switch (Global.PlayerAircraftTierLevel) {
                                case 1:
                                    // TL1 desired
                                    PhotonNetwork.JoinRoom(roomList[i].name);
                                    return;
                                case 2:
                                    if (roomTierLevel == 1) {
                                        // TL1 is allowed for TL2
                                        PhotonNetwork.JoinRoom(roomList[i].name);
                                        return;
                                    }
                                    break;
                            }
                        }
                    }
                }

            }

            // create own room
            createdOwnRoom = true;
            // No room passed the checks, so this client marks itself as creator before creating
            // one, which makes OnJoinedRoom publish the terrain.
            CreateNewRoom();
        } else {
            // Manual selection: the room-select panel is shown and told to refresh before the
            // loading panel is hidden.
            createdOwnRoom = false;
            uiRoomSelectPanel.SetActive(true);
            uiRoomSelectPanel.BroadcastMessage("RefreshRoomList");
            uiLoadingPanel.SetActive(false);
        }
    }

    void OnJoinedRoom() {

        uiRoomSelectPanel.SetActive(false);
        uiLoadingPanel.SetActive(true);

        if (createdOwnRoom) {
            // Only the creator publishes the terrain prefab name as a room property.
            Hashtable customProperties = new Hashtable();
            customProperties.Add("Terrain", Global.TerrainPrefabName);
            PhotonNetwork.room.SetCustomProperties(customProperties);
        }

        Hashtable playerProps = new Hashtable();
        playerProps.Add("isDestroyed", false);
		// In Easy mode the side balances the room. Other players' mySide values are counted, with
		// 1 as source and any other value as enemy, and side 2 is taken only when enemy is
		// smaller. With two players on side 1 and one on side 2 this client takes side 2; with one
		// on each it takes side 1.
		int mySideSelection = 0;
		// team balance according to number of players
		if ( GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy ) {
			
			int source = 0;
			int enemy = 0;
			
			for (int i=0; i<PhotonNetwork.playerList.Length; i++) {
				if ( PhotonNetwork.playerList[i].ID != PhotonNetwork.player.ID ) {
					
					// Players that have not yet set mySide are left out of the count.
					if ( PhotonNetwork.playerList[i].customProperties["mySide"] != null ) {
						int playerSide = (int)PhotonNetwork.playerList[i].customProperties["mySide"];
						
						if ( playerSide == 1 ) {
							source ++;
						} else {
							enemy ++;
						}
					}
				}
			}
			
			if ( enemy < source ) {
				// select for enemy
				mySideSelection = 2;
			} else {
				// default for source or when equal
				mySideSelection = 1;
			}
		} else {
			mySideSelection = Global.playerSide;
		}
		
        // RPC_SpawnPlayerAt reads mySide back, so it must be set before any spawn.
        playerProps.Add("mySide", mySideSelection);
        PhotonNetwork.player.SetCustomProperties(playerProps);

        if (PhotonNetwork.offlineMode == false) {
            // playerCount includes this client, hence the minus one.
            Debug.Log("Joined Room: " + PhotonNetwork.room.name + " with " + (PhotonNetwork.room.playerCount - 1) + " player(s) playing.");
        }

        if (PhotonNetwork.isMasterClient) {
            BroadcastMessage("GenerateThermals", true, SendMessageOptions.DontRequireReceiver);
        }

        // start game
        BroadcastMessage("UpdateStats", SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("LoadTerrainNow");
    }
	
	void OnPhotonJoinRoomFailed( object[] codeAndMsg ){
		// Easy mode leaves the panels as they are; other modes switch to manual room selection.
		if ( GlobalGamePlayInterface.gameDiffMode != GlobalGamePlayInterface.GameDiffMode.Easy ) {
			// show manual room select dialog in realistic mode, 
			// after automatic create and join room failed
	        uiRoomSelectPanel.SetActive(true);
	        uiLoadingPanel.SetActive(false);
		}
	}
	void OnPhotonCreateRoomFailed( object[] codeAndMsg ){
		if ( GlobalGamePlayInterface.gameDiffMode != GlobalGamePlayInterface.GameDiffMode.Easy ) {
			// show manual room select dialog in realistic mode, 
			// after automatic create and join room failed
	        uiRoomSelectPanel.SetActive(true);
	        uiLoadingPanel.SetActive(false);
		}
	}

    void OnDisconnectedFromPhoton() {
    }

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer) {
    }

    void OnCreatedRoom() {
        // Photon's room-created callback also marks this client as creator, which OnJoinedRoom
        // checks.
        createdOwnRoom = true;
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player) {
        // remove player spawn spot
        if (PhotonNetwork.isMasterClient) {

            // The master client scans the slots spawnSpot1 to spawnSpotN, where N is the room's
            // player limit. It frees the first slot holding the leaving player's ID by setting it
            // to -1 and writing the properties back.
            for (int i = 1; i <= PhotonNetwork.room.maxPlayers; i++) {
                if (PhotonNetwork.room.customProperties["spawnSpot" + i.ToString()] != null) {

                    int playerID = (int)PhotonNetwork.room.customProperties["spawnSpot" + i.ToString()];
                    if (playerID == player.ID) {

                        Debug.Log("============================== Delete SpawnSpot #" + i.ToString() + " Player ID: " + player.ID);

                        Hashtable roomProperties = PhotonNetwork.room.customProperties;
                        roomProperties["spawnSpot" + i.ToString()] = -1;
                        PhotonNetwork.room.SetCustomProperties(roomProperties);
                        break;
                    }
                }
            }

        }

    }

    /// <summary>
    /// Coroutine that waits four seconds for the terrain. Online, it then prefers the room's
    /// SpawnIndex, which RPC_SpawnPlayerAt stores as the used index plus one, so a client that
    /// spawned at 0 leaves 1 for the next. The spawn call below is local, not sent over the
    /// network.
    /// </summary>
    IEnumerator SpawnPlayerNow() {
        LoadingPanelController.detailLoadingText = "Loading player";

        // wait to load terrain
        yield return new WaitForSeconds(4f);

        // determine Spawn Spot
        if (!PhotonNetwork.offlineMode) {
            Hashtable playerProps = PhotonNetwork.room.customProperties;
            if (playerProps["SpawnIndex"] != null) {
                mySpawnSpotID = (int)playerProps["SpawnIndex"];
            }
        }

        RPC_SpawnPlayerAt(mySpawnSpotID);
        BroadcastMessage("PhotonNetworkJoinedRoom");
    }

    void PlayerDestroyed() {
        MarkPlayerDestroyed();
    }

    public void GameConnect() {
        uiLoadingPanel.SetActive(true);
        uiInFlightPanel.SetActive(false);
    }

    public void GameStop() {
        uiLoadingPanel.SetActive(true);
    }

    /// <summary>
    /// Audio stays paused until TurnOffLoadingPanel runs. The aircraft, its ruined pieces and the
    /// three camera pivots are destroyed before the two-second wait for SpawnPlayerLate.
    /// </summary>
    public void ReSpawnPlayer(bool airstart) {

        AudioListener.pause = true;

        uiLoadingPanel.SetActive(true);

        // Destroy current player and camera pivots first
        GameObject playerGameObj = GameObject.FindGameObjectWithTag("Player");
        if (playerGameObj) {
            Destroy(playerGameObj);
        }

        GameObject [] player3DGameObj = GameObject.FindGameObjectsWithTag("PlayerMainRuined");
        foreach (GameObject gameObj in player3DGameObj) {
            Destroy(gameObj);
        }

        GameObject gameObjCam1 = null;
        GameObject gameObjCam2 = null;
        GameObject gameObjCam3 = null;

        gameObjCam1 = GameObject.FindGameObjectWithTag("CamPivot1");
        if (gameObjCam1) {
            Destroy(gameObjCam1);
        }

        gameObjCam2 = GameObject.FindGameObjectWithTag("CamPivot2");
        if (gameObjCam2) {
            Destroy(gameObjCam2);
        }

        gameObjCam3 = GameObject.FindGameObjectWithTag("CamPivot3");
        if (gameObjCam3) {
            Destroy(gameObjCam3);
        }

        Invoke("SpawnPlayerLate", 2f);
    }

    void SpawnPlayerLate() {

        // Unlike SpawnPlayerNow, this reads the room's SpawnIndex in offline play as well as
        // online, and falls back to mySpawnSpotID only when the property is absent.
        Hashtable playerProps = PhotonNetwork.room.customProperties;
        if (playerProps["SpawnIndex"] != null) {
            RPC_SpawnPlayerAt((int)playerProps["SpawnIndex"]);
        } else {
            RPC_SpawnPlayerAt(mySpawnSpotID);
        }

        // lock cockpit view
        if (GlobalNetwork.isNoOutsideView) {
            // cockpit view
            GameObject.FindGameObjectWithTag("CamManager").GetComponent<CameraManager>().ActiveCamera(0);
        } else {
            // outside cam
            GameObject.FindGameObjectWithTag("CamManager").GetComponent<CameraManager>().ActiveCamera(2);
        }
    }

    void OnSpectatorMode() {
        MarkPlayerDestroyed();
    }

    static void MarkPlayerDestroyed() {
    }

    public void CreateNewRoom() {
        string roomName = string.Empty;
        // Time, tier and type are joined by underscores, for example 512.3_2_bomber;
        // OnReceivedRoomListUpdate splits this format to read the tier.
        roomName += PhotonNetwork.time + "_" + Global.PlayerAircraftTierLevel + "_" + Global.PlayerAircraftType;

        Debug.Log("Create Room in survival mode: " + roomName);
        PhotonNetwork.CreateRoom(roomName, true, true, GlobalNetwork.MaxPlayersPerRoom_survival);
    }

    /// <summary>
    /// Runs five seconds after a successful spawn. It clears the loading text, swaps to the
    /// in-flight UI, calibrates the accelerometer, stops the new aircraft's autopilot if the
    /// aircraft exists and resumes the audio paused during spawning.
    /// </summary>
    void TurnOffLoadingPanel() {
		LoadingPanelController.detailLoadingText = string.Empty;
        uiInFlightPanel.SetActive(true);
        uiLoadingPanel.SetActive(false);
		BroadcastMessage( "AccelerometerCalibrate" );
		
		GameObject myPlayer = GameObject.FindGameObjectWithTag( "Player" );
		if ( myPlayer ) {
			myPlayer.BroadcastMessage( "StopAutoPilot", SendMessageOptions.DontRequireReceiver );
		}
		
		AudioListener.pause = false;
    }

    /// <summary>
    /// Marked as a Photon RPC, though the calls in this class are local. index chooses among the
    /// spawn objects whose name matches exactly. A successful spawn sets up the aircraft and the
    /// UI; a failed one shows the in-flight UI together with either the map panel or a message.
    /// </summary>
    [RPC]
    void RPC_SpawnPlayerAt(int index) {

        AudioListener.pause = true;

        if (isGameStarted == false) {
            isGameStarted = true;
        }

        LoadingPanelController.detailLoadingText = "Finding spawn location";

        // Throws if the mySide property set in OnJoinedRoom is absent.
        Global.playerSide = (int)PhotonNetwork.player.customProperties["mySide"];

        // The mode name in lower case, with realistic written as hard; Easy gives easy.
        string diffMode = GlobalGamePlayInterface.gameDiffMode.ToString().ToLower().Replace("realistic","hard");
        
        string prefix = SpawnPanelController.spawnLocation_prefix;
        string spawnString = prefix + "side_" + Global.playerSide + "_" + diffMode;

        // For example, side 1, Easy mode and type bomber give the prefix followed by
        // side_1_easy_bomber. Only the part before the type is lower-cased; the type is appended
        // as stored.
        string searchForPlayerAircraftSpawnHere = spawnString.ToLower() + "_" + Global.PlayerAircraftType;

        GameObject[] spawnSpotsAtAir = GameObject.FindGameObjectsWithTag("spawnSpot");
        GameObject selectedSpawnSpot = null;
        ArrayList seaSpawnSpots = new ArrayList();

        Debug.Log("********************************** Find : " + searchForPlayerAircraftSpawnHere);

        foreach (GameObject ppp in spawnSpotsAtAir) {
            if (ppp.name == searchForPlayerAircraftSpawnHere) {
                seaSpawnSpots.Add(ppp);
            }
        }

        // An index past the matches wraps to 0, as index 3 does with three matches; with no
        // matches, any non-negative index also becomes 0.
        if (index >= seaSpawnSpots.Count) {
            index = 0;
        }

        if (seaSpawnSpots.Count > 0) {
            selectedSpawnSpot = (GameObject)seaSpawnSpots[index];
            Debug.Log(selectedSpawnSpot.name + "********************************************");
        }

        // Falls back to a numbered name through GameObject.Find, which ignores the spawnSpot tag;
        // idx is index+5 for an index up to 5 and index-5 above that. This branch runs only when
        // nothing matched, so the wrap above has already turned any non-negative index into 0,
        // which gives the suffix _5.
        if (selectedSpawnSpot == null) {
            int idx;
            if (index <= 5) { idx = index + 5; } else { idx = index - 5; }

            searchForPlayerAircraftSpawnHere = spawnString.ToLower() + "_" + Global.PlayerAircraftType + "_" + idx;
            selectedSpawnSpot = GameObject.Find(searchForPlayerAircraftSpawnHere);
        }

        if (selectedSpawnSpot) {
            LoadingPanelController.detailLoadingText = "Creating player";

            // create Aircraft
            Hashtable playerProps = PhotonNetwork.player.customProperties;
            playerProps["isDestroyed"] = false;
            PhotonNetwork.player.SetCustomProperties(playerProps);

            if (!PhotonNetwork.offlineMode) {
                playerProps = PhotonNetwork.room.customProperties;
                // SpawnIndex is stored as index+1, so the next spawn that reads it takes the
                // following object and wraps to 0 after the last one.
                playerProps["SpawnIndex"] = index + 1;
                PhotonNetwork.room.SetCustomProperties(playerProps);
            }

            // ClearedToSpawn receivers on this object or its children create the aircraft at this
            // transform.
            BroadcastMessage("ClearedToSpawn", selectedSpawnSpot.transform);

            uiInFlightPanel.SetActive(false);
            uiLoadingPanel.SetActive(true);
            // The loading panel stays up for five seconds before TurnOffLoadingPanel shows the
            // in-flight UI and resumes audio.
            Invoke("TurnOffLoadingPanel", 5f);

            BroadcastMessage("StartRefereeManager", SendMessageOptions.DontRequireReceiver);

            PanelSpawnDelayController.first_time = false;
        } else {

            // when re-Spawn, disable Loading Panel
            if ( PanelSpawnDelayController.first_time == false ) {
	            PanelSpawnDelayController.first_time = true;
            }
	        
	        uiLoadingPanel.SetActive(false);
	        
            uiInFlightPanel.SetActive(true);

            // Easy mode unblocks the UI and shows the no-spot message after two seconds; other
            // modes block the UI and open the map panel.
            if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy) {
                unClickablePanel.SetActive(false);
                Invoke("SlowMessage", 2f);
            } else {
                unClickablePanel.SetActive(true);
                mapPanel.SetActive(true);
            }
        }
    }

    void SlowMessage() {
        Debug.Log("No spawn spot available!");
		BroadcastMessage("showText", "No spawn spot available!\n               ");
    }
}
