/*
 * Drives lobby matchmaking, spawning, the referee, base capture, network missions and state sync
 * through PhotonNetwork without a real server. Rooms are seeded into PhotonNetwork.serverRooms,
 * and Flight builds the game manager. Connect lets the connection and the join or create happen.
 * Outgoing RPCs are read from PhotonNetwork.sentToOthers, and incoming ones are fed in with
 * DeliverRpc. xUnit makes a new instance for each test and disposes it afterwards. So the fields
 * capture gameDiffMode and playerSide before a test changes them, and Dispose restores them for
 * the next test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = GlobalGamePlayInterface.GameDiffMode;
using Hashtable = ExitGames.Client.Photon.Hashtable;

// Lobby, spawning, referee, base capture, network missions and the remaining sync pieces,
// on the in-process Photon server.
public class MultiplayerRoomTests : IDisposable
{
	/// <summary>
	/// Read when xUnit constructs the instance, before the test body runs.
	/// </summary>
	readonly Mode diff = GlobalGamePlayInterface.gameDiffMode;
	readonly int side = Global.playerSide;

	public void Dispose()
	{
		GlobalGamePlayInterface.gameDiffMode = diff;
		Global.playerSide = side;
	}

	/// <summary>
	/// A null parent leaves the object at the scene root. A tag is assigned only when one is given.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	// The scene's game manager object: matchmaking, spawn spots and the session (whose own start is not these jobs).
	static GameManagerNETSurvival Flight(Mode mode, GameObject roomSelect = null)
	{
		// The difficulty and aircraft are set before the game manager is activated, so its
		// start-up matchmaking already sees them. The room names the tests expect carry tier 2 and
		// land_fighter.
		GlobalGamePlayInterface.gameDiffMode = mode;
		Global.PlayerAircraftType = "land_fighter";
		Global.PlayerAircraftTierLevel = 2;
		GameObject gm = Go("GameManager");
		gm.SetActive(false);
		// The plain GameManager is present but disabled, so only GameManagerNETSurvival acts.
		gm.AddComponent<GameManager>().enabled = false;
		GameManagerNETSurvival s = gm.AddComponent<GameManagerNETSurvival>();
		s.uiLoadingPanel = Go("Loading");
		s.uiInFlightPanel = Go("InFlight");
		// A test can hand in its own lobby panel so the game manager shows and hides that one.
		s.uiRoomSelectPanel = roomSelect ?? Go("RoomSelect");
		s.unClickablePanel = Go("UnClickable");
		s.mapPanel = Go("Map");
		gm.AddComponent<PhotonView>();
		gm.AddComponent<SpawnSpotManagerNET>();
		gm.SetActive(true);
		return s;
	}

	static Room ServerRoom(string name, int players, int allies = 0, int axis = 0)
	{
		// Every seeded room holds 8 players. Players are named P0, P1 and so on, and properties
		// "1" and "2" hold the allied and axis counts shown in the lobby list.
		Room r = new Room(name, 8);
		for (int i = 0; i < players; i++)
			r.AddPlayer("P" + i);
		r.customProperties["1"] = allies;
		r.customProperties["2"] = axis;
		PhotonNetwork.serverRooms.Add(r);
		return r;
	}

	static void Connect()
	{
		// The two steps let both the connection and the following join or create finish before a
		// test asserts on PhotonNetwork.room.
		PhotonNetwork.ConnectUsingSettings("v");
		Host.Step();
		Host.Step();
	}

	[Fact]
	public void EasyModeJoinsFirstRoomOfSuitableTypeAndTier()
	{
		Host.Reset();
		PhotonNetwork.gameVersion = "v";
		foreach (string name in new[] { "1_2_naval", "2_3_land_fighter", "3_1_bomber", "4_2_land_fighter" })
			ServerRoom(name, 1);
		Flight(Mode.Easy);
		Connect();
		// The asserted pick is 3_1_bomber, ahead of both rooms that carry the player's
		// land_fighter type.
		Assert.Equal("3_1_bomber", PhotonNetwork.room.name);
	}

	[Fact]
	public void EasyModeCreatesOwnRoomWhenNoneSuitsAndKeepsItsTerrain()
	{
		Host.Reset();
		PhotonNetwork.gameVersion = "v";
		ServerRoom("1_2_tank", 1);
		Global.TerrainPrefabName = "Terrain_Midway";
		Flight(Mode.Easy);
		Connect();
		// The created room's name ends with the player's tier and type. It takes the survival
		// size, and its Terrain property comes from Global.TerrainPrefabName.
		Assert.EndsWith("_2_land_fighter", PhotonNetwork.room.name);
		Assert.Equal(GlobalNetwork.MaxPlayersPerRoom_survival, PhotonNetwork.room.maxPlayers);
		Assert.Equal("Terrain_Midway", PhotonNetwork.room.customProperties["Terrain"]);
		Assert.Equal(1, PhotonNetwork.player.customProperties["mySide"]);
	}

	[Fact]
	public void JoiningPlayerTakesTheSmallerSide()
	{
		Host.Reset();
		PhotonNetwork.gameVersion = "v";
		// The room starts with no P players. Then sides 1, 1 and 2 are added, so side 2 is the
		// smaller at one player against two, and the joiner is given side 2.
		Room r = ServerRoom("1_2_land_fighter", 0);
		foreach (int s in new[] { 1, 1, 2 })
			r.AddPlayer("P").customProperties["mySide"] = s;
		Flight(Mode.Easy);
		Connect();
		Assert.Same(r, PhotonNetwork.room);
		Assert.Equal(2, PhotonNetwork.player.customProperties["mySide"]);
		Assert.Null(r.customProperties["Terrain"]); // a joiner keeps the creator's terrain
	}

	// The room select panel of the flight scene: size and private toggles, the list and its item prefab.
	static RoomSelectPanelController Lobby()
	{
		GameObject go = Go("RoomSelectPanel");
		go.SetActive(false);
		RoomSelectPanelController p = go.AddComponent<RoomSelectPanelController>();
		// Each toggle starts off, so a test turns on only the size and privacy it means.
		Toggle T(string n)
		{
			Toggle t = Go(n, go.transform).AddComponent<Toggle>();
			t.isOn = false;
			return t;
		}
		p.toggleSmallRoom = T("Small");
		p.toggleMediumRoom = T("Medium");
		p.toggleLargeRoom = T("Large");
		p.toggleVeryLargeRoom = T("VeryLarge");
		p.togglePrivateRoom = T("Private");
		p.textPasscode = Go("Passcode", go.transform).AddComponent<Text>();
		p.roomListPanel = Go("List", go.transform);
		p.uiLoadingPanel = Go("Loading");
		// The room item prefab needs a child Text, which is where each listed room's description
		// is read from.
		p.roomItemPrefab = Host.NewPrefab("RoomItem");
		p.roomItemPrefab.AddComponent<RoomItemController>();
		Go("Label", p.roomItemPrefab.transform).AddComponent<Text>();
		return p;
	}

	[Fact]
	public void PrivateRoomIsCreatedWithChosenSizeAndPasscode()
	{
		Host.Reset();
		Connect();
		PhotonNetwork.playerName = "Ann";
		RoomSelectPanelController p = Lobby();
		p.gameObject.SetActive(true);
		p.togglePrivateRoom.isOn = true;
		p.OnPrivateToggleSelected();
		// The panel receives the passcode as the message box's OK-with-input answer, after the
		// private toggle asked for it.
		p.MsgBoxOKInputButton_clicked("4321"); // the passcode typed into the message box
		p.toggleMediumRoom.isOn = true;
		p.btnProceed_OnClick();
		Host.Step();

		Assert.Equal(8, PhotonNetwork.room.maxPlayers);
		// The room name is fields joined by '~'. After the first field come the creator's name,
		// the "(Private)" mark and the passcode, as in "12.5~Alice~(Private)~4321".
		Assert.Equal(new[] { "Ann", "(Private)", "4321" }, PhotonNetwork.room.name.Split('~').Skip(1));
		Assert.Equal(0, PhotonNetwork.room.customProperties["1"]);
		Assert.True(GlobalGameSession.isPrivateRoom);
	}

	[Fact]
	public void HardModeListsOpenRoomsAndJoinsWithSideRoomAndPasscode()
	{
		Host.Reset();
		PhotonNetwork.gameVersion = "v";
		// The private room has 5 players, 1 on the allied side and 4 on the axis side. The second
		// room is closed, so only one item is listed.
		Room priv = ServerRoom("12.5~Alice~(Private)~4321", 5, 1, 4);
		ServerRoom("13~Bob~~", 1).open = false;
		Global.TerrainPrefabName = "Terrain_Midway";
		RoomSelectPanelController p = Lobby();
		Flight(Mode.Hard, p.gameObject);
		Connect();
		Assert.True(p.gameObject.activeSelf);
		RoomItemController item = Assert.Single(p.roomListPanel.GetComponentsInChildren<RoomItemController>());
		// "#0" is the item's index. The sides come from properties "1" and "2", and "5 of 8" from
		// the player count and capacity.
		Assert.Equal("#0 - By [Alice]  - (1 Allies vs 4 Axis ) - 5 of 8 max (Private)", item.GetComponentInChildren<Text>().text);

		Global.playerSide = 2; // the axis half of 8 is full
		item.JoinButton_OnClick();
		item.MsgBoxOKInputButton_clicked("4321");
		Host.Step();
		// The correct passcode still gives no room while side 2 is chosen, because the axis count
		// of 4 fills half of 8.
		Assert.Null(PhotonNetwork.room);

		Global.playerSide = 1;
		item.JoinButton_OnClick();
		item.MsgBoxOKInputButton_clicked("1111");
		Host.Step();
		// On the allied side a wrong passcode is refused as well. Only 4321 gets in, and joining
		// hides the lobby panel.
		Assert.Null(PhotonNetwork.room);
		item.JoinButton_OnClick();
		item.MsgBoxOKInputButton_clicked("4321");
		Host.Step();
		Assert.Same(priv, PhotonNetwork.room);
		Assert.False(p.gameObject.activeSelf);
		Assert.Null(priv.customProperties["Terrain"]); // a joiner keeps the creator's terrain
	}

	[Fact]
	public void RoomStatsCountSidesIntoRoomProperties()
	{
		Host.Reset();
		// OnlineRoom puts this player in a room with the remote player it returns.
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		Go("Stats").AddComponent<RoomStats>();
		PhotonNetwork.player.customProperties["mySide"] = 1;
		bob.customProperties["mySide"] = 2;
		PhotonNetwork.AddRemotePlayer("Carol").customProperties["mySide"] = 2;
		Host.Run(2.5f);
		// After 2.5 s the side counts are written back: one player on side 1, and bob and Carol on
		// side 2.
		Assert.Equal(1, PhotonNetwork.room.customProperties["1"]);
		Assert.Equal(2, PhotonNetwork.room.customProperties["2"]);
	}

	// Joined its own room in Easy mode, where another player already took spot 0, and spawned.
	internal static GameManagerNETSurvival Spawned(GameObject[] spots)
	{
		// Every spot shares one name, which carries side 1, easy mode and the land_fighter type.
		// The spots stand 100 m apart at 500 m height.
		PhotonNetwork.gameVersion = "v";
		Go("Sea", null, "SeaLevel");
		Global.PlayerAircraftName = "F";
		Host.NewPrefab("F_network").AddComponent<PhotonView>();
		for (int i = 0; i < spots.Length; i++)
		{
			spots[i] = Go("side_1_easy_land_fighter", null, "spawnSpot");
			spots[i].transform.position = new Vector3(100f * i, 500f, 0f);
		}
		GameManagerNETSurvival s = Flight(Mode.Easy);
		Connect();
		// SpawnIndex 1 marks spot 0 as taken. Clearing the sent list leaves only the spawn's own
		// messages for SpawnedAt.
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { "SpawnIndex", 1 } });
		PhotonNetwork.sentToOthers.Clear();
		s.SendMessage("SpawnPlayerNow"); // as TerrainLoader does once the terrain is in
		Host.Run(4.5f);
		return s;
	}

	static Vector3 SpawnedAt()
	{
		// The position is the second argument of the most recent Instantiate message sent to the
		// others.
		return (Vector3)PhotonNetwork.sentToOthers.Last(m => m.method == "Instantiate").args[1];
	}

	[Fact]
	public void SpawnTakesTheRoomsNextSpotAndAdvancesIt()
	{
		Host.Reset();
		Global.playerSide = 0;
		GameObject[] spots = new GameObject[2];
		Spawned(spots);
		Assert.Equal(spots[1].transform.position, SpawnedAt());
		Assert.Equal(2, PhotonNetwork.room.customProperties["SpawnIndex"]);
		// The spawn used spot 1, advanced the room's index to 2 and set the player's side from 0
		// to 1.
		Assert.Equal(1, Global.playerSide);
	}

	[Fact]
	public void RespawnWaitsTheDelayThenTakesTheNextSpot()
	{
		Host.Reset();
		GameObject cams = Go("CameraManager", null, "CamManager");
		cams.SetActive(false);
		CameraManager cm = cams.AddComponent<CameraManager>();
		cm.cameraControllers = new CameraController[3];
		for (int i = 0; i < 3; i++)
			cm.cameraControllers[i] = Go("Cam" + i, cams.transform).AddComponent<CameraController>();
		// One shadow distance array of three entries, shared by every quality setting.
		cm.shadowDistance_simple = cm.shadowDistance_good = cm.shadowDistance_beautiful = cm.shadowDistance_fantastic = new[] { 50, 150, 300 };
		cams.SetActive(true);
		GameObject panel = Go("SpawnDelay");
		panel.SetActive(false);
		PanelSpawnDelayController delay = panel.AddComponent<PanelSpawnDelayController>();
		delay.panelSpawnDelay = Go("DelayPanel");
		delay.txtDesc = panel.AddComponent<Text>();
		GlobalGamePlayInterface.playerPrefabName = "F";
		GlobalGamePlayInterface.playerAircraftType = AircraftInfo.AircraftType.land_fighter;
		GameObject[] spots = new GameObject[2];
		delay.flightEnvironmentObject = Spawned(spots).gameObject; // the panel was in the scene from its start
		panel.SetActive(true);

		PhotonNetwork.sentToOthers.Clear();
		// After 10.5 s the countdown still reads 10 seconds, the delay panel is up and nothing has
		// been sent. The respawn comes only in the next 12 s.
		delay.RespawnWithDelay(0);
		Host.Run(10.5f);
		Assert.True(delay.panelSpawnDelay.activeSelf);
		Assert.Equal("Respawn In \n10 seconds", delay.txtDesc.text);
		Assert.Empty(PhotonNetwork.sentToOthers);
		Host.Run(12f);
		Assert.False(delay.panelSpawnDelay.activeSelf);
		// The first spawn left SpawnIndex at 2. With two spots, that index comes back round to
		// spot 0.
		Assert.Equal(spots[0].transform.position, SpawnedAt()); // past the last spot it wraps to the first
	}

	[Fact]
	public void MasterServesSpawnRequestsWithAFreeSpot()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		Go("Sea", null, "SeaLevel");
		Global.PlayerAircraftName = "F";
		Host.NewPrefab("F_network").AddComponent<PhotonView>();
		// The Airfield location rules out the carrier spot. The collider tagged Aircraft placed on
		// spot 1 occupies it, leaving Airfield_land_fighter_2.
		Global.TakeoffLocation = "Airfield";
		GameObject[] spots = { Go("Carrier_land_fighter", null, "spawnSpot"), Go("Airfield_land_fighter_1", null, "spawnSpot"), Go("Airfield_land_fighter_2", null, "spawnSpot") };
		for (int i = 0; i < 3; i++)
			spots[i].transform.position = new Vector3(100f * i, 0f, 0f);
		Go("Parked", null, "Aircraft").AddComponent<BoxCollider>().transform.position = spots[1].transform.position;
		GameManagerNETSurvival s = Flight(Mode.Easy);

		s.BroadcastMessage("RequestToSpawn"); // the master's own, as GameManagerNET sends it
		// Bob's request arrives as an RPC carrying him, the location and the aircraft type, after
		// the master's own request.
		PhotonNetwork.DeliverRpc(s.photonView, "RPC_RequestSpawnSpot", new object[] { bob, "Airfield", "land_fighter" }, bob);
		Host.Run(1.5f);
		Assert.Equal(spots[2].transform.position, SpawnedAt());
		Host.Run(1f);
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.Single(m => m.method == "RPC_ClearedToSpawn");
		Assert.Same(bob, sent.targetPlayer);
		// The clearance goes to bob alone and names the spot by its object name.
		Assert.Equal(new object[] { "Airfield_land_fighter_2" }, sent.args);
	}

	// The flight environment: its view, the referee and its HUD bars.
	static RefereeManager Referee()
	{
		GlobalGamePlayInterface.gameDiffMode = Mode.Easy;
		Global.playerSide = 1;
		GlobalGameSession.my_victories = 0;
		// Victory count and summary flag are static, so they are reset before the referee starts.
		GlobalGameSession.displaySummaryPanel = false;
		Go("Language").AddComponent<GlobalLanguage>();
		GameObject env = Go("FlightEnv", null, "FlightEnvironment");
		env.SetActive(false);
		env.AddComponent<PhotonView>();
		RefereeManager r = env.AddComponent<RefereeManager>();
		r.blueSlider = Go("Blue", env.transform).AddComponent<Slider>();
		r.redSlider = Go("Red", env.transform).AddComponent<Slider>();
		r.blueKillCount = Go("BlueKills", env.transform).AddComponent<Text>();
		r.redKillCount = Go("RedKills", env.transform).AddComponent<Text>();
		return r;
	}

	[Fact]
	public void RefereeDrainsTheOutscoredSideAndReportsVictory()
	{
		Host.Reset();
		NetSyncTests.OnlineRoom();
		RefereeManager r = Referee();
		r.gameObject.SetActive(true);
		// Side 1 gets 5000 victory points while side 2 has none.
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { "side_1_victory_point", 5000 } });
		Host.Run(20.5f);
		Assert.Equal("5000", r.blueKillCount.text);
		// After 20 s the blue count shows 5000 and the red bar has drained to nearly zero.
		Assert.True(r.redSlider.value < 0.001f);
		Host.Run(3f);
		// Three seconds later the last side percentage sent reads 0 to three decimals, and a
		// victory is counted for this side-1 player.
		Assert.Equal(0f, (float)PhotonNetwork.sentToOthers.Last(m => m.method == "RPC_RequestUpdateSidePercentage").args[1], 3);
		Assert.Equal(1, GlobalGameSession.my_victories);
		Assert.False(PhotonNetwork.room.open); // a decided battle leaves the lobby list
		Host.Run(5f);
		// The summary panel comes up 5 s after the victory.
		Assert.True(GlobalGameSession.displaySummaryPanel);
	}

	// A base as the scene or its prefab holds it: flags, the capture area, held by the other side.
	static BaseManagement Base(GameObject go)
	{
		go.AddComponent<PhotonView>();
		BaseManagement b = go.AddComponent<BaseManagement>();
		b.go_Team_1 = Go("Team1", go.transform);
		b.go_Team_2 = Go("Team2", go.transform);
		b.tFlag = Go("Flag", go.transform).transform;
		b.renFlag = b.tFlag.gameObject.AddComponent<MeshRenderer>();
		// An owner health of -100 is fully held by side 2. The capture tests expect it to move
		// towards positive values for side 1.
		b.ownerHealth = -100f;
		BoxCollider area = go.AddComponent<BoxCollider>();
		area.isTrigger = true;
		// The capture area is a 50 m trigger cube on the base object.
		area.size = new Vector3(50f, 50f, 50f);
		return b;
	}

	[Fact]
	public void PlayerInsideTheBaseAreaCapturesItOnTheMaster()
	{
		Host.Reset();
		NetSyncTests.OnlineRoom();
		Global.playerSide = 1;
		Go("FlightEnv", null, "FlightEnvironment");
		GameObject go = Go("Base_1");
		go.SetActive(false);
		BaseManagement b = Base(go);
		go.SetActive(true);
		GameObject player = Go("Player", null, "Player");
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<BoxCollider>();
		Host.Run(3.5f);
		// After 3.5 s with the player inside, the health has moved 3 to 4 points, from -100 to
		// between -97 and -96.
		Assert.InRange(b.ownerHealth, -97f, -96f);
		// The master sends the same value on in its health update.
		Assert.Equal(new object[] { b.ownerHealth }, PhotonNetwork.sentToOthers.Last(m => m.method == "RPC_OwnerHealth_Update").args);
	}

	[Fact]
	public void HeavyDamageCapturesTheBaseAndTheRefereeAwardsVictory()
	{
		Host.Reset();
		NetSyncTests.OnlineRoom();
		RefereeManager r = Referee();
		BaseCaptureReferee bases = r.gameObject.AddComponent<BaseCaptureReferee>();
		bases.all_bases = new[] { Base(Go("Base_1", r.transform)) };
		bases.new_bases = new BaseManagement[0];
		// The network prefab of Base_1 starts at 0. The scene base the referee lists is the one
		// set to -100.
		Base(Host.NewPrefab("Base_1")).ownerHealth = 0f; // nobody holds it yet
		r.gameObject.SetActive(true);
		Go("Bunker").AddComponent<BaseCaptureByDamage>();
		Host.Run(3.5f);

		GameObject.Find("Bunker").SendMessage("Damage", new Vector2(100000f, 1f));
		GameObject.Find("Bunker").SendMessage("Damage", new Vector2(100000f, 1f));
		// The capture has already happened inside the two Damage messages, before any time passes.
		// A new base with health 100 now stands in new_bases.
		Assert.Equal(100f, bases.new_bases.Single().ownerHealth);
		Host.Run(3f);
		// Three seconds later the referee shows 100% for side 1 and counts the victory.
		Assert.Equal("100%", r.blueKillCount.text);
		Assert.Equal("0%", r.redKillCount.text);
		Assert.Equal(1, GlobalGameSession.my_victories);
		Assert.False(PhotonNetwork.room.open);
	}

	// On a client the master's copies of the bases arrive later; each is put where its scene base stood.
	[Fact]
	public void ClientPlacesTheMastersBasesWhenTheyArrive()
	{
		Host.Reset();
		PhotonNetwork.gameVersion = "v";
		Room room = ServerRoom("1_2_land_fighter", 1);
		Connect();
		PhotonNetwork.JoinRoom(room.name);
		Host.Step();
		// This player joined a room that already had P0, so another player is the master.
		Assert.False(PhotonNetwork.isMasterClient);
		RefereeManager r = Referee();
		BaseCaptureReferee bases = r.gameObject.AddComponent<BaseCaptureReferee>();
		GameObject spot = Go("Base_1", r.transform);
		spot.transform.localPosition = new Vector3(10f, 0f, 20f);
		bases.all_bases = new[] { Base(spot) };
		bases.new_bases = new BaseManagement[0];
		r.gameObject.SetActive(true);
		Host.Run(3.5f);

		// The master's copy arrives as a clone of Base_1. It is built inactive so its fields are
		// set before it starts.
		GameObject copy = Go("Base_1(Clone)");
		copy.SetActive(false);
		Base(copy);
		copy.SetActive(true);
		Host.Run(3f);
		Assert.Same(r.transform, copy.transform.parent);
		// The copy has been moved under the referee at the scene base's local position of 10, 0,
		// 20.
		Assert.Equal(new Vector3(10f, 0f, 20f), copy.transform.localPosition);
		Assert.Equal("0%", r.blueKillCount.text);
	}

	// The flight environment with its mission view, as the network mission scripts find it by tag.
	static PhotonView MissionEnv()
	{
		GameObject env = Go("FlightEnv", null, "FlightEnvironment");
		env.SetActive(false);
		env.AddComponent<Dyn_MissionPhotonView>();
		env.SetActive(true);
		// No PhotonView is added here, so GetComponent finds one only if Dyn_MissionPhotonView
		// brings it along.
		return env.GetComponent<PhotonView>();
	}

	[Fact]
	public void MasterCountsDownThenEveryoneLoadsTheMission()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		// A UICamera-tagged object is present in the scene before the mission environment starts.
		Go("UICam", null, "UICamera");
		PhotonView env = MissionEnv();
		GameObject holder = Go("Missions", env.transform);
		holder.SetActive(false);
		Dyn_MissionManagerNetwork man = holder.AddComponent<Dyn_MissionManagerNetwork>();
		man.MissionPrefabs = new[] { Host.NewPrefab("Mission1") };
		holder.SetActive(true);
		// One step lets the mission manager start before the join message.
		Host.Step();

		env.BroadcastMessage("PhotonNetworkJoinedRoom"); // as GameManagerNETSurvival sends it
		Host.Run(11.5f);
		Assert.Same(holder.transform, man.currentMission.transform.parent);
		// The master sent exactly a countdown and then the load, in that order, and the mission
		// sits under the holder.
		Assert.Equal(new[] { "RPC_CountDown", "RPC_LoadMission" }, PhotonNetwork.sentToOthers.Select(m => m.method));

		PhotonNetwork.DeliverRpc(env, "RPC_RequestLoadMission", new object[] { bob }, bob);
		Assert.Same(bob, PhotonNetwork.sentToOthers.Last().targetPlayer);
		// A late joiner's request is answered to that player alone with mission index 0.
		Assert.Equal(new object[] { 0 }, PhotonNetwork.sentToOthers.Last().args);
	}

	[Fact]
	public void DestroyedMissionObjectIsReplayedToALateJoiner()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		PhotonView env = MissionEnv();
		GameObject mission = Go("Convoy", env.transform);
		mission.AddComponent<Dyn_MissionStaticSyncNetwork>();
		GameObject truck = Go("Truck", mission.transform);
		Host.Step();

		mission.SendMessage("SimDamageDestroyed", truck);
		// The destroyed object is reported by its path under the environment.
		Assert.Equal(new object[] { "Convoy/Truck" }, PhotonNetwork.sentToOthers.Single().args);
		PhotonNetwork.DeliverRpc(env, "RPC_RequestObjectStates", new object[] { bob, "Convoy" }, bob);
		PhotonNetwork.SentRpc replay = PhotonNetwork.sentToOthers.Last();
		Assert.Equal("RPC_SyncInitStatus", replay.method);

		// Delivering the replay locally runs the joiner's side of it.
		PhotonNetwork.DeliverRpc(env, replay.method, replay.args, PhotonNetwork.player); // the joiner's copy: this one stands in
		Host.Step();
		// Unity destroys objects at the end of the frame, hence the step. Its overloaded ==
		// reports a destroyed object as null.
		Assert.True(truck == null);
	}

	[Fact]
	public void MasterPicksTheSideMissionAndAJoinerGetsIt()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		RefereeManager r = Referee();
		r.gameObject.AddComponent<SubMissionManagerNET>();
		r.gameObject.SetActive(true);
		GameObject go = Go("SubMissions", r.transform);
		go.SetActive(false);
		SubMissionLoader loader = go.AddComponent<SubMissionLoader>();
		loader.subMissionPrefabs = new[] { Host.NewPrefab("Sub0") };
		loader.supportElementPrefab = Host.NewPrefab("Support");
		go.SetActive(true);
		Host.Run(5.5f);

		Assert.Equal("Sub0(Clone)", loader.currentMission.name);
		// The support element is placed as the first child of the loaded sub mission.
		Assert.Equal("Support(Clone)", loader.currentMission.transform.GetChild(0).name);
		Assert.Equal(PhotonTargets.All, PhotonNetwork.sentToOthers.Single(m => m.method == "RPC_LoadSubMission").targets);
		PhotonNetwork.DeliverRpc(r.photonView, "RPC_RequestMasterSync", new object[] { bob }, bob);
		Assert.Same(bob, PhotonNetwork.sentToOthers.Last().targetPlayer);
	}

	[Fact]
	public void SceneSpawnersMakeSceneObjectsOnTheMaster()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		// The sea level sits at y -10.
		Go("Sea", null, "SeaLevel").transform.position = new Vector3(0f, -10f, 0f);
		GameObject truck = Host.NewPrefab("Truck");
		truck.AddComponent<PhotonView>();
		GameObject auto = Go("AutoTruck");
		auto.SetActive(false);
		AutoSceneSpawn spawner = auto.AddComponent<AutoSceneSpawn>();
		spawner.objectNetworkPrefab = truck;
		spawner.delaySpawn = 1f;
		spawner.primaryTargetSideCode = 2;
		spawner.wayPoints = new Transform[0];
		auto.SetActive(true);
		Host.Run(4.5f);
		// Owner 0 marks a scene object. Slot 3 of its instantiation data carries the primary
		// target side code.
		Assert.Equal(0, spawner.sceneObj.GetComponent<PhotonView>().ownerId);
		Assert.Equal(2, spawner.sceneObj.GetComponent<PhotonView>().instantiationData[3]);

		// a client's request for a scene object, an object[] the master receives whole
		GameObject net = Go("MasterGeneral");
		net.AddComponent<PhotonView>();
		net.AddComponent<MasterGeneralServerNET>();
		PhotonNetwork.sentToOthers.Clear();
		PhotonNetwork.DeliverRpc(net.GetComponent<PhotonView>(), "RPC_RequestSpawnSceneObject", new object[] { Quaternion.identity, new Vector3(5f, 20f, 0f), "Truck" }, bob);
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.Single();
		// The request at y 20 comes out at y 10, which is 20 plus the sea object's y of -10.
		Assert.Equal(new object[] { "Truck", new Vector3(5f, 10f, 0f) }, sent.args.Take(2));
		Assert.IsType<double>(((object[])sent.args[3])[2]);
	}

	[Fact]
	public void GroundUnitSpawnedByItsSpotSyncsHealthToCopies()
	{
		Host.Reset();
		NetSyncTests.OnlineRoom();
		GameObject gun = Host.NewPrefab("Gun");
		gun.AddComponent<PhotonView>();
		AIGroundSyncDamage sync = gun.AddComponent<AIGroundSyncDamage>();
		sync.simDamage = gun.AddComponent<SimDamagablePart>();
		sync.simDamageChildren = new SimDamagablePart[0];
		GameObject spot = Go("GunSpot", Go("Island").transform);
		spot.SetActive(false);
		SpawnOnStart spawn = spot.AddComponent<SpawnOnStart>();
		spawn.prefab = gun;
		spot.SetActive(true);
		Host.Step();
		AIGroundSyncDamage mine = spawn.target.GetComponent<AIGroundSyncDamage>();
		// The spawned unit takes its spot's id and is parented under the spot.
		Assert.Equal(spawn.id, mine.id);
		Assert.Same(spot.transform, mine.transform.parent);

		// A second instance owned by this player with the instantiation data "other", taking the
		// place of a copy elsewhere.
		GameObject copy = PhotonNetwork.InstantiateRemote(PhotonNetwork.player, 0, "Gun", Vector3.zero, Quaternion.identity, new object[] { "other" });
		Host.Step();
		mine.simDamage.health = 40f;
		mine.SendMessage("SyncHealth", 40f);
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.Last();
		// The health RPC the spawned unit sent is delivered to the copy's view, which must then
		// show 40.
		PhotonNetwork.DeliverRpc(copy.GetComponent<PhotonView>(), sent.method, sent.args, PhotonNetwork.player);
		Assert.Equal(40f, copy.GetComponent<SimDamagablePart>().health);
	}

	[Fact]
	public void AutoPilotTargetsReachTheCopy()
	{
		Host.Reset();
		NetSyncTests.OnlineRoom();
		SimPlaneAutoPilot[] aps = new SimPlaneAutoPilot[2];
		SyncAutoPilot[] syncs = new SyncAutoPilot[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject net = Go("AI_NET");
			// View ids 10 and 11 keep the two pairs apart, so the RPC from view 10 can be picked
			// out below.
			net.AddComponent<PhotonView>().viewID = 10 + i;
			syncs[i] = net.AddComponent<SyncAutoPilot>();
			aps[i] = Go("AP").AddComponent<SimPlaneAutoPilot>();
			aps[i].enabled = false; // its flight control is not this job
			// The message name is used as it stands, with three n's.
			aps[i].SendMessage("RequestSyncConnnect", net);
		}
		aps[0].setAirSpeed = 120f;
		aps[0].setASL = 900f;
		aps[0].setHeadingVector = new Vector3(0f, 270f, 0f);
		Host.Run(5.5f);
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.First(m => m.viewID == 10);
		PhotonNetwork.DeliverRpc(syncs[1].photonView, sent.method, sent.args, PhotonNetwork.player);
		Assert.Equal(120f, aps[1].setAirSpeed);
		Assert.Equal(900f, aps[1].setASL);
		Assert.Equal(270f, aps[1].setHeadingVector.y);
	}

	[Fact]
	public void RemoteWindTakesTheSendersWind()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		GameObject manager = Go("WindManager", null, "WindManager");
		GameObject wind = Host.NewPrefab("Wind");
		wind.AddComponent<PhotonView>();
		wind.AddComponent<WindObjectNET>().simWind = wind.AddComponent<SimWind>();
		// The instantiation data holds direction, maximum and minimum wind, in that order.
		GameObject copy = PhotonNetwork.InstantiateRemote(bob, bob.ID, "Wind", Vector3.zero, Quaternion.identity, new object[] { SimWind.WindDirection.S, 12f, 3f });
		SimWind w = copy.GetComponent<SimWind>();
		Assert.Same(manager.transform, copy.transform.parent);
		Assert.Equal(SimWind.WindDirection.S, w.windDir);
		Assert.Equal(12f, w.vWindMax);
		Assert.Equal(3f, w.vWindMin);
		// The copy's name gets its view id appended.
		Assert.Equal("Wind(Clone)" + copy.GetComponent<PhotonView>().viewID, copy.name);
	}

	[Fact]
	public void ObserverCopyShowsGearAfterburnerAndHead()
	{
		Host.Reset();
		GameObject copy = Go("Observer");
		copy.SetActive(false);
		StateObserverController obs = copy.AddComponent<StateObserverController>();
		obs.goLandingGearUp = Go("GearUp", copy.transform);
		obs.goLandingGearDown = Go("GearDown", copy.transform);
		obs.goAfterBurner = Go("AB", copy.transform);
		obs.wheelColliders = new[] { Go("Wheel", copy.transform).AddComponent<WheelCollider>() };
		obs.tPilotHeadPivot = Go("Head", copy.transform).transform;
		copy.SetActive(true);

		copy.SendMessage("LandingGearUp");
		copy.SendMessage("AfterburnOFF");
		copy.SendMessage("UpdatePilotHeadRotation", new Vector2(60f, -120f));
		Host.Run(3f);
		// Gear up deactivates the wheel colliders and swaps the gear models.
		Assert.False(obs.wheelColliders[0].gameObject.activeSelf);
		Assert.True(obs.goLandingGearUp.activeSelf);
		Assert.False(obs.goLandingGearDown.activeSelf);
		Assert.False(obs.goAfterBurner.activeSelf);
		// The head is asked for 60 and -120 but reads 45 and 270, which is -90, so the input is
		// limited rather than copied. localEulerAngles reports angles from 0 to 360.
		Assert.Equal(45f, obs.tPilotHeadPivot.localEulerAngles.x, 0);
		Assert.Equal(270f, obs.tPilotHeadPivot.localEulerAngles.y, 0);
	}
}
