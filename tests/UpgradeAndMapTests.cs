/*
 * Builds small scenes by hand to check the upgrade shop, the loadout panel and the map camera,
 * then enables them and steps the host to read back what the components did. Child, Panel and Item
 * make a component under a parent, an upgrade panel with its slot prefab and content transform,
 * and an upgrade entry. UpgradeScreen wires the whole upgrade screen and is shared by the first
 * two tests. Each test calls Host.Reset first, and PlayerPrefs.DeleteAll where saved values
 * matter, so state from earlier tests does not carry over. Objects whose fields must be set before
 * they wake are built inactive and activated only after wiring.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeAndMapTests
{
	/// <summary>
	/// Makes a new GameObject under parent and adds T to it. The new object is active, so T wakes
	/// at once unless the parent is inactive.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The panel is named after its type, for example "Engine Panel". Its "Content" child holds the
	/// created slots, and the tests count slots through slotParent.childCount.
	/// </summary>
	static SlotCreater Panel(GameObject mainPanels, UpgradeList.UpgradeType type, GameObject slotPrefab)
	{
		SlotCreater panel = Child<SlotCreater>(mainPanels, type + " Panel");
		panel.upgradeType = type;
		panel.slotPrefab = slotPrefab;
		panel.slotParent = Child<RectTransform>(panel.gameObject, "Content").transform;
		return panel;
	}

	static SlotCreater.Info Item(string desc, string price)
	{
		SlotCreater.Info info = new SlotCreater.Info();
		info.desc = desc;
		info.price = price;
		return info;
	}

	// the upgrade screen under the message box: two upgrade panels and the selected P-40 with two engine upgrades
	static SlotCreater UpgradeScreen(out SlotCreater weapons, out GameObject upgradeGo)
	{
		// Clears the host and saved preferences so gold and purchase counts from other tests do
		// not leak into the screen.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();

		// The slot prefab is registered under "UI/UpgradeSlot". Its SampleItem fields point at the
		// button, texts and image that the tests read back from each created slot.
		GameObject slot = Host.NewPrefab("UI/UpgradeSlot");
		SampleItem sample = slot.AddComponent<SampleItem>();
		sample.itembutton = slot.AddComponent<Button>();
		sample.itemName = Child<Text>(slot, "Name");
		sample.itemPrice = Child<Text>(slot, "Price");
		sample.itemImage = Child<Image>(slot, "Image");

		GameObject mainPanels = new GameObject("Main Panels");
		// Both panels share one slot prefab. MenuPanelRef lists them in Engine, Weapon order.
		SlotCreater engines = Panel(mainPanels, UpgradeList.UpgradeType.Engine, slot);
		weapons = Panel(mainPanels, UpgradeList.UpgradeType.Weapon, slot);
		mainPanels.AddComponent<MenuPanelRef>().refPanels = new[] { engines.gameObject, weapons.gameObject };

		// the selected aircraft on the display stand, with its engine upgrades
		GameObject display = new GameObject("Aircraft Display");
		// The aircraft stays inactive while its AircraftInfo is wired, so it wakes with its code
		// and upgrade lists already set.
		GameObject plane = new GameObject("P40_display");
		plane.SetActive(false);
		plane.transform.SetParent(display.transform);
		AircraftInfo info = plane.AddComponent<AircraftInfo>();
		info.myAircraftCode = AircraftLockUnlock.StoreAircraft.US_P40;
		info.nextUnlockAircraft = AircraftLockUnlock.StoreAircraft.US_P39;
		UpgradeList engineList = Child<UpgradeList>(plane, "Engine Upgrades");
		engineList.upgradeType = UpgradeList.UpgradeType.Engine;
		// The order matters: the purchase test expects index 1 to be "Water injection" and expects
		// it to be unbuyable until index 0 is bought.
		engineList.itemList = new System.Collections.Generic.List<SlotCreater.Info> { Item("Supercharger", "200 G"), Item("Water injection", "400 G") };
		info.upgradeLists = new[] { engineList };
		plane.SetActive(true);

		// Built inactive and placed under a fresh message box, so
		// GetComponentInParent<MessageBoxCaller> in the purchase test finds that box.
		upgradeGo = new GameObject("Upgrade Panel");
		upgradeGo.SetActive(false);
		upgradeGo.transform.SetParent(MessageBoxTests.NewBox().transform);
		UpgradeManager upgrades = upgradeGo.AddComponent<UpgradeManager>();
		upgrades.goAircraftDisplay = display;
		upgrades.tutorial = new GameObject("Tutorial");
		upgrades.QuestionPanel = new GameObject("Question");
		upgrades.QPYesButton = Child<Button>(upgrades.QuestionPanel, "Yes");
		// Starts hidden. The tests treat its active state as "a purchase is being offered".
		upgrades.QuestionPanel.SetActive(false);
		// Activation starts UpgradeManager with every field set. The first test counts slots
		// without a Step, so the list is filled during activation.
		upgradeGo.SetActive(true);
		return engines;
	}

	[Fact]
	public void UpgradeScreenListsTheChosenTypesSlotsOfTheSelectedAircraft()
	{
		SlotCreater weapons;
		GameObject upgradeGo;
		SlotCreater engines = UpgradeScreen(out weapons, out upgradeGo);

		// Only the engine panel gets slots, because the selected aircraft carries only an engine
		// upgrade list.
		Assert.Equal(2, engines.slotParent.childCount);
		Assert.Equal(0, weapons.slotParent.childCount);
		SampleItem second = engines.slotParent.GetChild(1).GetComponent<SampleItem>();
		Assert.Equal("Water injection", second.itemName.text);
		Assert.Equal("400 G", second.itemPrice.text);
		// Slot names join aircraft code, upgrade type and zero-based index, so the second engine
		// slot is "US_P40_Engine_1".
		Assert.Equal("US_P40_Engine_1", second.gameObject.name);

		// opening the screen again rebuilds the list instead of adding to it
		upgradeGo.SetActive(false);
		// Reopening the screen must clear the old slots and items before refilling. Both counts
		// stay at 2, not 4.
		upgradeGo.SetActive(true);
		Host.Step();
		Assert.Equal(2, engines.slotParent.childCount);
		Assert.Equal(2, engines.itemList.Count);
	}

	[Fact]
	public void TappingTheNextUpgradeAndYesBuysItWithGold()
	{
		SlotCreater weapons;
		GameObject upgradeGo;
		SlotCreater engines = UpgradeScreen(out weapons, out upgradeGo);
		UpgradeManager upgrades = upgradeGo.GetComponent<UpgradeManager>();
		MessageBoxCaller box = upgradeGo.GetComponentInParent<MessageBoxCaller>();
		// 500 gold covers the 200 G first upgrade but, after paying for it, leaves too little for
		// the 400 G second.
		GlobalPilotProfile.SetGoldAmount(500);
		Button first = engines.slotParent.GetChild(0).GetComponent<SampleItem>().itembutton;
		Button second = engines.slotParent.GetChild(1).GetComponent<SampleItem>().itembutton;

		// the second upgrade is not for sale before the first
		second.onClick.Invoke();
		// No question is shown, so nothing can be confirmed for an upgrade that is not yet next in
		// line.
		Assert.False(upgrades.QuestionPanel.activeSelf);

		first.onClick.Invoke();
		Assert.True(upgrades.QuestionPanel.activeSelf);
		// Confirming charges 200 G: 500 - 200 = 300.
		upgrades.QPYesButton.onClick.Invoke();
		Assert.False(upgrades.QuestionPanel.activeSelf);
		Assert.Equal(300, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(0, VelnodexCloud.GetInt("US_P40_Engine"));
		// After a step, the engine list counts one purchase and takes the bought item's
		// description as its default.
		Host.Step();
		UpgradeList engineList = Object.FindObjectOfType<UpgradeList>();
		Assert.Equal("Supercharger", engineList.defaultItemDesc);
		Assert.Equal(1, engineList.upgradePurchasedCount());

		// 400 G against 300: nothing is bought and the message box says why
		second.onClick.Invoke();
		// The second upgrade is now next in line and is offered, but Yes with 300 against 400
		// leaves gold unchanged and opens the message box instead.
		upgrades.QPYesButton.onClick.Invoke();
		Assert.Equal(300, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(0, VelnodexCloud.GetInt("US_P40_Engine"));
		Assert.True(box.panel.activeSelf);
		Assert.Equal(BuyButtonManager.notEnoughMoneyMsg, box.txtMessage.text);
	}

	[Fact]
	public void LoadoutLabelsShowTheSlidersValues()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		// Loads "MainUI" before the panel exists. vehicleCode is static, and the preference keys
		// below are built from it plus "_fuelload" and "_gunHar".
		Application.LoadLevel("MainUI");
		LoadoutPanelManager.vehicleCode = "US_P40";
		PlayerPrefs.SetFloat("US_P40_fuelload", 0.75f);
		PlayerPrefs.SetFloat("US_P40_gunHar", 25f);

		// Built inactive so LoadoutPanelManager wakes only after its texts, sliders and labels are
		// assigned.
		GameObject go = new GameObject("Loadout Panel");
		go.SetActive(false);
		LoadoutPanelManager loadout = go.AddComponent<LoadoutPanelManager>();
		loadout.btnChange = Child<Button>(go, "Change");
		loadout.txtVehicleName = Child<Text>(go, "Vehicle");
		loadout.txtArmamentName = Child<Text>(go, "Armament");
		loadout.txtSkinName = Child<Text>(go, "Skin");
		loadout.txtGunConv = Child<Text>(go, "GunConv");
		loadout.fuelLoadGroup = new GameObject("Fuel Group");
		loadout.sldFuelLoad = Child<Slider>(loadout.fuelLoadGroup, "Fuel");
		loadout.sldGunConv = Child<Slider>(go, "Convergence");
		// With a maximum of 100, moving the slider to its end goes past the parallel distance
		// checked at the end.
		loadout.sldGunConv.maxValue = 100f;
		loadout.showValue_FuelLoad = Child<ShowSliderValue>(go, "Fuel Value");
		loadout.showValue_FuelLoad.label = Child<Text>(go, "Fuel Label");
		loadout.showValue_GunConv = Child<ShowSliderValue>(go, "GunConv Value");
		loadout.showValue_GunConv.label = loadout.txtGunConv;
		// the sliders' On Value Changed lists, as the scene wires them
		loadout.sldFuelLoad.onValueChanged.AddListener(loadout.showValue_FuelLoad.UpdateLabel);
		// UpdateLabelRaw writes the plain value for convergence, while UpdateLabel on the fuel
		// slider writes a percentage.
		loadout.sldGunConv.onValueChanged.AddListener(loadout.showValue_GunConv.UpdateLabelRaw);
		go.SetActive(true);

		// The saved 0.75 fuel load shows as "75%". The saved 25 gives a convergence label of "25"
		// and a distance of 250 m.
		Assert.Equal("75%", loadout.showValue_FuelLoad.label.text);
		Assert.Equal("25", loadout.txtGunConv.text);
		Assert.Equal(250f, SimGunConvergence.convergenceDistance_m);

		// Setting the value fires the listener immediately, so the label reads "50%" with no Step.
		loadout.sldFuelLoad.value = 0.5f;
		Assert.Equal("50%", loadout.showValue_FuelLoad.label.text);

		// past the parallel distance the convergence label reads Parallel
		Host.Step();
		loadout.sldGunConv.value = loadout.sldGunConv.maxValue;
		Host.Step();
		// The Parallel label begins with a space.
		Assert.Equal(" Parallel", loadout.txtGunConv.text);
	}

	[Fact]
	public void MapCameraMovesToThePlayerAndZoomsForItsType()
	{
		Host.Reset();
		// The "tank" type decides the zoom: the test expects an orthographic size of 1000 after
		// EnableMap.
		Global.PlayerAircraftType = "tank";
		GameObject player = new GameObject("Tank");
		// The Player tag is how the map locates the object it centres on.
		player.tag = "Player";
		player.transform.position = new Vector3(1200f, 30f, -800f);

		GameObject camGo = new GameObject("Map Camera");
		// The camera's height of 5000 is kept; only x and z follow the player or a chosen spot.
		camGo.transform.position = new Vector3(0f, 5000f, 0f);
		Camera cam = camGo.AddComponent<Camera>();
		cam.orthographic = true;
		TranslateCamera translate = camGo.AddComponent<TranslateCamera>();
		PinchZoom pinch = camGo.AddComponent<PinchZoom>();
		pinch.zoomCamera = cam;

		GameObject uiGo = new GameObject("Map UI");
		// The UI and map objects are built inactive so each wakes with its references set.
		uiGo.SetActive(false);
		MapUIController ui = uiGo.AddComponent<MapUIController>();
		ui.translateCamera = translate;
		ui.mapCamera = cam;
		ui.playerIcon = new GameObject("Player Icon");
		ui.mainTargetIcon = new GameObject("Target Icon");
		ui.tMapTextGroup = new GameObject("Map Texts").transform;
		uiGo.SetActive(true);

		GameObject mapGo = new GameObject("Map");
		mapGo.SetActive(false);
		MapCameraController map = mapGo.AddComponent<MapCameraController>();
		map.pinchZoom = pinch;
		map.translateCamera = translate;
		map.mapUIController = ui;
		map.myCamera = cam;
		map.sunLight = new GameObject("Sun").AddComponent<Light>();
		map.moonLight = new GameObject("Moon").AddComponent<Light>();
		map.myLight = new GameObject("Map Light").AddComponent<Light>();
		mapGo.SetActive(true);

		Host.Step();
		// One step after activation the map camera is switched off and its object hidden until
		// EnableMap.
		Assert.False(cam.enabled);
		Assert.False(camGo.activeSelf);

		map.EnableMap();
		// Runs five seconds so the move and the zoom have settled before the checks.
		Host.Run(5f);
		Assert.True(cam.enabled);
		Assert.False(map.sunLight.enabled);
		Assert.Equal(1000f, cam.orthographicSize);
		Assert.Equal(new Vector3(1200f, 5000f, -800f), camGo.transform.position);
		// a drag moves the camera by a share of the zoomed width
		Assert.Equal(2000f, translate.translateSpeed);

		// a spot chosen on the map, and a size past the widest zoom
		map.JumpToLocation(-300f, 4000f);
		// 90000 is beyond the widest zoom and is held to 50000, as the last assertion shows.
		map.setCameraOrthoZoomSize(90000f);
		Host.Run(5f);
		Assert.Equal(new Vector3(-300f, 5000f, 4000f), camGo.transform.position);
		Assert.Equal(50000f, cam.orthographicSize);
	}
}
