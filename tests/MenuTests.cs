/*
 * Tests for the menu flow (intro, hangar, purchases, nation choice, loadout, battle start), each
 * driven through a simulated host whose Step and Run advance frames and time. Every test first
 * calls NewCloud for empty preferences and cloud tables, then builds just the objects it needs
 * with the helpers at the top. Objects are mostly created inactive, wired up, then activated, so
 * Unity's Awake and OnEnable see the assigned fields. State passes between menu pieces through
 * static fields and VelnodexCloud keys, which the tests read back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Builds a bare named GameObject, optionally parented, for the test scenes below.
	/// </summary>
	static GameObject Go(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// Unity's implicit bool on Object makes a null or destroyed parent skip the SetParent
		// call, leaving the object at the root.
		if (parent)
			go.transform.SetParent(parent);
		return go;
	}

	/// <summary>
	/// Creates a child object under parent and returns the component added to it, so one call gives
	/// a labelled Text, Slider and so on.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Go(name, parent.transform).AddComponent<T>();
	}

	// The menu scene's message box, named as AircraftInfo looks it up; callers sit under it.
	static MessageBoxCaller NewBox()
	{
		return MessageBoxTests.NewBox("UI_controller");
	}

	/// <summary>
	/// Called first by every test so no preference, cloud table entry or host state leaks from one
	/// test into the next.
	/// </summary>
	static void NewCloud()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Go("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
	}

	/// <summary>
	/// Builds one upgrade slot entry; fuelLoad defaults to 1 unless the caller gives a lighter
	/// load.
	/// </summary>
	static SlotCreater.Info Item(string desc, float fuelLoad = 1f)
	{
		SlotCreater.Info info = new SlotCreater.Info();
		info.desc = desc;
		info.fuelLoad = fuelLoad;
		return info;
	}

	// A display model: AircraftInfo with its upgrade lists as children, built as the prefab holds it.
	static AircraftInfo NewAircraft(AircraftLockUnlock.StoreAircraft code, AircraftLockUnlock.StoreAircraft next, params UpgradeList.UpgradeType[] lists)
	{
		GameObject go = Go(code + "_display");
		// Kept inactive so callers can set price, compatible terrains or child components before
		// AircraftInfo's Awake runs when they activate it.
		go.SetActive(false);
		AircraftInfo info = go.AddComponent<AircraftInfo>();
		info.myAircraftCode = code;
		info.nextUnlockAircraft = next;
		List<UpgradeList> made = new List<UpgradeList>();
		foreach (UpgradeList.UpgradeType type in lists)
		{
			UpgradeList list = Child<UpgradeList>(go, type + " list");
			list.upgradeType = type;
			list.item_0_desc = "Standard";
			// Each list holds two bought-able items, index 0 and 1, the first carrying a 0.6 fuel
			// load, which the loadout test reads back after selecting it.
			list.itemList = new List<SlotCreater.Info> { Item(type + " 1", 0.6f), Item(type + " 2") };
			made.Add(list);
		}
		info.upgradeLists = made.ToArray();
		return info;
	}

	// --- intro

	[Fact]
	public void IntroAsksAgreementOnceThenLoadsMainUIAndFreshStartResetsCloudTables()
	{
		NewCloud();
		IntroSceneController intro = null;
		// The factory runs on every load of "intro" and reassigns the captured intro variable, so
		// later asserts always look at the newest controller.
		Host.RegisterScene("intro", () => {
			GameObject go = Go("Intro");
			go.SetActive(false);
			intro = go.AddComponent<IntroSceneController>();
			intro.AgreementPanel = Go("Agreement");
			intro.AgreementPanel.SetActive(false);
			intro.LoadingPanel = Go("Loading");
			intro.LoadingPanel.SetActive(false);
			intro.AdvertisementPanel = Go("Ad");
			go.SetActive(true);
		});
		Go("Splash").AddComponent<LoadIntroScene>();
		// At 2.9 seconds the splash has not switched scenes; the extra 0.2 seconds shows the
		// switch lands between 2.9 and 3.1 seconds.
		Host.Run(2.9f);
		Assert.NotEqual("intro", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("intro", Application.loadedLevelName);
		Host.Step();
		Assert.True(intro.AgreementPanel.activeSelf);
		// A stale entry planted before agreeing lets the Assert.Empty below show that a fresh
		// start clears the int table.
		VelnodexCloudDataSaveRestoreManager.dataTable_Int["stale"] = 1;

		intro.AgreeButton_clicked();
		Host.Step();
		Assert.Equal("MainUI", Application.loadedLevelName);
		Assert.True(VelnodexCloudDataSaveRestoreManager.didFreshStarted);
		Assert.Empty(VelnodexCloudDataSaveRestoreManager.dataTable_Int);

		// agreed and tutorial done: straight through, the tables kept
		VelnodexCloud.SetInt("WelcomeTutorialFinished", 1);
		// The second run has agreement and the tutorial flag saved, so the panel stays hidden,
		// MainUI loads at once and no fresh start occurs.
		Application.LoadLevel("intro");
		Host.Step();
		Assert.False(intro.AgreementPanel.activeSelf);
		Assert.Equal("MainUI", Application.loadedLevelName);
		Assert.False(VelnodexCloudDataSaveRestoreManager.didFreshStarted);
	}

	[Fact]
	public void DisagreeQuits()
	{
		NewCloud();
		// Only AgreementPanel is assigned here, which is enough for the disagree path to request a
		// quit.
		GameObject go = Go("Intro");
		go.SetActive(false);
		IntroSceneController intro = go.AddComponent<IntroSceneController>();
		intro.AgreementPanel = Go("Agreement");
		go.SetActive(true);
		intro.DisAgreeButton_clicked();
		Assert.True(Host.QuitRequested);
	}

	// --- hangar

	[Fact]
	public void FinishingAllUpgradesUnlocksTheNextAircraftsButton()
	{
		NewCloud();
		Application.LoadLevel("MainUI");
		// The scene is loaded before the box is made, since the box is looked up under the menu
		// scene's name.
		MessageBoxCaller box = NewBox();

		// the P40's button in the hangar list
		GameObject button = Go("P40 Button");
		// The button stays inactive until all three components are attached and the aircraft code
		// set.
		button.SetActive(false);
		button.AddComponent<Button>();
		ButtonGrayOut gray = button.AddComponent<ButtonGrayOut>();
		gray.AircraftText = Child<Text>(button, "Name");
		button.AddComponent<AircraftLockUnlock>().aircraftSelect = AircraftLockUnlock.StoreAircraft.US_P40;
		button.SetActive(true);

		AircraftInfo p39 = NewAircraft(AircraftLockUnlock.StoreAircraft.US_P39, AircraftLockUnlock.StoreAircraft.US_P40, UpgradeList.UpgradeType.Engine);
		p39.gameObject.SetActive(true);
		VelnodexCloud.SetInt("US_P39_purchased", 1);
		VelnodexCloud.SetInt("US_P39_Engine", 0);   // one of two engine upgrades bought
		Host.Step();
		Assert.False(button.GetComponent<Button>().interactable);
		// A locked aircraft's name is drawn at alpha 0.15 while its button is not interactable.
		Assert.Equal(0.15f, gray.AircraftText.color.a, 3);

		VelnodexCloud.SetInt("US_P39_Engine", 1);   // the last one bought
		Host.Step();
		// The asserts come after two frames, by which the unlock flag and the P40 button are both
		// expected to have updated.
		Host.Step();
		Assert.Equal(1, VelnodexCloud.GetInt("US_P40"));
		Assert.True(button.GetComponent<Button>().interactable);
		Assert.Equal(1f, gray.AircraftText.color.a);
		// The Congrats message appears only after about two seconds, so Run(2.1) is needed before
		// checking the box.
		Host.Run(2.1f);
		Assert.True(box.panel.activeSelf);
		Assert.StartsWith("Congrats!", box.txtMessage.text);
	}

	/// <summary>
	/// Builds the buy panel under the message box with every button and price label it touches,
	/// inactive until all are wired.
	/// </summary>
	static BuyButtonManager NewBuyButtons(MessageBoxCaller box, MenuManager medalMenu)
	{
		GameObject go = Go("Buy Buttons", box.transform);
		go.SetActive(false);
		BuyButtonManager buy = go.AddComponent<BuyButtonManager>();
		buy.hangarPanel = Go("Hangar");
		buy.MedalPanelMenu = medalMenu;
		buy.BuyRentMenuManager = Go("BuyRent").AddComponent<MenuManager>();
		buy.BuyRentMenuManager.menuPanel = Go("BuyRent Panel");
		buy.startButton = Go("Start");
		buy.buyButton = Go("Buy");
		buy.buy_InXP_Button = Go("Buy XP");
		buy.rentButton = Go("Rent");
		buy.trainingButton = Go("Training");
		buy.PurchasePanel = Go("Purchase");
		buy.btnChangeLoadout = Go("Change Loadout");
		buy.buyButtonPrice = Child<Text>(buy.buyButton, "Price");
		buy.buy_InXP_ButtonPrice = Child<Text>(buy.buy_InXP_Button, "Price");
		buy.rentButtonPrice = Child<Text>(buy.rentButton, "Price");
		go.SetActive(true);
		return buy;
	}

	[Fact]
	public void BuyingWithGoldTakesThePriceOrOffersMoreGold()
	{
		NewCloud();
		MessageBoxCaller box = NewBox();
		MenuManager medalMenu = Go("Medal Button").AddComponent<MenuManager>();
		medalMenu.menuPanel = Go("Medal Panel");
		medalMenu.menuPanel.SetActive(false);
		BuyButtonManager buy = NewBuyButtons(box, medalMenu);
		AircraftInfo p40 = NewAircraft(AircraftLockUnlock.StoreAircraft.US_P40, AircraftLockUnlock.StoreAircraft.US_P40);
		// A P40 whose next aircraft is itself, with no upgrade lists, serves only as a priced item
		// for the buy buttons.
		p40.price_in_gold = 1000;
		p40.gameObject.SetActive(true);

		// too little gold: YES opens the medal panel, nothing is bought
		GlobalPilotProfile.SetGoldAmount(999);
		Host.Step();
		Assert.Equal("1000 G", buy.buyButtonPrice.text);
		Assert.False(buy.startButton.activeSelf);
		buy.BuyButtonClicked();
		Assert.Equal(BuyButtonManager.notEnoughMoneyMsg, box.txtMessage.text);
		// With 999 gold against a 1000 price, YES only opens the medal panel: gold stays 999 and
		// the aircraft stays unbought.
		box.btnYes.onClick.Invoke();
		Assert.True(medalMenu.menuPanel.activeSelf);
		Assert.Equal(999, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.False(AircraftLockUnlock.Is_Item_Purchased("US_P40"));

		// exactly enough
		GlobalPilotProfile.SetGoldAmount(1000);
		// With exactly 1000 gold the buy is allowed, YES takes the full price to leave 0, and the
		// next frame swaps Buy for Start.
		buy.BuyButtonClicked();
		Assert.Contains("Cost 1000 GOLD", box.txtMessage.text);
		box.btnYes.onClick.Invoke();
		Assert.Equal(0, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.True(AircraftLockUnlock.Is_Item_Purchased("US_P40"));
		Assert.Equal(BuyButtonManager.itemPurchasedMsg, box.txtMessage.text);
		Host.Step();
		Assert.True(buy.startButton.activeSelf);
		Assert.False(buy.buyButton.activeSelf);
	}

	[Fact]
	public void XPConvertsToGoldWithinTheLimit()
	{
		NewCloud();
		MessageBoxCaller box = NewBox();
		// The converter sits under the box because it prompts through the box's input field and OK
		// button.
		ConvertXPToG converter = Child<ConvertXPToG>(box.gameObject, "Convert");
		GlobalPilotProfile.SetSilverAmount(1000);
		GlobalPilotProfile.SetGoldAmount(10);
		GlobalPilotProfile.SetConvLimit(100);

		// 600 XP would make 120 G, past the limit of 100
		converter.ConvertXPtoG();
		box.inputField.text = "600";
		box.btnOK.onClick.Invoke();
		Assert.StartsWith("Sorry!", box.txtMessage.text);
		Assert.Equal(1000, VelnodexCloud.GetInt("player_silverMedal_amount"));

		converter.ConvertXPtoG();
		box.inputField.text = "403";
		box.btnOK.onClick.Invoke();
		// 403 XP gives 80 G: gold goes 10 to 90, XP 1000 to 597 and the conversion limit 100 to
		// 20, so the limit falls by the gold granted.
		Assert.StartsWith("You've got 80 G", box.txtMessage.text);
		Assert.Equal(90, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.Equal(597, VelnodexCloud.GetInt("player_silverMedal_amount"));
		Assert.Equal(20, VelnodexCloud.GetInt("player_gold_conversion_limit"));
	}

	[Fact]
	public void ChoosingANationShowsItsFirstAircraftAndKeepsTheChoice()
	{
		NewCloud();
		// Display prefabs are registered at the resource paths the shop loads per nation; only the
		// Hurricane carries a full AircraftInfo with code and type.
		GameObject hurricane = Host.NewPrefab("DisplayModels/Aircrafts/Displays/BRITISH/fighter2_1_Hurricane_Mk1_display_prefab");
		AircraftInfo info = hurricane.AddComponent<AircraftInfo>();
		info.myAircraftCode = AircraftLockUnlock.StoreAircraft.UK_HURRICANE_MK1;
		info.playerPrefabName = "Hurricane_Mk1";
		info.type = AircraftInfo.AircraftType.land_fighter;
		GameObject p35 = Host.NewPrefab("DisplayModels/Aircrafts/Displays/US/fighter1_1_P35_display_prefab");
		p35.AddComponent<AircraftInfo>().playerPrefabName = "P35";

		GameObject mainUI = Go("MainUI");
		// MainUI and the shop start inactive so PlayerPrefCheck and ShopManager wake only after
		// the flag button and shop fields are assigned.
		mainUI.SetActive(false);
		GameObject shopGo = Go("Shop", mainUI.transform);
		shopGo.SetActive(false);
		ShopManager shop = shopGo.AddComponent<ShopManager>();
		shop.airCraftPosition = Go("Stand");
		GameObject loadoutGo = Go("Loadout");
		loadoutGo.SetActive(false);
		shop.loadoutPanelManager = loadoutGo.AddComponent<LoadoutPanelManager>();
		shop.loadoutPanelManager.sldFuelLoad = Child<Slider>(loadoutGo, "Fuel");
		GameObject flagButton = Go("Flag Button", mainUI.transform);
		FlagManager flags = flagButton.AddComponent<FlagManager>();
		PlayerPrefCheck check = mainUI.AddComponent<PlayerPrefCheck>();
		check.ShopMenu = shopGo;
		check.FlagButton = flagButton;
		flags.MainUI = mainUI;
		flags.FlagPanel = Go("Flag Panel");
		flags.UnclickablePanel = Go("Unclickable");
		flags.PlayerFlagText = Child<Text>(check.FlagButton, "Nation");
		flags.ImageFlagOnButton = check.FlagButton.AddComponent<Image>();
		// Four flag sprites, one per nation; Britain's choice is expected to show index 1.
		flags.FlagSprite = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		GameObject stats = Go("Stats");
		stats.SetActive(false);
		flags.initialNetStats = stats.AddComponent<NetworkStats>();
		mainUI.SetActive(true);

		// no nation saved yet: USA and its first aircraft
		Host.Step();
		Assert.Equal("USA", PlayerPrefs.GetString("CountrySelect"));
		Assert.Equal("P35", GlobalGamePlayInterface.playerPrefabName);

		// the flag button answers only after two seconds
		flags.OnFlagClick();
		Assert.False(flags.FlagPanel.activeSelf);
		Host.Run(2f);
		flags.OnFlagClick();
		Assert.True(flags.FlagPanel.activeSelf);

		flags.BritishFlagClicked();
		Assert.False(flags.FlagPanel.activeSelf);
		Assert.Equal("BRITAIN", flags.PlayerFlagText.text);
		// Choosing Britain closes the panel, relabels the button, swaps its sprite and parents the
		// new display model on the stand.
		Assert.Same(flags.FlagSprite[1], flags.ImageFlagOnButton.sprite);
		Assert.Equal("Hurricane_Mk1", GlobalGamePlayInterface.playerPrefabName);
		Assert.Equal("UK_HURRICANE_MK1", LoadoutPanelManager.vehicleCode);
		Assert.Equal(shop.airCraftPosition.transform, shop.displayPrefab.transform.parent);

		// the next start reopens the saved nation
		check.FlagPrefLoad();
		Assert.Equal("BRITAIN", flags.PlayerFlagText.text);
	}

	// --- upgrades and loadout

	[Fact]
	public void LoadoutButtonCyclesTheBoughtWeaponSetsAndNewPurchaseIsSelected()
	{
		NewCloud();
		// Reset because the loadout index is static and would otherwise carry over from an earlier
		// test.
		Global.loadoutConfigID = 0;
		Button loadoutButton = Go("Loadout Button").AddComponent<Button>();
		AircraftInfo p40 = NewAircraft(AircraftLockUnlock.StoreAircraft.US_P40, AircraftLockUnlock.StoreAircraft.US_P40, UpgradeList.UpgradeType.Weapon);
		UpgradableWeapon weapon = Child<UpgradableWeapon>(p40.gameObject, "Weapons");
		weapon.weaponManagers = new[] { Go("Guns", weapon.transform), Go("Bombs", weapon.transform), Go("Rockets", weapon.transform) };
		// The stored value 0 means only the first weapon upgrade is owned, so indexes 0 (standard)
		// and 1 are the selectable sets.
		VelnodexCloud.SetInt("US_P40_Weapon", 0);   // the first weapon upgrade bought
		p40.gameObject.SetActive(true);
		Host.Step();
		Assert.True(weapon.weaponManagers[0].activeSelf);
		Assert.False(weapon.weaponManagers[1].activeSelf);
		Assert.Equal("Standard", LoadoutPanelManager.loadoutDesc);

		// One click moves from set 0 to set 1, activating the second weapon manager and applying
		// item 1's description and 0.6 fuel load.
		loadoutButton.onClick.Invoke();
		Host.Step();
		Assert.Equal(1, Global.loadoutConfigID);
		Assert.True(weapon.weaponManagers[1].activeSelf);
		Assert.Equal("Weapon 1", LoadoutPanelManager.loadoutDesc);
		Assert.Equal(0.6f, GlobalDifficulty.fuelLoad);

		// past the last bought set it wraps to the standard one
		loadoutButton.onClick.Invoke();
		Host.Step();
		Assert.Equal(0, Global.loadoutConfigID);

		// buying the next set selects it, and the choice is kept for the next visit
		VelnodexCloud.SetInt("US_P40_Weapon", 1);
		Host.Step();
		Assert.Equal(2, Global.loadoutConfigID);
		Assert.True(weapon.weaponManagers[2].activeSelf);
		// Destroying the display model after a frame is expected to persist the chosen index under
		// the aircraft's loadout_save key.
		Object.Destroy(p40.gameObject);
		Host.Step();
		Assert.Equal(2, VelnodexCloud.GetInt("US_P40loadout_save"));
	}

	[Fact]
	public void RespawnLoadoutIsRefusedAboveTheRoomsTierOrOffItsMap()
	{
		NewCloud();
		MessageBoxCaller box = NewBox();
		GameObject go = Go("Loadout", box.transform);
		go.SetActive(false);
		LoadoutPanelManager loadout = go.AddComponent<LoadoutPanelManager>();
		loadout.sldFuelLoad = Child<Slider>(go, "Fuel");
		loadout.sldGunConv = Child<Slider>(go, "Convergence");
		loadout.SpawnCanvas = Go("Spawn");
		loadout.SpawnCanvas.SetActive(false);
		LoadoutPanelManager.vehicleCode = "US_P40";
		loadout.LoadFuelSetting();
		loadout.LoadGunConvSettings();
		PhotonNetwork.ConnectUsingSettings("test");
		Host.Step();
		// Connecting and creating a room, each followed by a step, leaves a joined room whose
		// settings the proceed check compares against.
		PhotonNetwork.CreateRoom("300_2_fighter", true, true, 8);
		Host.Step();

		// arcade: one tier above the room's is the most
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Easy;
		// Tier 4 is refused and tier 3 accepted, marking the boundary of the one-above rule in
		// arcade mode.
		Global.PlayerAircraftTierLevel = 4;
		loadout.btnProceed_Clicked();
		Assert.StartsWith("Selected item tier-level is too high", box.txtMessage.text);
		Assert.False(loadout.SpawnCanvas.activeSelf);
		Global.PlayerAircraftTierLevel = 3;
		loadout.btnProceed_Clicked();
		Assert.True(loadout.SpawnCanvas.activeSelf);

		// historical: the aircraft must fly on the room's map
		loadout.SpawnCanvas.SetActive(false);
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
		Global.TerrainPrefabName = "Terrain_BOB";
		// In Hard mode the P40 lists only Midway, so proceeding on the BOB terrain is refused and
		// the spawn canvas stays hidden.
		AircraftInfo p40 = NewAircraft(AircraftLockUnlock.StoreAircraft.US_P40, AircraftLockUnlock.StoreAircraft.US_P40);
		p40.compatibleTerrains = new[] { GlobalGamePlayInterface.TerrainID.Terrain_Midway };
		p40.gameObject.SetActive(true);
		loadout.btnProceed_Clicked();
		Assert.StartsWith("Selected item is not illegible for this map", box.txtMessage.text);
		Assert.False(loadout.SpawnCanvas.activeSelf);
	}

	// --- battle start

	static GlobalGamePlayInterface NewBattleStart(MessageBoxCaller box)
	{
		// Builds the battle-start object under the message box, inactive until chat, loading and
		// loadout fields are set.
		GameObject go = Go("Battle Start", box.transform);
		go.SetActive(false);
		GlobalGamePlayInterface start = go.AddComponent<GlobalGamePlayInterface>();
		start.chatHandler = Go("Chat");
		start.loadingPanel = Go("Loading");
		GameObject loadoutGo = Go("Loadout");
		loadoutGo.SetActive(false);
		start.loadoutPanelManager = loadoutGo.AddComponent<LoadoutPanelManager>();
		start.loadoutPanelManager.sldFuelLoad = Child<Slider>(loadoutGo, "Fuel");
		go.SetActive(true);
		return start;
	}

	[Fact]
	public void BattleStartSetsTheRulesAndLoadsTheGameplayScene()
	{
		NewCloud();
		MessageBoxCaller box = NewBox();
		GlobalGamePlayInterface start = NewBattleStart(box);
		AircraftInfo p40 = NewAircraft(AircraftLockUnlock.StoreAircraft.US_P40, AircraftLockUnlock.StoreAircraft.US_P40);
		p40.compatibleTerrains = new[] { GlobalGamePlayInterface.TerrainID.Terrain_Midway };
		p40.gameObject.SetActive(true);
		GlobalGamePlayInterface.playerPrefabName = "P40";
		GlobalGamePlayInterface.playerAircraftType = AircraftInfo.AircraftType.land_fighter;
		LoadoutPanelManager.vehicleCode = "US_P40";
		// The fuel load is stored per vehicle under code plus "_fuelload", and is expected in
		// GlobalDifficulty once the battle starts.
		PlayerPrefs.SetFloat("US_P40_fuelload", 0.4f);
		GlobalPilotProfile.profileCallsign = "AcePilot";

		// Difficulty 1 is expected to come out as "Hard" in Global.gameDifficultySelector; the
		// scene switch takes about two seconds, so Run(2.1) precedes the asserts.
		start.SetDifficulty(1);
		start.StartGamePlayScene("Terrain_Midway");
		Host.Run(2.1f);
		Assert.Equal("MainGamePlay", Application.loadedLevelName);
		Assert.Equal("Terrain_Midway", Global.TerrainPrefabName);
		Assert.Equal("Hard", Global.gameDifficultySelector);
		Assert.Equal("P40", Global.PlayerAircraftName);
		Assert.Equal(0.4f, GlobalDifficulty.fuelLoad);
		Assert.False(GlobalNetwork.isUnlimitedAmmo);
	}

	[Fact]
	public void BattleStartRefusesABadCallsignAndAMapTheAircraftCannotFly()
	{
		NewCloud();
		MessageBoxCaller box = NewBox();
		GlobalGamePlayInterface start = NewBattleStart(box);
		AircraftInfo p40 = NewAircraft(AircraftLockUnlock.StoreAircraft.US_P40, AircraftLockUnlock.StoreAircraft.US_P40);
		p40.compatibleTerrains = new[] { GlobalGamePlayInterface.TerrainID.Terrain_Midway };
		p40.gameObject.SetActive(true);

		GlobalPilotProfile.profileCallsign = "Ace_Pilot";
		start.StartGamePlayScene("Terrain_Midway");
		Assert.StartsWith("Callsign cannot have", box.txtMessage.text);

		GlobalPilotProfile.profileCallsign = "AcePilot";
		// A valid callsign passes, but Terrain_BOB is not in the P40's list, so the start is
		// refused and, two seconds on, the gameplay scene still has not loaded.
		start.StartGamePlayScene("Terrain_BOB");
		Assert.Contains("for this map", box.txtMessage.text);
		Host.Run(2.1f);
		Assert.NotEqual("MainGamePlay", Application.loadedLevelName);
	}
}
