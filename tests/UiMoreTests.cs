using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UiMoreTests
{
	// An inactive object (a scene object before the scene wakes), or a child of one.
	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		// Unity's bool conversion of an object is false for null, so a null parent takes the root
		// branch.
		if (parent) go.transform.SetParent(parent.transform, false);
		else go.SetActive(false);
		return go;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		// With a null parent, the component lands on a new inactive root instead of a child.
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Adds a Button and a ButtonGrayOut whose label is a child Text; the tests read the button's
	/// interactable state and the label's alpha.
	/// </summary>
	static Button GreyOutButton(GameObject go)
	{
		go.AddComponent<Button>();
		go.AddComponent<ButtonGrayOut>().AircraftText = Add<Text>("Label", go);
		return go.GetComponent<Button>();
	}

	[Fact]
	public void ArcadeAndTerrainButtonsWaitASecondThenFollowTheAircraft()
	{
		Host.Reset();
		bool arcade = GlobalGamePlayInterface.allowToPlayInArcadeMode;
		GlobalGamePlayInterface.TerrainID[] terrains = GlobalGamePlayInterface.compatibleTerrains;
		GlobalGamePlayInterface.allowToPlayInArcadeMode = true;
		// Only BOB and Midway are compatible, so BOB becomes usable while Oahu stays greyed.
		GlobalGamePlayInterface.compatibleTerrains = new[] { GlobalGamePlayInterface.TerrainID.Terrain_BOB, GlobalGamePlayInterface.TerrainID.Terrain_Midway };
		try
		{
			GameObject menu = Obj("Battle Menu");
			Button arcadeButton = GreyOutButton(Obj("Arcade", menu));
			arcadeButton.gameObject.AddComponent<ArcadeButtonController>();
			Button bob = GreyOutButton(Obj("BOB", menu));
			bob.gameObject.AddComponent<TerrainButtonManager>().terrainID = GlobalGamePlayInterface.TerrainID.Terrain_BOB;
			Button oahu = GreyOutButton(Obj("Oahu", menu));
			oahu.gameObject.AddComponent<TerrainButtonManager>().terrainID = GlobalGamePlayInterface.TerrainID.Terrain_Oahu2;
			menu.SetActive(true);

			// At 0.5 s both buttons are still off; by 1.1 s in total they follow the aircraft's
			// settings.
			Host.Run(0.5f);
			Assert.False(arcadeButton.interactable || bob.interactable);
			Host.Run(0.6f);
			Assert.True(arcadeButton.interactable);
			Assert.True(bob.interactable);            // listed first: the next entry does not grey it again
			Assert.Equal(1f, bob.GetComponent<ButtonGrayOut>().AircraftText.color.a);
			Assert.False(oahu.interactable);
			// The greyed label has an alpha of 0.15, compared to three decimals.
			Assert.Equal(0.15f, oahu.GetComponent<ButtonGrayOut>().AircraftText.color.a, 3);
		}
		finally
		{
			GlobalGamePlayInterface.allowToPlayInArcadeMode = arcade;
			GlobalGamePlayInterface.compatibleTerrains = terrains;
		}
	}

	[Fact]
	public void BottomButtonBarHidesAAButtonsInRealisticModeAndItselfInTheMainMenu()
	{
		Host.Reset();
		GlobalGamePlayInterface.GameDiffMode mode = GlobalGamePlayInterface.gameDiffMode;
		// Realistic mode is what makes the bar hide its AA buttons, while the other children stay
		// shown.
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		try
		{
			GameObject bar = Obj("Bottom Buttons");
			GameObject aa = Obj("AA", bar), plane = Obj("Plane", bar);
			bar.AddComponent<MenuBottomButtonManager>().AA_buttons = new[] { aa };
			bar.SetActive(true);
			Host.Step();
			Assert.False(aa.activeSelf);
			Assert.True(plane.activeSelf && bar.activeSelf);

			// Loading MainUI puts the game in the main menu, where a freshly woken bar is expected
			// to hide itself.
			Application.LoadLevel("MainUI");
			Host.Step();
			bar = Obj("Bottom Buttons");
			// An empty array rather than null, so only the scene decides what the bar does.
			bar.AddComponent<MenuBottomButtonManager>().AA_buttons = new GameObject[0];
			bar.SetActive(true);
			Host.Step();
			Assert.False(bar.activeSelf);
		}
		finally
		{
			GlobalGamePlayInterface.gameDiffMode = mode;
		}
	}

	[Fact]
	public void MenuHelpersBlockTheButtonBehindAPanelClearTheFieldAndFitTheParent()
	{
		Host.Reset();
		GameObject menu = Obj("Menu");
		// The parent starts at 100 by 100, and the content at 640 by 90.
		menu.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
		Button gameMenu = Add<Button>("Game Menu", menu);
		GameObject submenu = Obj("Submenu", menu);
		KeepButtonDisabled keep = menu.AddComponent<KeepButtonDisabled>();
		keep.currentPanel = submenu; keep.ButtonToDisable = gameMenu;
		InputField field = Add<InputField>("Callsign", menu);
		ClearInput clear = menu.AddComponent<ClearInput>();
		clear.inputText = field;
		Button clearButton = Add<Button>("Clear", menu);
		clearButton.onClick.AddListener(clear.ClearClicked);
		GameObject content = Obj("Content", menu);
		content.AddComponent<RectTransform>().sizeDelta = new Vector2(640, 90);
		// Obj leaves a child active, so the content is switched off by hand; AutoAdjustWH then
		// wakes only at the end, when the test activates it.
		content.SetActive(false);
		content.AddComponent<AutoAdjustWH>();
		menu.SetActive(true);

		// The button is expected to follow the submenu at each step: disabled while it is open,
		// enabled again once it is closed.
		submenu.SetActive(true);
		Host.Step();
		Assert.False(gameMenu.interactable);
		submenu.SetActive(false);
		Host.Step();
		Assert.True(gameMenu.interactable);

		field.text = "Ace";
		clearButton.onClick.Invoke();
		Assert.Equal(string.Empty, field.text);

		content.SetActive(true);
		// Waking AutoAdjustWH copies the content's 640 by 90 onto the parent.
		Assert.Equal(new Vector2(640, 90), menu.GetComponent<RectTransform>().sizeDelta);
	}

	[Fact]
	public void MapLabelsKeepTheirSizeAcrossZoomAndThePanelListsTheObjectives()
	{
		Host.Reset();
		float ortho = MapUIController.mapCameraOrthoSize;
		try
		{
			GameObject map = Obj("Map");
			GameObject label = Obj("Base Label", map);
			// The label's own scale of (2, 3, 1) is replaced. At ortho size 10000 it becomes (800,
			// 400, 400), and at 2500 it becomes (200, 100, 100): a quarter of the size for a
			// quarter of the ortho size.
			label.transform.localScale = new Vector3(2, 3, 1);
			label.AddComponent<MapTextItemController>();
			MapPanelController panel = map.AddComponent<MapPanelController>();
			panel.txtObjectives = Add<Text>("Objectives", map);
			map.SetActive(true);

			MapUIController.mapCameraOrthoSize = 10000;
			panel.UpdateObjectiveDesc(new[] { "Hold the airfield", "Sink the carrier" });
			Host.Step();
			Assert.Equal(new Vector3(800, 400, 400), label.transform.localScale);
			// Each objective is followed by two newlines, the last one included.
			Assert.Equal("Hold the airfield\n\nSink the carrier\n\n", panel.txtObjectives.text);

			MapUIController.mapCameraOrthoSize = 2500;
			Host.Step();
			Assert.Equal(new Vector3(200, 100, 100), label.transform.localScale);
		}
		finally
		{
			MapUIController.mapCameraOrthoSize = ortho;
		}
	}

	[Fact]
	public void TappedLinkOpensOnlyForItsButtonOnItsStore()
	{
		Host.Reset();
		GlobalDist.PlatformDistribution plat = GlobalDist.platDist;
		GlobalDist.platDist = GlobalDist.PlatformDistribution.GOO;
		try
		{
			GameObject links = Obj("Links");
			foreach (GlobalDist.PlatformDistribution p in new[] { GlobalDist.PlatformDistribution.IOS, GlobalDist.PlatformDistribution.GOO })
			{
				// Two OpenURLOnTap components sit on one object, one for iOS and one for Google,
				// both on btnRate, each with a URL that names its platform.
				OpenURLOnTap link = links.AddComponent<OpenURLOnTap>();
				link.platform = p; link.buttonName = "btnRate"; link.URL = "http://example.invalid/" + p;
			}
			links.SetActive(true);

			links.BroadcastMessage("TouchTap", "btnLike");   // as TouchReceiver sends a tap
			Assert.Empty(Host.OpenedUrls);
			// Only the component matching the current distribution opens its URL.
			links.BroadcastMessage("TouchTap", "btnRate");
			Assert.Equal(new[] { "http://example.invalid/GOO" }, Host.OpenedUrls);
		}
		finally
		{
			GlobalDist.platDist = plat;
		}
	}

	/// <summary>
	/// Builds an inactive tank with one hinge per side and an engine of 300 HP by default, with
	/// upgrades of 350 and 420. It is activated at the end, and the left wheels are returned so the
	/// motor force can be read.
	/// </summary>
	static HingeJoint[] Tank(AircraftLockUnlock.StoreAircraft code)
	{
		GameObject tank = Obj("Tank " + code);
		Rigidbody rb = tank.AddComponent<Rigidbody>();
		rb.useGravity = false;
		TankMechanicControl drive = tank.AddComponent<TankMechanicControl>();
		drive.mainRig = rb; drive.tCG = Obj("CG", tank).transform;
		drive.wheels_L = new[] { Add<HingeJoint>("L", tank) };
		drive.wheels_R = new[] { Add<HingeJoint>("R", tank) };
		UpgradableEngineGeneric engine = tank.AddComponent<UpgradableEngineGeneric>();
		engine.upgradeCode = code; engine.goEngine = tank;
		engine.defaultEngineHP = 300; engine.upgradeEngineHPs = new[] { 350f, 420f };
		tank.SetActive(true);
		return drive.wheels_L;
	}

	[Fact]
	public void BoughtEngineUpgradeSetsTheTanksMotorForce()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		// Saving 1 under the Sherman engine key selects the second upgrade, so that tank is
		// expected to run at 420 HP while the Stuart keeps 300.
		VelnodexCloud.SetInt("US_M4A1_SHERMAN_Engine", 1);
		Prefabs.Hud().textSPEEDUnit = Add<Text>("SpeedUnit", null);
		Object.FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.VEHICLE);
		HingeJoint[] upgraded = Tank(AircraftLockUnlock.StoreAircraft.US_M4A1_SHERMAN);
		HingeJoint[] stock = Tank(AircraftLockUnlock.StoreAircraft.US_TANK_M3_STUART);
		Host.Step();

		// The motor force is HP times 50: 420 × 50 = 21000 and 300 × 50 = 15000.
		Assert.Equal(420f * 50, upgraded[0].motor.force);
		Assert.Equal(300f * 50, stock[0].motor.force);
	}

	[Fact]
	public void LobbySkinTakesTheNewlyBoughtSkinAndTheSwitchCyclesBack()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		float fuel = GlobalDifficulty.fuelLoad;
		string desc = LoadoutPanelManager.skinDesc;
		try
		{
			Material[] skins = new Material[2];
			for (int i = 0; i < 2; i++)
			{
				// The two materials are registered under US_P40/0/Body and US_P40/1/Body. Index 0
				// goes with the factory finish and index 1 with the first bought skin.
				skins[i] = new Material((Shader)null) { name = "Body" };
				Host.RegisterPrefab("US_P40/" + i + "/Body", skins[i]);
			}
			GameObject lobby = Obj("Lobby");
			UpgradeList misc = Add<UpgradeList>("Misc Upgrades", lobby);
			misc.upgradeType = UpgradeList.UpgradeType.Misc;
			misc.item_0_desc = "Factory finish";
			// The one misc upgrade is the bought skin, with its description and a 0.8 fuel load
			// that the lobby applies.
			misc.itemList = new List<SlotCreater.Info> { new SlotCreater.Info { desc = "Desert camo", fuelLoad = 0.8f } };
			GameObject plane = Obj("P40_display", lobby);
			MeshRenderer body = Add<MeshRenderer>("Body", plane);
			body.sharedMaterials = new[] { new Material((Shader)null) { name = "Body" } };
			UpgradableSkin skin = plane.AddComponent<UpgradableSkin>();
			skin.upgradeCode = AircraftLockUnlock.StoreAircraft.US_P40;
			skin.isLobbyMode = true;
			skin.mainRenderGO = body.gameObject;
			skin.defaultSkinMaterials = body.sharedMaterials;
			lobby.SetActive(true);
			// After 0.3 s the material at index 0 is applied and the factory description is shown.
			Host.Run(0.3f);
			Assert.Same(skins[0], body.sharedMaterial);
			Assert.Equal("Factory finish", LoadoutPanelManager.skinDesc);

			VelnodexCloud.SetInt("US_P40_Misc", 0);              // the first skin is bought
			Host.Run(0.6f);
			Assert.Same(skins[1], body.sharedMaterial);
			// Bought list entry 0 becomes skin index 1, because index 0 is held by the factory
			// finish.
			Assert.Equal(1, VelnodexCloud.GetInt("US_P40_Misc_current"));
			Assert.Equal("Desert camo", LoadoutPanelManager.skinDesc);
			Assert.Equal(0.8f, GlobalDifficulty.fuelLoad);

			skin.SwitchSkin();                                   // past the last bought skin: back to 0
			Host.Run(0.6f);
			Assert.Same(skins[0], body.sharedMaterial);
			// Back on the factory skin, the fuel load returns to 1.
			Assert.Equal(1f, GlobalDifficulty.fuelLoad);
		}
		finally
		{
			GlobalDifficulty.fuelLoad = fuel;
			LoadoutPanelManager.skinDesc = desc;
		}
	}

	[Fact]
	public void StartPanelMovesTheMenuCameraToTheFirstSpot()
	{
		Host.Reset();
		GameObject cam = Obj("Menu Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		CameraMover mover = cam.AddComponent<CameraMover>();
		mover.positions = new[] { Obj("Spot0").transform, Obj("Spot1").transform };
		mover.positions[0].position = new Vector3(5, 2, 0);
		mover.positions[1].position = new Vector3(40, 8, 0);
		// Starting at index 1, the camera moves to spot 1 in x and y but keeps its own z of -10.
		mover.currentIndex = 1;
		cam.SetActive(true);
		Host.Step();
		Assert.Equal(new Vector3(40, 8, -10), cam.transform.position);

		GameObject panel = Obj("Game Start Panel");
		panel.AddComponent<GameStartPanelScript>().cameraMover = mover;
		// Waking the start panel sends the mover back to index 0, giving (5, 2, -10).
		panel.SetActive(true);
		Host.Step();
		Assert.Equal(0, mover.GetCurrentPos());
		Assert.Equal(new Vector3(5, 2, -10), cam.transform.position);
	}

	[Fact]
	public void StartPanelQueriesThePlayerCountsOnlyOnSmallDevices()
	{
		Host.Reset();
		int memory = SystemInfo.systemMemorySize;
		GlobalGamePlayInterface.TerrainID[] terrains = GlobalGamePlayInterface.compatibleTerrains;
		GlobalGamePlayInterface.compatibleTerrains = new GlobalGamePlayInterface.TerrainID[0];
		try
		{
			// One pass with 2048 MB and one with 512 MB. Only the small device queries at once,
			// getting 0 and a blank text, while the large one keeps -1 and "Updating...".
			foreach (int mb in new[] { 2048, 512 })
			{
				SystemInfo.systemMemorySize = mb;
				GameObject statsGo = Obj("Stats " + mb);
				NetworkStats stats = statsGo.AddComponent<NetworkStats>();
				stats.isMainQuerier = false;
				stats.terrainID = GlobalGamePlayInterface.TerrainID.Terrain_Midway;
				stats.txtText = Add<Text>("Count", statsGo);
				statsGo.SetActive(true);
				GameObject panel = Obj("Start Panel " + mb);
				panel.AddComponent<StartPanelManager>().initialNetStats = stats;
				panel.SetActive(true);
				Host.Step();
				// no map of the aircraft is served: a query counts 0 players and blanks the text
				Assert.Equal(mb == 512 ? 0 : -1, stats.playerCount);
				Assert.Equal(mb == 512 ? "" : "Updating...", stats.txtText.text);
			}
		}
		finally
		{
			SystemInfo.systemMemorySize = memory;
			GlobalGamePlayInterface.compatibleTerrains = terrains;
		}
	}

	[Fact]
	public void SliderSnapsBackWhenReleasedAndSlideBarMapsValueToKnob()
	{
		Host.Reset();
		GameObject hud = Obj("HUD");
		Slider slider = Add<Slider>("Rudder", hud);
		UISliderAutoReturn snap = slider.gameObject.AddComponent<UISliderAutoReturn>();
		snap.targetSlider = slider; snap.returnValue = 0.5f;
		GameObject knob = Obj("Knob", hud);
		knob.transform.localPosition = new Vector3(1, 0, 0);
		TouchReceiver receiver = knob.AddComponent<TouchReceiver>();
		TouchSlideBar bar = knob.AddComponent<TouchSlideBar>();
		bar.touchSlideBar = receiver;
		hud.SetActive(true);
		Host.Step();

		// While the pointer is down, the slider keeps whatever value is set; on release it returns
		// to its returnValue of 0.5.
		snap.OnPointerDown(new PointerEventData(null));
		slider.value = 0.9f;
		Host.Step();
		Assert.Equal(0.9f, slider.value);
		snap.OnPointerUp(new PointerEventData(null));
		Host.Step();
		Assert.Equal(0.5f, slider.value);

		bar.setValue(0.2f);
		Host.Step();
		Assert.Equal(0.85f, knob.transform.localPosition.x, 4);   // 1 + (0.2 - 0.5) * 0.5
		Assert.Equal(0.2f, bar.val, 4);                            // read back from the knob
	}

	[Fact]
	public void TouchWidgetIsPlacedInUnitsOfTheGuiView()
	{
		Host.Reset();
		GameObject cam = Obj("GUI Camera");
		Camera gui = cam.AddComponent<Camera>();
		// The view is 5 units from centre to top and 5 × 1.5 = 7.5 to each side, so position (1,
		// -0.5) maps to (7.5, -2.5) while z stays 3.
		gui.orthographic = true; gui.orthographicSize = 5; gui.aspect = 1.5f;
		cam.SetActive(true);
		GameObject widget = Obj("Throttle");
		widget.transform.position = new Vector3(0, 0, 3);
		TouchObjectEditor editor = widget.AddComponent<TouchObjectEditor>();
		editor.guiCam = cam; editor.position = new Vector2(1, -0.5f);
		// The widget is placed as soon as it is activated, with no step needed.
		widget.SetActive(true);
		Assert.Equal(new Vector3(7.5f, -2.5f, 3), widget.transform.localPosition);
	}

	[Fact]
	public void ControlPanelShowsThrottlePercentAndResetsRudderAndEject()
	{
		Host.Reset();
		GameObject panel = Obj("Game Control");
		GameControlUI ui = panel.AddComponent<GameControlUI>();
		ui.throttleSlider = Add<Slider>("Throttle", panel);
		ui.throttleText = Add<Text>("ThrottleText", panel);
		ui.ruddleSlider = Add<Slider>("Rudder", panel);
		ui.leftEjectSlider = Add<Slider>("EjectL", panel);
		ui.rightEjectSlider = Add<Slider>("EjectR", panel);
		GameControlHandler handler = panel.AddComponent<GameControlHandler>();
		handler.controlUI = panel;
		ThrottleUI_Handler throttle = panel.AddComponent<ThrottleUI_Handler>();
		throttle.throttleSlider = ui.throttleSlider;
		throttle.throttlePercentageText = Add<Text>("ThrottlePct", panel);
		RudderUI_Handler rudder = panel.AddComponent<RudderUI_Handler>();
		rudder.ruddleSlider = ui.ruddleSlider;
		EjectUI_Handler eject = panel.AddComponent<EjectUI_Handler>();
		eject.leftEjectSlider = ui.leftEjectSlider; eject.rightEjectSlider = ui.rightEjectSlider;
		panel.SetActive(true);

		// 0.426 is shown rounded as 43%, both in the panel's text and in the throttle handler's
		// own text.
		ui.throttleSlider.value = 0.426f;
		Host.Step();
		Assert.Equal("43%", ui.throttleText.text);
		Assert.Equal("43%", throttle.throttlePercentageText.text);

		// GameControlHandler, and separately the rudder and eject handlers, are each expected to
		// return the rudder to its centre of 0.5 and the eject sliders to 0.
		ui.ruddleSlider.value = 0.9f; ui.leftEjectSlider.value = ui.rightEjectSlider.value = 1;
		handler.RuddleDefault(); handler.EjectDefault();
		Assert.Equal(0.5f, ui.ruddleSlider.value);
		Assert.Equal(0f, ui.leftEjectSlider.value + ui.rightEjectSlider.value);
		ui.ruddleSlider.value = 0.1f; ui.leftEjectSlider.value = 1;
		rudder.RuddleDefault(); eject.EjectDefault();
		Assert.Equal(0.5f, ui.ruddleSlider.value);
		Assert.Equal(0f, ui.leftEjectSlider.value);
	}

	[Fact]
	public void ShopRatingsShowTheAircraftAndTheUpgradeListsChoices()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		int loadout = Global.loadoutConfigID;
		string loadoutDesc = LoadoutPanelManager.loadoutDesc;
		// Loadout 1 is expected to pick entry 0 of the weapon list, "Rockets", instead of its item
		// 0 text.
		Global.loadoutConfigID = 1;
		try
		{
			GameObject shop = Obj("Shop");
			SASManager sas = shop.AddComponent<SASManager>();
			sas.SpeedSlider = Add<Slider>("Speed", shop);
			sas.ArmamentSlider = Add<Slider>("Arm", shop);
			sas.SurvivabilitySlider = Add<Slider>("Survival", shop);
			sas.AircraftText = Add<Text>("Name", shop);
			sas.engineText = Add<Text>("Engine", shop);
			sas.weaponText = Add<Text>("Weapon", shop);
			sas.miscText = Add<Text>("Misc", shop);
			sas.miscText.text = "-";
			GameObject plane = Obj("P40_display");
			AircraftInfo info = plane.AddComponent<AircraftInfo>();
			info.aircraftName = "P-40"; info.maxSpeed_kmh = 580;
			info.avgGunCal_mm = 12.7f; info.gunCount = 6; info.maxHealth = 5000;   // rated at Awake
			UpgradeList engine = Add<UpgradeList>("Engine", plane);
			engine.itemList = new List<SlotCreater.Info>();
			engine.item_0_desc = "Allison V-1710";
			UpgradeList weapon = Add<UpgradeList>("Weapon", plane);
			weapon.upgradeType = UpgradeList.UpgradeType.Weapon;
			weapon.item_0_desc = "6 x .50 cal";
			weapon.itemList = new List<SlotCreater.Info> { new SlotCreater.Info { desc = "Rockets" } };
			shop.SetActive(true);
			plane.SetActive(true);

			sas.SASChange(info);
			// The two steps let the shop pick up the child upgrade lists. Expected ratings are
			// 0.58 for 580 km/h and 0.381 for the guns, compared to four decimals.
			Host.Step(); Host.Step();
			Assert.Equal(0.58f, sas.SpeedSlider.value, 4);
			Assert.Equal(0.381f, sas.ArmamentSlider.value, 4);
			Assert.Equal(1f, sas.SurvivabilitySlider.value);         // 1.25 held at the slider's end
			Assert.Equal("P-40", sas.AircraftText.text);
			// The engine list is empty, so its item 0 text is shown.
			Assert.Equal("Allison V-1710", sas.engineText.text);
			Assert.Equal("Rockets", sas.weaponText.text);
			Assert.Equal("Rockets", LoadoutPanelManager.loadoutDesc);
			// No misc list exists, so the misc text keeps its "-".
			Assert.Equal("-", sas.miscText.text);
		}
		finally
		{
			Global.loadoutConfigID = loadout;
			LoadoutPanelManager.loadoutDesc = loadoutDesc;
		}
	}

	[Fact]
	public void CloudsFollowTheSettingAndTheSkyColour()
	{
		Host.Reset();
		int render = GlobalGraphics.isRenderCloud;
		// Clouds start switched off: the cloud child is hidden on the first step, while the
		// material already takes the sky colour.
		GlobalGraphics.isRenderCloud = 0;
		try
		{
			GameObject sky = Obj("Clouds");
			GameObject cloud = Obj("Cloud1", sky);
			GenericDayNightColorController colour = Add<GenericDayNightColorController>("DayNight", sky);
			colour.color = colour.targetColor = new Color(0.9f, 0.5f, 0.3f, 1);
			GraphicsCloudManager clouds = sky.AddComponent<GraphicsCloudManager>();
			clouds.colorController = colour;
			clouds.cloudMaterial = new Material((Shader)null);
			sky.SetActive(true);
			Host.Step();
			Assert.False(cloud.activeSelf);
			Assert.Equal(colour.color, clouds.cloudMaterial.color);

			GlobalGraphics.isRenderCloud = 1;
			Host.Run(1f);
			Assert.False(cloud.activeSelf);   // polled every 2 s
			// A total of 2.1 s has passed, past the poll, so the clouds now show.
			Host.Run(1.1f);
			Assert.True(cloud.activeSelf);
		}
		finally
		{
			GlobalGraphics.isRenderCloud = render;
		}
	}

	[Fact]
	public void QuitAndTestHandlersPutTheirQuestionToTheBoxBelowThem()
	{
		Host.Reset();
		List<string> log = new List<string>();
		// Log lines are collected so the test box's response to Yes can be checked by the text it
		// logs.
		Application.RegisterLogCallback((text, stack, type) => log.Add(text));
		GameObject menu = Obj("Menu");
		MessageBoxHandler quit = menu.AddComponent<MessageBoxHandler>();
		// testMessageBox shows its message after an appearTime of 2 s: nothing at 1.9 s, the
		// message by 2.1 s.
		menu.AddComponent<testMessageBox>().appearTime = 2;
		GameObject boxGo = Obj("MessageBox", menu);
		// The box is a child of the menu, where both handlers are expected to find it.
		MessageBoxCaller box = boxGo.AddComponent<MessageBoxCaller>();
		box.panel = Obj("Panel", boxGo);
		box.txtMessage = box.panel.AddComponent<Text>();
		box.btnYes = Add<Button>("Yes", box.panel);
		box.btnNo = Add<Button>("No", box.panel);
		menu.SetActive(true);

		quit.QuitButtonClicked();
		Assert.True(box.panel.activeSelf);
		Assert.Equal(MessageBoxHandler.quitMessage, box.txtMessage.text);
		// No closes the quit question without quitting and hides the panel.
		box.btnNo.onClick.Invoke();
		Assert.False(box.panel.activeSelf);

		Host.Run(1.9f);
		Assert.False(box.panel.activeSelf);
		Host.Run(0.2f);
		Assert.Equal("hello world", box.txtMessage.text);
		box.btnYes.onClick.Invoke();
		Assert.Contains("Yes", log);
	}
}
