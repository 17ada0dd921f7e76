/*
 * Drives the menu and in-game UI panels, one scenario per test. Each test builds a minimal
 * hierarchy of bare GameObjects and fills a panel's inspector fields while it is inactive (Off,
 * then On). It then steps or runs time through Host and asserts on texts, active states, statics
 * and the messages recorded by the fake flight environment Env. xUnit makes a new instance per
 * test and disposes it afterwards, so the readonly fields capture the global settings each test
 * starts with, and Dispose writes them back along with fixed defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Kind = AircraftInfo.AircraftType;
using Diff = GlobalGamePlayInterface.GameDiffMode;

public class MenuPanelTests : IDisposable
{
	// Settings these tests change, put back for the tests after them.
	readonly string type = Global.PlayerAircraftType, name = Global.PlayerAircraftName;
	readonly int side = Global.playerSide, kills = GlobalGameSession.my_Air_kills;
	readonly Kind menuType = GlobalGamePlayInterface.playerAircraftType;
	readonly Diff mode = GlobalGamePlayInterface.gameDiffMode;
	readonly bool pad = GamePadMainController.gamePadAvailable;

	/// <summary>
	/// Restores the captured values; the spawn prefix, summary flag, listener pause, time scale,
	/// volume and touches go back to fixed defaults instead, and SetTouches with no arguments
	/// clears the fake touches.
	/// </summary>
	public void Dispose()
	{
		Global.PlayerAircraftType = type;
		Global.PlayerAircraftName = name;
		Global.playerSide = side;
		GlobalGameSession.my_Air_kills = kills;
		GlobalGamePlayInterface.playerAircraftType = menuType;
		GlobalGamePlayInterface.gameDiffMode = mode;
		GamePadMainController.gamePadAvailable = pad;
		SpawnPanelController.spawnLocation_prefix = string.Empty;
		GlobalGameSession.displaySummaryPanel = AudioListener.pause = false;
		Time.timeScale = AudioListener.volume = 1f;
		Input.SetTouches();
	}

	static GameObject Go(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		// Unity's bool test on the Transform: a null parent leaves the object at the scene root,
		// and SetParent with false keeps its local position rather than its world one.
		if (parent)
			go.transform.SetParent(parent, false);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		// Adds T on a new child called name under parent.
		return Go(name, parent.transform).AddComponent<T>();
	}

	// A component on an inactive object, for its inspector fields to be set before it wakes.
	static T Off<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = Go(name, parent);
		// Order matters: a component added to an active object wakes during AddComponent, before
		// any field could be set.
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static void On(Component c) { c.gameObject.SetActive(true); }

	// What the flight environment's receivers were told.
	class Env : MonoBehaviour
	{
		/// <summary>
		/// Its private handlers are reached by name through SendMessage and BroadcastMessage; a
		/// bool argument is recorded as True or False.
		/// </summary>
		public List<string> got = new List<string>();
		void ReSpawnPlayer(bool airstart) { got.Add("ReSpawnPlayer " + airstart); }
		void GameStop() { got.Add("GameStop"); }
		void OnSpectatorMode() { got.Add("OnSpectatorMode"); }
		void StartLauncher() { got.Add("StartLauncher"); }
	}

	static MessageBoxCaller NewBox()
	{
		return MessageBoxTests.NewBox();
	}

	static MessageBoxCaller NewCloud()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		// Each cloud test starts from a reset host and empty preferences, with the cloud save
		// manager in place before the message box is built.
		Go("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		return NewBox();
	}

	[Fact]
	public void PauseMenuResumesRestartsAndEndsTheBattle()
	{
		Host.Reset();
		Env env = Go("FlightEnvironment").AddComponent<Env>();
		CameraMover mover = Off<CameraMover>("UICamera");
		// The camera starts at z -10, and position i is at (100 i, 10 i, 50), so Pos4 is (400, 40,
		// 50).
		mover.transform.position = new Vector3(0f, 0f, -10f);
		mover.positions = new Transform[5];
		for (int i = 0; i < 5; i++)
			(mover.positions[i] = Go("Pos" + i).transform).position = new Vector3(100f * i, 10f * i, 50f);
		On(mover);
		PausePanelScript pause = Off<PausePanelScript>("PausePanel");
		pause.cameraMover = mover;
		pause.FlightEnvironmentObject = env.gameObject;
		On(pause);

		// opened by the menu tap: resuming slides the camera to the last spot
		Time.timeScale = 0f;
		AudioListener.pause = pause.activatteByTapMenu = true;
		pause.btnResume();
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.Equal(new Vector3(400f, 40f, -10f), mover.transform.position);
		pause.btnResume();
		Host.Step();
		Assert.Equal(new Vector3(100f, 10f, -10f), mover.transform.position);

		// Restart(0) must leave the mover on position 3; it and Restart(1) send ReSpawnPlayer with
		// True and False in turn.
		pause.btnRestart(0);
		Assert.Equal(3, mover.GetCurrentPos());
		// back as the nation's AA gun: the respawn looks its spot up by the vehicle type
		Global.PlayerAircraftType = "land_fighter";
		GlobalPilotProfile.selectedCountry = "USA";
		pause.btnRestart(1);
		Assert.Equal("AA_USA_20mm_single_player", Global.PlayerAircraftName);
		Assert.Equal("aa", Global.PlayerAircraftType);
		pause.btnEndGame();
		// The messages are recorded in the order of the three button calls.
		Assert.Equal(new[] { "ReSpawnPlayer True", "ReSpawnPlayer False", "GameStop" }, env.got);

		// the respawn-delay panel's AA choice too
		Global.PlayerAircraftType = "land_fighter";
		// The delay panel is never activated; RespawnNow is called on it while it is inactive and
		// must make the same switch to the AA type.
		PanelSpawnDelayController delay = Off<PanelSpawnDelayController>("SpawnDelay");
		delay.flightEnvironmentObject = env.gameObject;
		delay.RespawnNow(1);
		Assert.Equal("aa", Global.PlayerAircraftType);
	}

	[Fact]
	public void ReadyForTakeoffTapStartsTheLauncherAndAPadTurnsTheMenuCameraOff()
	{
		Host.Reset();
		// A pad is reported as available, and the test expects that to switch the menu camera off
		// a few seconds after takeoff.
		GamePadMainController.gamePadAvailable = true;
		Env env = Go("FlightEnvironment").AddComponent<Env>();
		InFlightPanelScript panel = Off<InFlightPanelScript>("InFlightPanel");
		panel.FlightEnvironmentObject = env.gameObject;
		panel.ReadyForTakeoff = Go("ReadyForTakeoff", panel.transform);
		Camera cam = Go("MenuCamera").AddComponent<Camera>();
		panel.cameraMover = cam.gameObject.AddComponent<CameraMover>();
		panel.cameraMover.positions = new[] { cam.transform };
		On(panel);
		GameObject player = Go("Plane", null, "Player");

		// tapView shows the takeoff button and makes the panel find the Player-tagged plane
		// created just before.
		panel.BroadcastMessage("TouchTap", "tapView");
		Host.Step();
		Assert.True(panel.ReadyForTakeoff.activeSelf);
		Assert.Same(player, panel.player);
		panel.BroadcastMessage("TouchTap", "tapReadyForTakeoff");
		Host.Step();
		Assert.False(panel.ReadyForTakeoff.activeSelf);
		Assert.Equal(new[] { "StartLauncher" }, env.got);
		Assert.True(cam.enabled);
		// The camera is still on right after the takeoff tap and must be off 3 s later.
		Host.Run(3f);
		Assert.False(cam.enabled);
	}

	[Fact]
	public void SpectatorButtonSwapsThePlayerForACameraThatCyclesThroughPlayers()
	{
		Host.Reset();
		Prefabs.Hud();
		Env env = Go("FlightEnvironment").AddComponent<Env>();
		GameObject pivot2 = Go("Pivot2", null, "CamPivot2");
		pivot2.transform.position = new Vector3(5f, 100f, 7f);
		GameObject pivot1 = Go("Pivot1", null, "CamPivot1");
		GameObject mine = Go("Plane", null, "Player");
		mine.AddComponent<OwnerInfo>();
		GameObject prefab = Host.NewPrefab("SpectatorPivot");
		prefab.tag = "CamPivot1";
		SpectatorController sc = prefab.AddComponent<SpectatorController>();
		sc.smoothFollow = prefab.AddComponent<SmoothFollowCS>();
		sc.mountZoomPan = Child<CameraMountZoomPan>(prefab, "Mount");
		MenuMapSpawnPanelController menu = Go("MapSpawnPanel").AddComponent<MenuMapSpawnPanelController>();
		menu.FlightEnvironmentObject = env.gameObject;
		menu.Spectator_CameraPivot_prefab = prefab;
		// three other players' aircraft; the one on layer 17 is never viewed
		GameObject[] others = new GameObject[3];
		for (int i = 0; i < 3; i++)
			(others[i] = Go("Other" + i, null, "Enemy")).AddComponent<OwnerInfo>();
		others[2].layer = 17;
		// Only the second plane gets a ZoomInfo, with a limit of 40; the others must get 60.
		others[1].AddComponent<ZoomInfo>().maxZoomOut = 40f;

		// Time is paused first, so the test can see the switch set the time scale back to 1.
		Time.timeScale = 0f;
		menu.btnSpectator();
		Host.Step();
		Assert.Equal(1f, Time.timeScale);
		// Unity's null test on destroyed objects: all three must have been destroyed by the
		// switch.
		Assert.False(mine || pivot1 || pivot2);
		Assert.Equal(BasicTouchControlManager.ControlMode.SPECTATOR, BasicTouchControlManager.currentControlMode);
		Assert.Equal(new[] { "OnSpectatorMode" }, env.got);
		SpectatorController live = Object.FindObjectOfType<SpectatorController>();
		Assert.Equal(pivot2.transform.position, live.transform.position);

		Host.Run(1.1f);
		Assert.Same(live.gameObject, Object.FindObjectOfType<BasicTouchControlManager>().goSpectator);
		// Two players are listed: the third is on layer 17 and the own plane is gone. The first
		// one followed is the second other plane, with its maxScale of 40.
		Assert.Equal(2, live.playerList.Count);
		Assert.Same(others[1].transform, live.smoothFollow.target);
		Assert.Equal(40f, live.mountZoomPan.maxScale);
		// a switch mutes the sound, which comes back in about a second
		Assert.True(AudioListener.volume < 0.5f);
		Host.Run(1.2f);
		Assert.Equal(1f, AudioListener.volume, 3);

		// Next moves from the second other plane to the first, which has no ZoomInfo and gets 60;
		// Prev moves back.
		live.BroadcastMessage("TouchTap", "tapViewNextPlayer");
		Assert.Same(others[0].transform, live.smoothFollow.target);
		Assert.Equal(60f, live.mountZoomPan.maxScale);
		live.BroadcastMessage("TouchTap", "tapViewPrevPlayer");
		Assert.Same(others[1].transform, live.smoothFollow.target);
	}

	/// <summary>
	/// Creates a spawn location at (x, 0, 2000); its spot prefix is the name without spaces plus an
	/// underscore, so "Air start" gives "Airstart_".
	/// </summary>
	static void Location(string name, Kind kind, int team, float x, bool act = true)
	{
		SpawnLocation loc = Go(name).AddComponent<SpawnLocation>();
		loc.locationName = name;
		loc.spawnType = kind;
		loc.team_id = team;
		loc.isAct = act;
		loc.spawnSpotNamePrefix = name.Replace(" ", "") + "_";
		loc.transform.position = new Vector3(x, 0f, 2000f);
	}

	/// <summary>
	/// Builds an orthographic map camera 5000 up, with its UI, pinch zoom, pan and three lights,
	/// all wired before the map controller wakes; internal so other test classes can use it.
	/// </summary>
	internal static MapCameraController NewMap()
	{
		Camera cam = Go("Map Camera").AddComponent<Camera>();
		cam.transform.position = new Vector3(0f, 5000f, 0f);
		cam.orthographic = true;
		MapUIController ui = Off<MapUIController>("Map UI");
		ui.translateCamera = cam.gameObject.AddComponent<TranslateCamera>();
		ui.mapCamera = cam;
		ui.playerIcon = Go("Player Icon");
		ui.mainTargetIcon = Go("Target Icon");
		ui.tMapTextGroup = Go("Map Texts").transform;
		MapCameraController map = Off<MapCameraController>("Map");
		(map.pinchZoom = cam.gameObject.AddComponent<PinchZoom>()).zoomCamera = cam;
		map.translateCamera = ui.translateCamera;
		map.mapUIController = ui;
		map.myCamera = cam;
		map.sunLight = Go("Sun").AddComponent<Light>();
		map.moonLight = Go("Moon").AddComponent<Light>();
		map.myLight = Go("Map Light").AddComponent<Light>();
		On(map);
		return map;
	}

	static string Item(Transform list, int i)
	{
		// The name text of the i-th list row, in sibling order.
		return list.GetChild(i).GetComponent<SpawnLocationItemController>().txtLocName.text;
	}

	[Fact]
	public void SpawnPanelListsTheSidesLocationsAndKeepsTheChosenOne()
	{
		Host.Reset();
		GlobalGamePlayInterface.gameDiffMode = Diff.Easy;
		Global.PlayerAircraftType = "land_fighter";
		GlobalGamePlayInterface.playerAircraftType = Kind.land_fighter;
		Global.playerSide = 1;
		// Of these five, only Airfield and Air start match side 1, type land_fighter and active,
		// so the list must hold two rows, with Air start second.
		Location("Airfield", Kind.land_fighter, 1, 0f);
		Location("Air start", Kind.land_fighter, 1, 3000f);
		Location("Enemy field", Kind.land_fighter, 2, 0f);
		Location("Depot", Kind.tank, 1, 0f);
		Location("Lost field", Kind.land_fighter, 1, 0f, false);
		GameObject item = Host.NewPrefab("SpawnLocationItem");
		item.AddComponent<SpawnLocationItemController>().txtLocName = Child<Text>(item, "Name");
		MapCameraController map = NewMap();
		MessageBoxCaller box = NewBox();
		SpawnPanelController panel = Off<SpawnPanelController>("SpawnPanel", box.transform);
		panel.spawnLocationItem_prefab = item;
		Transform list = panel.listItemPanel = Go("List", panel.transform).transform;
		panel.mapCamController = map;
		panel.btnSpawn = Child<Button>(box.gameObject, "Spawn");
		panel.txtDesc = Child<Text>(panel.gameObject, "Desc");
		int spawns = 0;
		panel.btnSpawn.onClick.AddListener(() => spawns++);
		Host.Step();

		On(panel);
		Host.Step();
		// Opening the panel puts the prompt in the message box and turns the map camera on.
		Assert.Equal("Please select a location to spawn.", box.txtMessage.text);
		Assert.True(map.myCamera.enabled);
		Assert.Equal(2, list.childCount);
		Assert.Equal("Air start", Item(list, 1));
		list.GetChild(1).GetComponent<SpawnLocationItemController>().selectButton_click();
		// Three seconds after the choice, the map camera must be over Air start's x of 3000, with
		// an orthographic size of 2000.
		Host.Run(3f);
		Assert.Equal("Airstart_", SpawnPanelController.spawnLocation_prefix);
		Assert.Equal("Air start", panel.txtDesc.text);
		Assert.Equal(3000f, map.myCamera.transform.position.x, 0);
		Assert.Equal(2000f, map.myCamera.orthographicSize);

		// reopened for the same type: the choice stays and the list is rebuilt, not added to
		panel.gameObject.SetActive(false);
		// Closing the panel turns the map camera off again.
		Assert.False(map.myCamera.enabled);
		// The box is hidden before reopening, so the test can see that a kept choice does not
		// bring the prompt back.
		box.panel.SetActive(false);
		On(panel);
		Host.Step();
		Assert.False(box.panel.activeSelf);
		Assert.Equal(2, list.childCount);

		// a tank drops the air start and lists the depot
		panel.gameObject.SetActive(false);
		Global.PlayerAircraftType = "tank";
		GlobalGamePlayInterface.playerAircraftType = Kind.tank;
		On(panel);
		Host.Step();
		// Changing the type clears the saved prefix and shows the default description.
		Assert.Equal(string.Empty, SpawnPanelController.spawnLocation_prefix);
		Assert.Equal("Default Location", panel.txtDesc.text);
		Assert.Equal("Depot", Item(list, 0));

		// realistic: spawn is pressed at once
		panel.gameObject.SetActive(false);
		GlobalGamePlayInterface.gameDiffMode = Diff.Realistic;
		On(panel);
		// No step: in Realistic mode, enabling the panel presses Spawn during activation, once.
		Assert.Equal(1, spawns);
	}

	static BattleSummaryManager NewSummary()
	{
		// The summary panel is a GlobalGameSession component on an inactive child, and the
		// unclickable cover starts hidden.
		BattleSummaryManager m = Off<BattleSummaryManager>("MainUI");
		(m.UnClickablePanel = Go("Unclickable", m.transform)).SetActive(false);
		m.summaryPanel = Off<GlobalGameSession>("Summary", m.transform);
		On(m);
		return m;
	}

	[Fact]
	public void SummaryPanelOpensWhenTheEndedBattleSavedIt()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		// The static flag is false in both cases, so only the saved displaySummaryPanel preference
		// decides whether the panels open within 1.1 s.
		GlobalGameSession.displaySummaryPanel = false;
		BattleSummaryManager none = NewSummary();
		Host.Run(1.1f);
		Assert.False(none.UnClickablePanel.activeSelf || none.summaryPanel.gameObject.activeSelf);

		PlayerPrefs.SetInt("displaySummaryPanel", 1);
		BattleSummaryManager shown = NewSummary();
		Host.Run(1.1f);
		Assert.True(shown.UnClickablePanel.activeSelf && shown.summaryPanel.gameObject.activeSelf);
	}

	[Fact]
	public void LoadingScreensShowProgressAndLoadTheChosenScene()
	{
		Host.Reset();
		foreach (string scene in new[] { "IntroScene", "MainUI", "MainGamePlay" })
			Host.RegisterScene(scene, () => { });
		Go("Launcher").AddComponent<LaunchGame>();
		Host.Step();
		// One step of the launcher must have loaded MainUI.
		Assert.Equal("MainUI", Application.loadedLevelName);

		// the level list: start appears once a level is picked, with its text
		LevelManager levels = Off<LevelManager>("Levels");
		levels.startButton = Go("Start", levels.transform);
		levels.description = Child<Text>(levels.gameObject, "Description");
		LoadOnClick load = levels.gameObject.AddComponent<LoadOnClick>();
		load.loadingPanel = Off<LoadingHandler>("Loading").gameObject;
		LoadingHandler bar = load.loadingPanel.GetComponent<LoadingHandler>();
		bar.loadingBar = Child<Slider>(load.loadingPanel, "Bar");
		bar.loadingPercentage = Child<Text>(load.loadingPanel, "Percent");
		LoadingPanelController detail = load.loadingPanel.AddComponent<LoadingPanelController>();
		detail.TextDetailLoading = Child<Text>(load.loadingPanel, "Detail");
		On(levels);
		Host.Step();
		Assert.False(levels.startButton.activeSelf);
		// Start stays hidden until LevelDetail picks level 1.
		levels.LevelDetail(1);
		Assert.True(levels.startButton.activeSelf);
		Assert.Contains("level 1", levels.description.text);

		// text posted before the panel opens is dropped; after, it shows
		LoadingPanelController.detailLoadingText = "old";
		load.LoadingPanel();
		Assert.Equal("", detail.TextDetailLoading.text);
		LoadingPanelController.detailLoadingText = "Loading terrain";
		bar.LoadingProgress();
		// 0.31 s into the progress, the bar reads 3% and shows the text posted after opening; 10 s
		// later it reads 100%.
		Host.Run(0.31f);
		Assert.Equal("Loading terrain", detail.TextDetailLoading.text);
		Assert.Equal("3%", bar.loadingPercentage.text);
		Host.Run(10f);
		Assert.Equal("100%", bar.loadingPercentage.text);

		// Index 2 is the third scene registered above, MainGamePlay; loading it also clears the
		// shared detail text.
		load.LoadScene(2);
		Host.Step();
		Assert.Equal("MainGamePlay", Application.loadedLevelName);
		Assert.Equal("", LoadingPanelController.detailLoadingText);
	}

	[Fact]
	public void TestShopSpendsItsPointsOnlyWhenTheyCoverThePrice()
	{
		Host.Reset();
		GameObject sample = Host.NewPrefab("ShopItem");
		sample.AddComponent<Button>();
		SampleItem si = sample.AddComponent<SampleItem>();
		si.itemName = Child<Text>(sample, "Name");
		si.itemNumber = Child<Text>(sample, "Number");
		si.itemImage = Child<Image>(sample, "Image");
		CreateItemList shop = Off<CreateItemList>("Shop");
		PanelHandle dialog = shop.gameObject.AddComponent<PanelHandle>();
		dialog.questionPanel = Go("Question", shop.transform);
		dialog.questionText = dialog.questionPanel.AddComponent<Text>();
		dialog.yesButton = Child<Button>(dialog.questionPanel, "Yes");
		dialog.noButton = Child<Button>(dialog.questionPanel, "No");
		dialog.yesText = Child<Text>(dialog.yesButton.gameObject, "Label");
		dialog.noText = Child<Text>(dialog.noButton.gameObject, "Label");
		shop.yesButtonObj = dialog.yesButton.gameObject;
		shop.currentPoints = Child<Text>(shop.gameObject, "Points");
		shop.sampleButton = sample;
		shop.menuPanel = Go("Items", shop.transform).transform;
		// Two items, Shield at 300 and Cannon at 800, become buttons made from the sample, in list
		// order.
		shop.itemList = new List<Item> { new Item { name = "Shield", price = "300" }, new Item { name = "Cannon", price = "800" } };
		On(shop);
		Host.Step();
		Assert.False(dialog.questionPanel.activeSelf);
		Assert.Equal("Points: 1000", shop.currentPoints.text);
		Button shield = shop.menuPanel.GetChild(0).GetComponent<Button>();
		Button cannon = shop.menuPanel.GetChild(1).GetComponent<Button>();
		Assert.Equal("Cannon", cannon.GetComponent<SampleItem>().itemName.text);

		// Clicking Shield opens the question; Yes pays 300 of the starting 1000, leaving 700, and
		// relabels No as Return.
		shield.onClick.Invoke();
		Assert.True(dialog.questionPanel.activeSelf);
		Assert.Equal("Shield will cost 300. Are you sure you want to buy it?", dialog.questionText.text);
		dialog.yesButton.onClick.Invoke();
		Assert.Equal("Thanks for the purchase!!!", dialog.questionText.text);
		Assert.Equal("Your current points is $700", shop.currentPoints.text);
		Assert.Equal("Return", dialog.noText.text);
		dialog.noButton.onClick.Invoke();
		Assert.False(dialog.questionPanel.activeSelf);

		// 800 is more than the 700 left; the earlier Yes is not paid again
		cannon.onClick.Invoke();
		dialog.yesButton.onClick.Invoke();
		Assert.Equal("You don't have enough points!", dialog.questionText.text);
		Assert.Equal(700, shop.points);
	}

	[Fact]
	public void HangarCameraTurnsOnlyWhileNoPanelOrChatIsOpen()
	{
		Host.Reset();
		RotateCamera rotate = Go("HangarCamera").AddComponent<RotateCamera>();
		rotate.transform.position = new Vector3(0f, 0f, -10f);
		rotate.target = Go("Stand").transform;
		PinchZoom pinch = rotate.gameObject.AddComponent<PinchZoom>();
		pinch.zoomCamera = rotate.gameObject.AddComponent<Camera>();
		DisableCameraMovement dcm = Off<DisableCameraMovement>("MainUI");
		dcm.rotateScript = rotate;
		dcm.pinchScript = pinch;
		dcm.UnclickablePanel = Go("Unclickable");
		(dcm.chatUIPanel = Go("Chat")).SetActive(false);
		On(dcm);
		Host.Step();

		// a quarter-screen drag while the blocking panel is up does not turn the camera
		Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(960f, 360f), deltaPosition = new Vector2(Screen.width / 4f, 0f) });
		Host.Step();
		// With the unclickable panel up, rotate and pinch are both disabled and the camera has not
		// moved.
		Assert.False(rotate.enabled || pinch.enabled);
		Assert.Equal(-10f, rotate.transform.position.z);
		// Two steps with the panel hidden and the same touch still set; the camera's x must still
		// be -10 afterwards.
		dcm.UnclickablePanel.SetActive(false);
		Host.Step();
		Host.Step();
		Input.SetTouches();
		Assert.Equal(-10f, rotate.transform.position.x, 3);
		// Opening chat disables rotation again.
		dcm.chatUIPanel.SetActive(true);
		Host.Step();
		Assert.False(rotate.enabled);
	}

	[Fact]
	public void GamepadCursorClicksTheButtonUnderIt()
	{
		Host.Reset();
		GameObject ui = Go("UICanvas");
		GamePadCursorController cursor = Go("GamePadCursor").AddComponent<GamePadCursorController>();
		cursor.tSimCursor = Go("Cursor", ui.transform).transform;
		GameObject target = Go("Hangar Button", ui.transform);
		target.transform.localPosition = new Vector3(300f, -200f, 0f);
		target.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
		int clicks = 0;
		target.AddComponent<Button>().onClick.AddListener(() => clicks++);
		Host.Step();
		Assert.False(cursor.enabled);

		// turned on by the pad: a press clicks once where it points
		cursor.enabled = cursor.test = true;
		cursor.curX = 310f;
		cursor.curY = 190f;
		Host.Step();
		Host.Step();
		// Two steps with the cursor at (310, 190) must give exactly one click on the button.
		Assert.Equal(1, clicks);
		// off the button no click; the cursor stops at the screen's edge
		cursor.curX = 5000f;
		cursor.test = true;
		Host.Step();
		Assert.Equal(1, clicks);
		// At curX 5000 nothing is clicked, and the cursor's x is held at Screen.width.
		Assert.Equal(Screen.width, cursor.tSimCursor.localPosition.x);
	}

	// Fingers on the 1280×720 screen seen by an orthographic UI camera: 72 px a unit.
	static void Fingers(params (int id, TouchPhase phase, float x)[] f)
	{
		// x is in UI units from the screen centre: the position is 640 + 72 x, so x 0.05 gives
		// 643.6 px. Each call shows the touches for one step and then clears them.
		Touch[] t = new Touch[f.Length];
		for (int i = 0; i < f.Length; i++)
			t[i] = new Touch { fingerId = f[i].id, phase = f[i].phase, position = new Vector2(640f + f[i].x * 72f, 360f) };
		Input.SetTouches(t);
		Host.Step();
		Input.SetTouches();
	}

	[Fact]
	public void ViewPadPansWithOneFingerAndZoomsWithTwo()
	{
		Host.Reset();
		Camera cam = Go("UICamera").AddComponent<Camera>();
		cam.orthographic = true;
		TouchInput touch = Off<TouchInput>("TouchInput");
		touch.firstCamera = cam;
		On(touch);
		TouchReceiver pad = Go("tapZoomPan").AddComponent<TouchReceiver>();
		pad.transform.position = new Vector3(0f, 0f, 1f);
		pad.gameObject.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.2f);
		pad.autoCenter = true;
		TouchReceiverZoomPanExtension zp = Go("ZoomPan").AddComponent<TouchReceiverZoomPanExtension>();
		zp.touchInput = touch;
		zp.touchPanel = pad;
		Host.Step();

		// one finger drags the pad a tenth of its travel a frame: pan is that change × 50
		Fingers((0, TouchPhase.Began, 0f));
		// The finger moves to 0.05, 0.10 and 0.15 units; after the third move the pan must be 5,
		// and one finger never zooms.
		for (int i = 1; i <= 3; i++)
			Fingers((0, TouchPhase.Moved, 0.05f * i));
		Assert.Equal(5f, zp.panX, 3);
		Assert.Equal(0f, zp.zoom_mag);

		// a second finger spreads 36 px a frame: zoom is twice that over 96 dpi
		Fingers((1, TouchPhase.Began, -3f));
		Fingers((1, TouchPhase.Moved, -3.5f));
		Assert.Equal(0f, zp.zoom_mag);
		Fingers((1, TouchPhase.Moved, -4f));
		Fingers((1, TouchPhase.Moved, -4.5f));
		Assert.Equal(0.75f, zp.zoom_mag, 3);

		// both lifted: the pad centres and pan and zoom go back to nothing
		Fingers((0, TouchPhase.Ended, 0.15f), (1, TouchPhase.Ended, -4.5f));
		Host.Step();
		Assert.Equal(0f, zp.zoom_mag);
		Assert.Equal(0f, zp.panX);
	}

	[Fact]
	public void HangarOffersOnlyTheTankRoomsVehiclesUntilThreeKills()
	{
		MessageBoxCaller box = NewCloud();
		Go("Language").AddComponent<GlobalLanguage>();
		GlobalGamePlayInterface.gameDiffMode = Diff.Easy;
		GlobalGameSession.my_Air_kills = GlobalGameSession.my_Ground_kills = GlobalGameSession.my_Naval_kills = 0;
		HangarManager h = Off<HangarManager>("Hangar", box.transform);
		GameObject air = Go("Air"), land = Go("Land");
		h.air_panels = new[] { air };
		h.land_panels = new[] { land };
		h.sea_panels = new GameObject[0];
		// Connect, step, then create a tank room, so the hangar is opened as a player in that
		// room.
		PhotonNetwork.ConnectUsingSettings("test");
		Host.Step();
		PhotonNetwork.CreateRoom("300_2_tank", true, true, 8);
		Host.Step();

		On(h);
		// In that room with no kills, only the land panels show, and switching to air is refused
		// with the message.
		Assert.True(land.activeSelf && !air.activeSelf);
		h.activate_AIR_PANELs();
		Assert.Equal("Unable to change equipment type unless you could score at least 3 kill!", box.txtMessage.text);
		Assert.False(air.activeSelf);

		h.gameObject.SetActive(false);
		// Three air kills allow the switch to air, which hides land; the saved key then holds 0.
		GlobalGameSession.my_Air_kills = 3;
		On(h);
		h.activate_AIR_PANELs();
		Assert.True(air.activeSelf && !land.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(HangarManager.key));
	}

	[Fact]
	public void BoughtEngineUpgradeSetsPowerBoostAndSound()
	{
		NewCloud();
		UpgradableEngine up = Off<UpgradableEngine>("P40");
		GameObject parts = Go("Engine", up.transform);
		parts.SetActive(false);
		up.upgradeCode = AircraftLockUnlock.StoreAircraft.US_P40;
		up.engine = parts.AddComponent<SimTurbineEngine>();
		up.engine.engineSoundPitchFactor = 1f;
		up.propThrust = parts.AddComponent<SimPropThrust>();
		up.defaultEngine = new UpgradableEngine.EngineSpecs { powerHP = 1000f };
		up.upgradeEngines = new List<UpgradableEngine.EngineSpecs> {
			new UpgradableEngine.EngineSpecs { powerHP = 1100f, max_man_pressure_inHg = 32f },
			new UpgradableEngine.EngineSpecs { powerHP = 1200f, max_man_pressure_inHg = 35f } };
		// The saved level 5 is past both upgrades, so the last spec applies: 1200 HP and 35 inHg.
		// The expected pitch factor of 1.2 equals 1200 over the default 1000, times the starting
		// factor of 1.
		VelnodexCloud.SetInt("US_P40_Engine", 5); // past the last upgrade: the last one
		On(up);
		Host.Step();
		Assert.Equal(1200f, up.propThrust.enginePowerHP);
		Assert.Equal(35f, up.engine.pistonEngine_max_manifold_pressure_inHg);
		Assert.Equal(1.2f, up.engine.engineSoundPitchFactor, 4);
	}

	[Fact]
	public void WelcomeTutorialIsOfferedOnceAndPaysANewPilot()
	{
		MessageBoxCaller box = NewCloud();
		// Gold and silver are zeroed and the settings reloaded, so the grant can be checked as
		// exact amounts.
		GlobalPilotProfile.SetGoldAmount(0);
		GlobalPilotProfile.SetSilverAmount(0);
		GlobalPilotProfile._LoadSettings();
		UserTutorialManager t = Off<UserTutorialManager>("Tutorial", box.transform);
		(t.WelcomeTutorial = Go("Welcome")).SetActive(false);
		On(t);
		// After 2.1 s, the box offers the welcome text followed by the XP grant text.
		Host.Run(2.1f);
		Assert.Equal(UserTutorialManager.WelcomeStr + UserTutorialManager.GrantXP, box.txtMessage.text);
		box.btnYes.onClick.Invoke();
		Assert.True(t.WelcomeTutorial.activeSelf);
		// Finishing pays 50 gold and 100 silver into the cloud store.
		t.WelcomeTutorialFinished();
		Assert.Equal(50, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.Equal(100, VelnodexCloud.GetInt("player_silverMedal_amount"));

		box.panel.SetActive(false);
		// A copy of the tutorial object, made after the first one has finished, must not open the
		// box again.
		Object.Instantiate(t.gameObject, box.transform);
		Host.Run(2.1f);
		Assert.False(box.panel.activeSelf);
	}

	[Fact]
	public void ProfileScreenShowsTheSavedProfileAndBalances()
	{
		NewCloud();
		VelnodexCloud.SetString("profileCallsign", "Ace");
		VelnodexCloud.SetFloat("profileMaxG", 7.456f);
		VelnodexCloud.SetInt("usa_profile_AA_Kills", 4);
		GlobalPilotProfile.SetGoldAmount(30);
		PlayerProfileManager menu = Off<PlayerProfileManager>("Menu");
		PlayerProfilePanel_setText p = Go("Profile", menu.transform).AddComponent<PlayerProfilePanel_setText>();
		menu.playerProfile = p.gameObject;
		// Each public Text field gets a child named after it through reflection, so the panel has
		// all its labels without listing them.
		foreach (var f in typeof(PlayerProfilePanel_setText).GetFields())
			if (f.FieldType == typeof(Text))
				f.SetValue(p, Child<Text>(p.gameObject, f.Name));
		p.callSignText = Child<InputField>(p.gameObject, "Callsign");
		(p.tutorial = Go("Help")).SetActive(false);
		p.leaderboardPanelController = Off<LeaderboardPanelController>("Leaderboard");
		MedalDisplayWindow_Handler medals = menu.gameObject.AddComponent<MedalDisplayWindow_Handler>();
		medals.goldMedalText = Child<Text>(menu.gameObject, "Gold");
		medals.silverMedalText = Child<Text>(menu.gameObject, "XP");
		On(menu);
		Host.Step();
		Assert.False(p.gameObject.activeSelf);

		menu.ProfileButtonClicked();
		Assert.Equal("Ace", p.callSignText.text);
		// 7.456 is shown to two decimals.
		Assert.Equal("Max G: 7.46", p.maxGText.text);
		Assert.Equal("4", p.usa_AA_Kills_Text.text);
		Assert.True(p.tutorial.activeSelf);
		Host.Step();
		// The gold balance shows one step after opening.
		Assert.Equal("G 30", medals.goldMedalText.text);
		// values saved while it is open show at the next two-second refresh
		VelnodexCloud.SetInt("usa_profile_AA_Kills", 5);
		Host.Run(2.1f);
		Assert.Equal("5", p.usa_AA_Kills_Text.text);
	}
}
