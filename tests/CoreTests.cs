/*
 * Covers settings panels, pilot profile storage and anti-fraud checks, the battle summary, edition
 * set-up, and small timed or physics behaviours, all on the simulated host and a fake web server.
 * xUnit builds a new instance for every test and disposes it afterwards. The constructor snapshots
 * the mutable statics of the listed types, and Dispose writes them back, so a test may change them
 * freely. Components are usually built inactive with Off, wired, then activated so their start-up
 * sees the fields. Web-driven steps are awaited with Until.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Game settings, pilot profile, session score, editions and the small utility behaviours.
// The statics these tests change are put back afterwards, and the stored prefs are wiped.
public class CoreTests : IDisposable
{
	/// <summary>
	/// Only statics of these types are snapshotted. A static changed on any other type carries over
	/// into later tests.
	/// </summary>
	static readonly Type[] Kept = { typeof(Global), typeof(GlobalDist), typeof(GlobalNetwork), typeof(GlobalInput),
		typeof(GlobalGraphics), typeof(GlobalGamePlay), typeof(GlobalEveryplay), typeof(GlobalPilotProfile),
		typeof(GlobalGameSession), typeof(GlobalGamePlayInterface), typeof(AntiFraudManager), typeof(CameraZoomController),
		typeof(VelnodexCloudAPI), typeof(VelnodexCloudAPIAccess), typeof(GameCenterController) };
	readonly List<KeyValuePair<FieldInfo, object>> kept = new List<KeyValuePair<FieldInfo, object>>();

	public CoreTests()
	{
		// Const and readonly fields are skipped because they cannot be written back. Only the
		// field's reference is kept, so changes to the contents of an array or object it holds are
		// not undone.
		foreach (Type t in Kept)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					kept.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		// The snapshot is taken before anything runs. Host, prefs and the cloud manager are then
		// reset for this test.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
	}

	public void Dispose()
	{
		// Every snapshotted field is written back, and the prefs are wiped again.
		foreach (KeyValuePair<FieldInfo, object> k in kept)
			k.Key.SetValue(null, k.Value);
		PlayerPrefs.DeleteAll();
	}

	static T Ui<T>(float value = 0) where T : Component
	{
		T c = new GameObject(typeof(T).Name).AddComponent<T>();
		// The range is set before the value, because a Slider clamps its value to the range. With
		// the default 0 to 1 range, the later music value of -20 could not be set.
		if (c is Slider) { (c as Slider).minValue = -80; (c as Slider).maxValue = 5; (c as Slider).value = value; }
		return c;
	}

	// An inactive object with the component; the caller sets its fields and activates it.
	static T Off<T>(Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		// A null parent leaves the object at the scene root.
		go.transform.SetParent(parent);
		return go.AddComponent<T>();
	}

	static MessageBoxCaller NewBox()
	{
		return MessageBoxTests.NewBox();
	}

	static void Until(Func<bool> done)
	{
		// Steps the host, with a 1 ms sleep, until done holds or 30 s of wall time pass. The final
		// assertion fails the test on timeout.
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && watch.Elapsed.TotalSeconds < 30) { Host.Step(); System.Threading.Thread.Sleep(1); }
		Assert.True(done());
	}

	// The menu's manager object: cloud access and API, with the profile under it.
	static GameObject Managers()
	{
		// The cloud API is pointed at the fake web server. All three components go on an inactive
		// root, and the profile child does not become active in the hierarchy until the root is
		// activated.
		VelnodexCloudAPI.URL = WebServer.Url;
		GameObject root = Off<VelnodexCloudAPIAccess>().gameObject;
		root.AddComponent<VelnodexCloudAPI>();
		root.AddComponent<VelnodexCloudDataSaveRestoreManager>();
		Off<GlobalPilotProfile>(root.transform).gameObject.SetActive(true);
		root.SetActive(true);
		return root;
	}

	/// <summary>
	/// Values are stored under keys transformed by GlobalSecurity.StringEnc, never under the plain
	/// name. After the statics are cleared, a newly activated profile reads every value back. The
	/// conversion limit comes back as 1000 although this test never set it, and the fraud flag
	/// stays down.
	/// </summary>
	[Fact]
	public void ProfileIsSavedUnderHashedKeysAndLoadsBack()
	{
		GlobalPilotProfile.profileCallsign = "Falcon";
		GlobalPilotProfile.profileMaxG = 4.5f;
		GlobalPilotProfile.german_profile_AA_Kills = 7;
		GlobalPilotProfile.japan_profile_victory = 2;
		GlobalPilotProfile.SaveSettings();
		GlobalPilotProfile.SetGoldAmount(120);
		Assert.True(PlayerPrefs.HasKey(GlobalSecurity.StringEnc("profileCallsign")));
		Assert.False(PlayerPrefs.HasKey("profileCallsign"));

		GlobalPilotProfile.profileCallsign = null;
		GlobalPilotProfile.profileMaxG = GlobalPilotProfile.german_profile_AA_Kills = GlobalPilotProfile.japan_profile_victory = 0;
		Off<GlobalPilotProfile>().gameObject.SetActive(true);
		Host.Step();
		Assert.Equal("Falcon", GlobalPilotProfile.profileCallsign);
		Assert.Equal(4.5f, GlobalPilotProfile.profileMaxG);
		Assert.Equal(7, GlobalPilotProfile.german_profile_AA_Kills);
		Assert.Equal(2, GlobalPilotProfile.japan_profile_victory);
		Assert.Equal(120, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(1000, VelnodexCloud.GetInt("player_gold_conversion_limit"));
		Assert.False(AntiFraudManager.flagFraudDetect);
	}

	/// <summary>
	/// Gold exactly at its limit does not raise the fraud flag. A profile with nothing saved loads
	/// as Guest with max G 1.75. Silver of -(limit + 1) is one past the limit in size and does
	/// raise the flag.
	/// </summary>
	[Fact]
	public void BalanceOverItsLimitRaisesTheFraudFlagAndAFreshProfileIsAGuest()
	{
		AntiFraudManager.flagFraudDetect = false;
		GlobalPilotProfile.profileMaxG = 0;
		GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount_limit);
		Off<GlobalPilotProfile>().gameObject.SetActive(true);
		Host.Step();
		Assert.False(AntiFraudManager.flagFraudDetect);   // at the limit is allowed
		Assert.Equal("Guest", GlobalPilotProfile.profileCallsign);
		Assert.Equal(1.75f, GlobalPilotProfile.profileMaxG);

		GlobalPilotProfile.SetSilverAmount(-(GlobalPilotProfile.player_silverMedal_amount_limit + 1));
		Off<GlobalPilotProfile>().gameObject.SetActive(true);
		Host.Step();
		Assert.True(AntiFraudManager.flagFraudDetect);
	}

	/// <summary>
	/// The first start posts "Initial Game." exactly once. The second start keeps the prefs from
	/// the first, and 300 ms plus half a second of frames must bring no second report.
	/// </summary>
	[Fact]
	public void FirstRunSendsTheInitialGameReportOnce()
	{
		WebServer.Reset();
		Managers();
		Until(() => WebServer.Calls("SaveTransactionData.php").Count == 1);
		Assert.Equal("Initial Game.", WebServer.Calls("SaveTransactionData.php")[0]["info"]);

		Host.Reset();
		Managers();
		System.Threading.Thread.Sleep(300);
		Host.Run(0.5f);
		Assert.Single(WebServer.Calls("SaveTransactionData.php"));
	}

	[Fact]
	public void SettingsPanelsSaveAndLoadBack()
	{
		// Microphone permission is granted for this test and withdrawn at its end.
		iPhoneSpeaker.TestSetMicrophonePermission(true);
		GlobalInput input = Off<GlobalInput>();
		input.rollSlider = Ui<Slider>(); input.pitchSlider = Ui<Slider>(); input.yawSlider = Ui<Slider>();
		input.lookYawSlider = Ui<Slider>(); input.lookPitchSlider = Ui<Slider>();
		input.rollToggle = Ui<Toggle>(); input.pitchToggle = Ui<Toggle>(); input.yawToggle = Ui<Toggle>();
		input.lookYawToggle = Ui<Toggle>(); input.lookPicthToggle = Ui<Toggle>();
		GlobalGraphics graphics = Off<GlobalGraphics>();
		graphics.visibilitySlider = Ui<Slider>(); graphics.fovSlider = Ui<Slider>(); graphics.qualitySlider = Ui<Slider>();
		graphics.realtimeShadowToggle = Ui<Toggle>(); graphics.volumetricCloudToggle = Ui<Toggle>(); graphics.simplifyGraphicsToggle = Ui<Toggle>();
		GlobalGamePlay play = Off<GlobalGamePlay>();
		play.sldMusicVolume = Ui<Slider>(); play.sldEngineSound = Ui<Slider>();
		play.toggleEnableVoiceChat = Ui<Toggle>(); play.toggleEnableAIMgyroControl = Ui<Toggle>();
		play.musicAudioGroup = new UnityEngine.Audio.AudioMixerGroup(); play.sfxAudioGroup = new UnityEngine.Audio.AudioMixerGroup();
		GlobalEveryplay rec = Off<GlobalEveryplay>();
		rec.recorderToggle = Ui<Toggle>(); rec.facecamToggle = Ui<Toggle>(); rec.guncamToggle = Ui<Toggle>();
		GlobalGamePlay.enableVoiceChat = GlobalGamePlay.enableAIM_gyro_Control = 0;
		GlobalGamePlay.musicVol = GlobalGamePlay.sfxVol = 0;
		foreach (Component c in new Component[] { input, graphics, play, rec })
			c.gameObject.SetActive(true);
		Host.Step();
		Assert.Equal(0.5f, input.lookYawSlider.value);      // defaults on a fresh install
		Assert.Equal(0.75f, graphics.visibilitySlider.value);

		// the player moves the controls; closing the input panel saves it
		input.rollSlider.value = 0.8f; input.rollToggle.isOn = true;
		// Closing the input panel is what saves its settings.
		input.gameObject.SetActive(false);
		graphics.visibilitySlider.value = 0.4f; graphics.realtimeShadowToggle.isOn = true;
		graphics.SaveSettings();
		// Saving the graphics settings also sets the background distance; the comparison uses 1
		// decimal place.
		Assert.Equal(6000f, GlobalGraphics.BackgroundMaxDistance, 1);
		play.sldMusicVolume.value = -20; play.toggleEnableAIMgyroControl.isOn = true; play.toggleEnableVoiceChat.isOn = true;
		play.SaveSettings();
		// Voice chat is checked after a frame has passed. It is then saved again, so the stored
		// value is the one from after that frame.
		Host.Step();
		Assert.Equal(1, GlobalGamePlay.enableVoiceChat);
		play.SaveSettings();
		rec.guncamToggle.isOn = true;
		rec.SaveSettings();

		// a later run starts from defaults in memory and loads what was saved
		GlobalInput._LoadDefault(); GlobalGraphics._LoadDefault();
		GlobalGamePlay.enableVoiceChat = GlobalGamePlay.enableAIM_gyro_Control = 0;
		GlobalGamePlay.musicVol = 0; GlobalEveryplay.isRecorderAsGuncam = 0;
		input.gameObject.SetActive(true);
		// The saved roll slider value of 0.8 loads as inputAilSense -0.8, which pins the sign flip
		// between the slider and the sensitivity.
		Assert.Equal(-0.8f, GlobalInput.inputAilSense);
		Assert.True(input.rollToggle.isOn);
		graphics.LoadSettings();
		Assert.Equal(0.4f, GlobalGraphics.visibility);
		Assert.Equal(1, GlobalGraphics.realtimeShadow);
		play.LoadSettings();
		Assert.Equal(-20f, GlobalGamePlay.musicVol);
		Assert.Equal(1, GlobalGamePlay.enableAIM_gyro_Control);
		Assert.Equal(1, GlobalGamePlay.enableVoiceChat);
		rec.LoadSettings();
		Assert.True(rec.guncamToggle.isOn);
		iPhoneSpeaker.TestSetMicrophonePermission(false);
	}

	[Fact]
	public void RestoredVoiceAndGyroSettingsLoadOnAFreshInstall()
	{
		WebServer.Reset();
		// The server holds a device backup of three entries keyed by the device ID. Auto-restore
		// fetches it, and the callsign arriving marks the end of the restore.
		WebServer.saves["device:" + GlobalSecurity.DeviceID()] = new[] { "{enableAIM_gyro_Control=1,enableVoiceChat=1}", "{profileMaxG=4}", "{profileCallsign=Back1}" };
		GlobalGamePlay.enableVoiceChat = GlobalGamePlay.enableAIM_gyro_Control = 0;
		GameObject root = Managers();
		root.GetComponent<VelnodexCloudDataSaveRestoreManager>().btnAutoRestore_click();
		Until(() => GlobalPilotProfile.profileCallsign == "Back1");
		Assert.Equal(1, GlobalGamePlay.enableAIM_gyro_Control);
		Assert.Equal(1, GlobalGamePlay.enableVoiceChat);
	}

	// The summary scene's panel with its texts.
	static GlobalGameSession Summary()
	{
		// The panel is parented under a message box. Every public Text field of GlobalGameSession
		// is filled by reflection, so a new Text field gets a label with no change here.
		GlobalGameSession s = Off<GlobalGameSession>(NewBox().transform);
		s.gameObject.AddComponent<AudioSource>();
		s.btnDismiss = new GameObject("Dismiss");
		s.FlagImage = Ui<Image>(); s.TopBorder = Ui<Image>();
		s.FlagImageSprite = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		foreach (FieldInfo f in typeof(GlobalGameSession).GetFields())
			if (f.FieldType == typeof(Text))
				f.SetValue(s, Ui<Text>());
		s.gameObject.SetActive(true);
		return s;
	}

	/// <summary>
	/// AA kills 3 + 2 = 5. The 525 XP is credited as silver: 100 + 525 = 625. Max G 2 + 0.1 = 2.1,
	/// shown as "2.10". After 4 more seconds the XP label reads 525 and the dismiss button appears.
	/// </summary>
	[Fact]
	public void SessionScoreCreditsTheProfile()
	{
		PlayerPrefs.SetString("CountrySelect", "USA");
		VelnodexCloud.SetInt("usa_profile_AA_Kills", 3);
		VelnodexCloud.SetFloat("profileMaxG", 2f);
		GlobalPilotProfile.SetSilverAmount(100);
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		GlobalGameSession.reset();
		GlobalGameSession.my_Air_kills = 2; GlobalGameSession.my_Assist_kills = 1;
		GlobalGameSession.my_victories = 1; GlobalGameSession.my_Death = 1; GlobalGameSession.gGain = 0.1f;
		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.save();

		GlobalGameSession s = Summary();
		Host.Run(1.1f);
		Assert.Equal("Victory!!", s.OutCome.text);
		Assert.True(s.FlagImage.gameObject.activeSelf);
		Assert.Equal("2", s.AirKills.text);
		Assert.Equal(525, GlobalGameSession.my_XP);           // (1.5 × 200 + 50) × 1.5
		Assert.Equal(5, VelnodexCloud.GetInt("usa_profile_AA_Kills"));
		Assert.Equal(1, VelnodexCloud.GetInt("usa_profile_victory"));
		Assert.Equal(1, VelnodexCloud.GetInt("usa_profile_death"));
		Assert.Equal(625, VelnodexCloud.GetInt("player_silverMedal_amount"));
		Assert.Equal("2.10", s.MaxG.text);
		Assert.Equal(2.1f, VelnodexCloud.GetFloat("profileMaxG"), 4);
		Assert.Equal(0, PlayerPrefs.GetInt("my_Air_kills"));  // counters cleared once credited
		Assert.False(GlobalGameSession.displaySummaryPanel);
		Assert.False(s.btnDismiss.activeSelf);
		Host.Run(4f);
		Assert.Equal("525", s.XPEarn.text);
		Assert.True(s.btnDismiss.activeSelf);
	}

	/// <summary>
	/// In a private room no XP is earned and silver stays at 100, but ground kills and ejections
	/// are still credited. Max G 5.9 + 0.25 = 6.15 is stored and shown capped at 6.
	/// </summary>
	[Fact]
	public void PrivateRoomEarnsNothingAndMaxGShowsTheCappedValue()
	{
		PlayerPrefs.SetString("CountrySelect", "Japan");
		VelnodexCloud.SetFloat("profileMaxG", 5.9f);
		GlobalPilotProfile.SetSilverAmount(100);
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
		GlobalGameSession.reset();
		GlobalGameSession.my_Ground_kills = 1; GlobalGameSession.my_Eject = 1;
		GlobalGameSession.gGain = 0.25f; GlobalGameSession.isPrivateRoom = true;
		GlobalGameSession.save();

		GlobalGameSession s = Summary();
		Host.Run(1.1f);
		Assert.Equal("Battle Summary", s.OutCome.text);
		Assert.Equal("(Disabled)", s.XPEarn.text);
		Assert.True(s.btnDismiss.activeSelf);
		Assert.Equal(100, VelnodexCloud.GetInt("player_silverMedal_amount"));
		Assert.Equal(1, VelnodexCloud.GetInt("japan_profile_AG_Kills"));
		Assert.Equal(1, VelnodexCloud.GetInt("japan_profile_ejection"));
		Assert.Equal(0, VelnodexCloud.GetInt("japan_profile_victory"));
		Assert.Equal(6f, VelnodexCloud.GetFloat("profileMaxG"));
		Assert.Equal("6.00", s.MaxG.text);
	}

	/// <summary>
	/// Converting 500 of the 1000 silver leaves 500. Gold rises from 10 to 110, a gain of 100 that
	/// uses up the whole limit of 100, so the message reports 0.
	/// </summary>
	[Fact]
	public void ConversionMessageShowsTheNewLimit()
	{
		MessageBoxCaller box = NewBox();
		ConvertXPToG converter = Off<ConvertXPToG>(box.transform);
		converter.gameObject.SetActive(true);
		GlobalPilotProfile.SetSilverAmount(1000);
		GlobalPilotProfile.SetGoldAmount(10);
		GlobalPilotProfile.SetConvLimit(100);
		converter.ConvertXPtoG();
		box.inputField.text = "500";
		box.btnOK.onClick.Invoke();
		Assert.Contains("Your G convert limit is 0 G", box.txtMessage.text);
		Assert.Equal(110, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(500, GlobalPilotProfile.player_silverMedal_amount);
	}

	/// <summary>
	/// Activation sets the title, platform and version 3.3.0. The KOREA object turns on within 0.15
	/// s, and the WW2 one stays off. ApplyDistribution takes the AMA URL's bundle id, and skips the
	/// icons because they are for FULL. A copy of the object stands for the reloaded scene, from
	/// which the AMA store URL is opened.
	/// </summary>
	[Fact]
	public void EditionSetUpPicksObjectsAndStoreUrls()
	{
		GameDistributionManager dist = Off<GameDistributionManager>();
		dist.gameTitle = GlobalDist.GameTitle.KOREA;
		dist.gameDist = GlobalDist.GameDistribution.KOREA;
		dist.platDist = GlobalDist.PlatformDistribution.AMA;
		dist.gameMode = Global.GameMode.FREE;
		EnableOnDist korea = Off<EnableOnDist>(), ww2 = Off<EnableOnDist>();
		korea.targetObject = new GameObject("KoreaLogo"); korea.distribution = GlobalDist.GameDistribution.KOREA;
		ww2.targetObject = new GameObject("WW2Logo"); ww2.distribution = GlobalDist.GameDistribution.WW2;
		korea.gameMode = ww2.gameMode = Global.GameMode.FREE;
		GameModeManager modes = new GameObject("Modes").AddComponent<GameModeManager>();
		foreach (GlobalDist.PlatformDistribution p in new[] { GlobalDist.PlatformDistribution.GOO, GlobalDist.PlatformDistribution.AMA })
		{
			GameDistAppStoreURL url = Off<GameDistAppStoreURL>(modes.transform);
			url.gameDist = GlobalDist.GameDistribution.KOREA; url.platDist = p; url.gameMode = Global.GameMode.FREE;
			url.APPSTORE_URL = "store://" + p; url.APPSTORE_BUNDLE_ID = "id." + p;
			url.gameObject.SetActive(true);
		}
		GameDistIcons icons = Off<GameDistIcons>(modes.transform);
		icons.gameDist = GlobalDist.GameDistribution.KOREA; icons.gameMode = Global.GameMode.FULL; icons.AppName = "Full";
		icons.gameObject.SetActive(true);

		foreach (Component c in new Component[] { dist, korea, ww2 })
			c.gameObject.SetActive(true);
		Assert.Equal(GlobalDist.GameTitle.KOREA, Global.gameTitle);
		Assert.Equal(GlobalDist.PlatformDistribution.AMA, GlobalDist.platDist);
		Assert.Equal("3.3.0", Global.gameVersion);
		Assert.False(korea.targetObject.activeSelf);
		Host.Run(0.15f);
		Assert.True(korea.targetObject.activeSelf);
		Assert.False(ww2.targetObject.activeSelf);

		// the editor applies the edition to the scene; the saved scene publishes the URLs on load
		modes.BroadcastMessage("ApplyDistribution");
		Assert.Equal("id.AMA", modes.AppStore_BUNDLE_ID);
		Assert.Null(modes.AppName);                       // icons are for the FULL edition
		UnityEngine.Object.Instantiate(modes.gameObject);
		Utils.OpenAppStoreURL();
		Assert.Equal("store://AMA", Host.OpenedUrls[0]);
	}

	/// <summary>
	/// 3.3.0 becomes 3.3 and pub_Mode becomes pub_mode. Title, version, code, mode, terrain and
	/// difficulty are joined with underscores, and the terrain part is left out in Easy.
	/// </summary>
	[Fact]
	public void GameVersionHasATerrainPartExceptInEasy()
	{
		Global.gameTitle = GlobalDist.GameTitle.VIETNAM;
		Global.gameVersion = "3.3.0";
		GlobalNetwork.NetworkCode = "pub_Mode";
		Global.onlineMode = Global.OnlineMode.Survival;
		Global.TerrainPrefabName = "Terrain_North_Vietnam";
		Global.gameDifficultySelector = "Hard";
		Assert.Equal("VIETNAM_3.3_pub_mode_Survival_Terrain_North_Vietnam_Hard", Global.composeGameVersion());
		Global.gameDifficultySelector = "Easy";
		Assert.Equal("VIETNAM_3.3_pub_mode_Survival_Easy", Global.composeGameVersion());
	}

	[Fact]
	public void DelayedEnableAndTimedDestroy()
	{
		DelayEnable delay = Off<DelayEnable>();
		delay.targetGO = new GameObject("Reinforcements");
		delay.targetGO.SetActive(false);
		delay.delayTime = 2;
		delay.gameObject.SetActive(true);
		Host.Run(1.9f);
		Assert.False(delay.targetGO.activeSelf);
		Host.Run(0.2f);
		Assert.True(delay.targetGO.activeSelf);

		TimedDestroy wreck = Off<TimedDestroy>();
		wreck.timeOut = 3; wreck.detachChildren = true;
		GameObject fire = new GameObject("Fire");
		fire.transform.SetParent(wreck.transform);
		wreck.gameObject.SetActive(true);
		Host.Run(2);
		wreck.ApplyTime(2);                               // the clock starts again
		Host.Run(1.9f);
		Assert.True(wreck != null);
		Host.Run(0.2f);
		Assert.True(wreck == null);
		Assert.True(fire != null && fire.transform.parent == null);
	}

	/// <summary>
	/// The empty container is destroyed between 4.9 and 5.1 s. The one holding a child is still
	/// there at 11.1 s.
	/// </summary>
	[Fact]
	public void EmptyContainerIsDestroyedAndAFullOneStays()
	{
		AutoDestroyWhenEmpty empty = Off<AutoDestroyWhenEmpty>(), full = Off<AutoDestroyWhenEmpty>();
		new GameObject("Unit").transform.SetParent(full.transform);
		empty.gameObject.SetActive(true); full.gameObject.SetActive(true);
		Host.Run(4.9f);
		Assert.True(empty != null);
		Host.Run(0.2f);
		Assert.True(empty == null);
		Host.Run(6);
		Assert.True(full != null);
	}

	/// <summary>
	/// In Realistic mode the Realistic targets are hidden and the Easy ones kept. In Survival, the
	/// mode object left with the field's default deactivates itself, while the one set to Survival
	/// stays active.
	/// </summary>
	[Fact]
	public void ObjectsHideByDifficultyAndOnlineMode()
	{
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		Global.onlineMode = Global.OnlineMode.Survival;
		DisableOnGameDifficulty realistic = Off<DisableOnGameDifficulty>(), easy = Off<DisableOnGameDifficulty>();
		realistic.gameMode = GlobalGamePlayInterface.GameDiffMode.Realistic;
		easy.gameMode = GlobalGamePlayInterface.GameDiffMode.Easy;
		realistic.targets = new[] { new GameObject("Hud") };
		easy.targets = new[] { new GameObject("Map") };
		DisableOnOnlineMode unlimited = Off<DisableOnOnlineMode>(), survival = Off<DisableOnOnlineMode>();
		survival.enable_online_mode = Global.OnlineMode.Survival;
		foreach (Component c in new Component[] { realistic, easy, unlimited, survival })
			c.gameObject.SetActive(true);
		Host.Step();
		Assert.False(realistic.targets[0].activeSelf);
		Assert.True(easy.targets[0].activeSelf);
		Assert.False(unlimited.gameObject.activeSelf);
		Assert.True(survival.gameObject.activeSelf);
	}

	/// <summary>
	/// The trigger starts disabled. Debris is moved back into it before each check. It is still
	/// there at 9.5 s and gone by 10.1 s, after two steps.
	/// </summary>
	[Fact]
	public void CatcherDestroysWhatFallsIntoItOnceSwitchedOn()
	{
		CatcherCollider catcher = Off<CatcherCollider>();
		BoxCollider box = catcher.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(1000, 10, 1000); box.isTrigger = true; box.enabled = false;
		catcher.transform.position = new Vector3(0, -100, 0);
		catcher.gameObject.SetActive(true);
		GameObject debris = new GameObject("Debris");
		debris.AddComponent<BoxCollider>();
		debris.AddComponent<Rigidbody>();
		debris.transform.position = new Vector3(0, -100, 0);
		Host.Run(9.5f);
		debris.transform.position = new Vector3(0, -100, 0);
		Host.Step();
		Assert.True(debris != null);                      // the catcher is still off
		Host.Run(0.6f);
		debris.transform.position = new Vector3(0, -100, 0);
		Host.Step(); Host.Step();
		Assert.True(debris == null);
	}

	/// <summary>
	/// The wing has no body, so it is renamed "Wing_free", unparented and given one of mass 50
	/// moving at 100: 0.5 × 50 × 100² = 250000. The tank already has a body and is left untouched.
	/// After 1 s the wing has moved past x 90 and fallen below y -3. By 10.1 s it has been removed.
	/// </summary>
	[Fact]
	public void BrokenPartFallsFreeWithItsOwnBodyAndIsRemoved()
	{
		GameObject plane = new GameObject("Plane");
		Rigidbody body = plane.AddComponent<Rigidbody>();
		body.mass = 4000; body.velocity = new Vector3(100, 0, 0);
		GameObject wing = new GameObject("Wing"), tank = new GameObject("Tank");
		wing.transform.SetParent(plane.transform);
		tank.transform.SetParent(plane.transform);
		tank.AddComponent<Rigidbody>();
		Utils.PartBreakOff(wing, 50, body.velocity);
		Utils.PartBreakOff(tank, 50, body.velocity);
		Assert.Equal("Wing_free", wing.name);
		Assert.Null(wing.transform.parent);
		Assert.Equal(250000f, Utils.KineticEnergy(wing.GetComponent<Rigidbody>()));
		Assert.Equal("Tank", tank.name);                  // already loose: left alone
		Assert.Equal(plane.transform, tank.transform.parent);
		Host.Run(1);
		Assert.True(wing.transform.position.x > 90 && wing.transform.position.y < -3, wing.transform.position.ToString());
		Host.Run(9.1f);
		Assert.True(wing == null);
	}

	[Fact]
	public void ContAngleIsSignedByTurnSideAndPacketsRoundTrip()
	{
		Assert.Equal(45f, Utils.ContAngle(Vector3.forward, new Vector3(1, 0, 1), Vector3.up), 3);
		Assert.Equal(-45f, Utils.ContAngle(Vector3.forward, new Vector3(-1, 0, 1), Vector3.up), 3);

		byte[] bytes = Utils.Serialize(new VoiceChat.VoiceChatPacket { Length = 2, Data = new byte[] { 7, 8 } });
		VoiceChat.VoiceChatPacket back = Utils.Deserialize<VoiceChat.VoiceChatPacket>(bytes);
		Assert.Equal(new byte[] { 7, 8 }, back.Data);
		Assert.Equal(2, back.Length);
		Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Utils.Deserialize<VoiceChat.VoiceChatPacket>(Utils.Serialize(DateTime.Now)));
	}
}
