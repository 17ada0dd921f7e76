using System;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Account, cloud save, leaderboard, anti-fraud, crash reports and the other web jobs, against the
// stand-in server (stubs/WebServer) that the static URL fields point at.
public class WebTests
{
	/// <summary>
	/// Created by Fresh. Every helper that reads or parents to the box needs Fresh to have run
	/// first in the test.
	/// </summary>
	MessageBoxCaller box;

	// A fresh run: the game's persistent managers and the message box of the menu scene.
	internal void Fresh(bool wipe = true)
	{
		Host.Reset();
		// Passing false keeps PlayerPrefs, standing in for a relaunch of the same device.
		if (wipe)
			PlayerPrefs.DeleteAll();
		WebServer.Reset();
		GameCenterController.playerID = null;
		// Both web clients' static URLs point at the stub for the whole test.
		VelnodexCloudAPI.URL = WODAccountWWW.URL = WebServer.Url;
		WebServer.restoreHash = GlobalSecurity.StringEnc;    // the keys the game and its server share
		// Cleared so a token from an earlier test's sign-in does not authorise this one.
		VelnodexCloudDataStorageManager.access_token = null;
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		new GameObject("API").AddComponent<VelnodexCloudAPI>();
		box = MessageBoxTests.NewBox();
	}

	// A component on a new inactive object under the message box: set its fields, then activate.
	internal T Under<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		// Deactivated before parenting and adding the component, so its start-up runs only when
		// the test activates it.
		go.SetActive(false);
		go.transform.SetParent(box.transform);
		return go.AddComponent<T>();
	}

	static InputField Field(string text = "")
	{
		InputField f = new GameObject("Field").AddComponent<InputField>();
		f.text = text;
		return f;
	}

	// Frames run until the game's request has come back and the condition holds.
	static void Until(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		// The 30 s limit is wall-clock time. On timeout the final assert fails instead of the test
		// hanging. Each 1 ms sleep gives the reply time to arrive between frames.
		while (!done() && watch.Elapsed.TotalSeconds < 30)
		{
			Host.Step();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(done());
	}

	// Lets a request that the game should not have made reach the server, then runs its answer.
	static void Quiet()
	{
		// 200 ms is a wall-clock allowance for the reply; the two steps let the game act on
		// whatever arrived.
		System.Threading.Thread.Sleep(200);
		Host.Step();
		Host.Step();
	}

	// Waits for the next message the box shows.
	string Message()
	{
		// Cleared first so a message shown earlier cannot satisfy the wait.
		box.txtMessage.text = "";
		Until(() => box.txtMessage.text != "");
		return box.txtMessage.text;
	}

	// Types into the input box and clicks OK; the answer may come at once or after a request.
	internal string Typed(string text)
	{
		box.inputField.text = text;
		box.txtMessage.text = "";
		// Clicking OK feeds the text to whichever prompt the box is showing.
		box.btnOK.onClick.Invoke();
		Until(() => box.txtMessage.text != "");
		return box.txtMessage.text;
	}

	internal PlayerLoginPanelController LoginPanel(string email, string password)
	{
		PlayerLoginPanelController login = Under<PlayerLoginPanelController>();
		login.gameObject.AddComponent<VelnodexCloudDataStorageManager>();
		login.inputEmail = Field(email);
		login.inputPassword = Field(password);
		login.btnSignIn = new GameObject("SignIn").AddComponent<Button>();
		login.panelLoading = new GameObject("Loading");
		PlayerPrefs.SetInt("SignInFirstTime", 1);
		return login;
	}

	[Fact]
	public void SignUpCreatesTheAccountAndSignsIn()
	{
		Fresh();
		AccountCreatePanelController create = Under<AccountCreatePanelController>();
		create.txtEmail = Field("New@Pilot.example");
		create.txtPassword = Field("secret1");
		create.txtConfirmPassword = Field("secret1");
		create.panelAgreement = new GameObject("Agreement");
		create.panelAgreement.SetActive(false);
		create.btnSignUp = new GameObject("SignUp").AddComponent<Button>();
		PlayerLoginPanelController login = LoginPanel("", "");
		create.txtEmailSignIn = login.inputEmail;
		create.txtPasswordSignIn = login.inputPassword;
		create.panelPlayerLogin = login.gameObject;
		create.gameObject.SetActive(true);

		// The first click only validates the input and opens the agreement; nothing is sent until
		// Agree.
		create.btnSignUp_OnClick();
		Assert.True(create.panelAgreement.activeSelf);
		create.btnAgree_OnClick();
		// Success is seen as the main menu scene being loaded.
		Until(() => Application.loadedLevelName == "MainUI");

		// The server keys accounts by the lower-cased email, while PlayerPrefs keeps the address
		// as typed.
		WebServer.Account account = WebServer.accounts["new@pilot.example"];
		// The server stores the SHA-256 of the password.
		Assert.Equal(GlobalSecurity.Sha256("secret1"), account.password);
		Assert.Equal(account.token, VelnodexCloudDataStorageManager.access_token);
		Assert.Equal("New@Pilot.example", PlayerPrefs.GetString("SignInEmail"));
		Assert.False(PlayerPrefs.HasKey("SignInPassword"));   // the password is not kept on the device
		Assert.Equal(1f, VelnodexCloud.GetFloat("AccountLinked"));
	}

	[Fact]
	public void SignUpRefusesBadInputAndATakenEmail()
	{
		Fresh();
		WebServer.AddAccount("taken@pilot.example", "x");
		AccountCreatePanelController create = Under<AccountCreatePanelController>();
		create.txtEmail = Field();
		create.txtPassword = Field("short");
		create.txtConfirmPassword = Field("secret2");
		create.panelAgreement = new GameObject("Agreement");
		create.panelAgreement.SetActive(false);
		create.btnSignUp = new GameObject("SignUp").AddComponent<Button>();
		create.gameObject.SetActive(true);

		create.btnSignUp_OnClick();
		// The checks come in a fixed order, and each failure stops before the agreement opens:
		// blank email, then a password under 6 characters ("short" has 5), then a confirmation
		// mismatch.
		Assert.Equal("Email address cannot be blank!", box.txtMessage.text);
		create.txtEmail.text = "Taken@Pilot.example";
		create.btnSignUp_OnClick();
		Assert.StartsWith("Password cannot be blank or less than 6", box.txtMessage.text);
		create.txtPassword.text = "secret1";
		create.btnSignUp_OnClick();
		Assert.Equal("Password confirmation doesn't match!", box.txtMessage.text);
		Assert.False(create.panelAgreement.activeSelf);

		create.txtConfirmPassword.text = "secret1";
		create.btnSignUp_OnClick();
		create.btnAgree_OnClick();
		Assert.StartsWith("Your email is already exist", Message());
		Assert.Equal("x", WebServer.accounts["taken@pilot.example"].password);
		// The refusal came before any sign-up request, and the existing password is untouched.
		Assert.Empty(WebServer.Calls("AccountSignUp.php"));
	}

	[Fact]
	public void SignInWithAWrongPasswordIsRefused()
	{
		Fresh();
		WebServer.AddAccount("me@pilot.example", GlobalSecurity.Sha256("secret1"));
		PlayerLoginPanelController login = LoginPanel("me@pilot.example", "wrong1");
		login.gameObject.SetActive(true);

		login.btnSignIn_OnClick();
		Assert.Equal("Wrong email or password!. Try again!", Message());
		Assert.Null(VelnodexCloudDataStorageManager.access_token);
		// After the refusal the screen is usable again: no token, the sign-in button shown, the
		// loading panel hidden.
		Assert.True(login.btnSignIn.gameObject.activeSelf);
		Assert.False(login.panelLoading.activeSelf);
	}

	[Fact]
	public void ChangePasswordNeedsTheCurrentOne()
	{
		Fresh();
		// The shared "tok" lets the change request act on this account.
		WebServer.AddAccount("me@pilot.example", GlobalSecurity.Sha256("secret1")).token = "tok";
		VelnodexCloudDataStorageManager.access_token = "tok";
		ChangePasswordController change = Under<ChangePasswordController>();
		change.txtCurrentPassword = Field();
		change.txtNewPassword = Field();
		change.txtConfirmNewPassword = Field();
		change.btnSubmit = new GameObject("Submit");
		change.gameObject.SetActive(true);

		change.txtCurrentPassword.text = "wrong11";
		change.txtNewPassword.text = change.txtConfirmNewPassword.text = "secret2";
		change.btnSubmit_OnClick();
		Assert.Equal("Current password does not match!", Message());
		// A wrong current password leaves the submit button available for another try.
		Assert.True(change.btnSubmit.activeSelf);

		change.txtCurrentPassword.text = "secret1";
		change.btnSubmit_OnClick();
		Assert.Equal("New password has been updated!", Message());
		// The server now holds the SHA-256 of the new password, and the panel closes.
		Assert.Equal(GlobalSecurity.Sha256("secret2"), WebServer.accounts["me@pilot.example"].password);
		Assert.False(change.gameObject.activeSelf);
	}

	[Fact]
	public void ForgottenPasswordIsResetForAKnownEmail()
	{
		Fresh();
		WebServer.Account account = WebServer.AddAccount("me@pilot.example", "old");
		PlayerLoginPanelController login = LoginPanel("", "");
		login.gameObject.SetActive(true);

		login.btnForgotPassword_OnClick();
		Assert.StartsWith("Unable to find your email address: who@pilot.example", Typed("who@pilot.example"));
		login.btnForgotPassword_OnClick();
		Assert.StartsWith("Your password has been reset.", Typed("me@pilot.example"));
		// The server's generated temporary password, hashed, replaced the old one.
		Assert.Equal(GlobalSecurity.Sha256(account.tempPassword), account.password);
	}

	[Fact]
	public void CallsignChangeFollowsTheRulesAndTheServer()
	{
		Fresh();
		GlobalPilotProfile.profileCallsign = "Pilot1";
		// The server's callsign registry holds lower-case names; the current one is registered as
		// taken.
		WebServer.callsigns.Add("pilot1");
		WebServer.callsigns.Add("taken1");
		RegisterPanelController register = Under<RegisterPanelController>();
		register.UILoadingPanel = new GameObject("Loading");
		register.gameObject.SetActive(true);

		register.PromptForCallsign();
		// The rules are checked in order: forbidden characters, then repeated special characters,
		// then a minimum of 6 characters, then the server's taken check.
		Assert.StartsWith("Callsign cannot have following characters", Typed("Ace_One"));
		register.PromptForCallsign();
		Assert.StartsWith("Callsign cannot have repeated special", Typed("A@ce@1"));
		register.PromptForCallsign();
		Assert.Equal("Callsign requires minimum 6 characters.", Typed("Ace"));
		register.PromptForCallsign();
		// "TAKEN1" matches "taken1" regardless of case, and the profile keeps its old callsign.
		Assert.StartsWith("This callsign is taken", Typed("TAKEN1"));
		Assert.Equal("Pilot1", GlobalPilotProfile.profileCallsign);
		register.PromptForCallsign();
		Assert.Equal("Your callsign has changed!", Typed("NewAce"));
		Assert.Equal("NewAce", GlobalPilotProfile.profileCallsign);
		Assert.Equal("NewAce", VelnodexCloud.GetString("profileCallsign"));
		Assert.Contains("newace", WebServer.callsigns);
		// The change registers the new name in lower case and releases the old one.
		Assert.DoesNotContain("pilot1", WebServer.callsigns);
	}

	[Fact]
	public void ProfileRegistersEmailAndPassword()
	{
		Fresh();
		GlobalPilotProfile.profileCallsign = "Pilot1";
		RegisterPanelController register = Under<RegisterPanelController>();
		register.UILoadingPanel = new GameObject("Loading");
		register.gameObject.SetActive(true);

		register.PromptForEmail();
		// An accepted email moves the box on to the password prompt.
		Assert.Equal("Please create a password", Typed("Me@Pilot.example"));
		// After a short password, PromptForPassword is called again to ask anew.
		Assert.StartsWith("Password requires minimum 6", Typed("abc"));
		register.PromptForPassword();
		Assert.StartsWith("Profile registered succesfully!", Typed("secret1"));
		WebServer.Call call = WebServer.Calls("DeviceRegister.php")[0];
		// The email is sent lower-cased.
		Assert.Equal("me@pilot.example", call["email"]);
		// Here the password goes out through StringEnc, unlike sign-up, where the server holds a
		// SHA-256.
		Assert.Equal(GlobalSecurity.StringEnc("secret1"), call["password"]);
		Assert.Equal("me@pilot.example", VelnodexCloud.GetString("profileEmail"));
		Assert.False(register.UILoadingPanel.activeSelf);
	}

	[Fact]
	public void DeviceCallsignIsRegisteredUnlessGuest()
	{
		Fresh();
		// The static start flag is reset so the component's start-up work runs again in this test.
		VelnodexCloudAPIAccess.application_started = false;
		VelnodexCloud.SetString("profileCallsign", "guest");
		Under<VelnodexCloudAPIAccess>().gameObject.SetActive(true);
		// 3.1 s lets the delayed start-up run.
		Host.Run(3.1f);
		Quiet();
		Assert.True(VelnodexCloudAPIAccess.application_started);
		// A "guest" callsign is never sent to the registry.
		Assert.Empty(WebServer.Calls("RegisterCallsign.php"));

		// The second half repeats with a real callsign; exactly one registration arrives, stored
		// in lower case.
		Fresh();
		VelnodexCloudAPIAccess.application_started = false;
		VelnodexCloud.SetString("profileCallsign", "Flyer1");
		Under<VelnodexCloudAPIAccess>().gameObject.SetActive(true);
		Host.Run(3.1f);
		Until(() => WebServer.Calls("RegisterCallsign.php").Count == 1);
		Assert.Contains("flyer1", WebServer.callsigns);
	}

	// The account save uploads the profile when it changes; signing in on a blank device loads it back.
	[Fact]
	public void AccountSaveThenLoadOnAFreshProfile()
	{
		Fresh();
		WebServer.AddAccount("me@pilot.example", GlobalSecurity.Sha256("secret1")).token = "tok";
		VelnodexCloudDataStorageManager.access_token = "tok";
		VelnodexCloud.SetInt("player_goldMedal_amount", 250);
		VelnodexCloud.SetFloat("profileMaxG", 5.5f);
		VelnodexCloud.SetString("profileCallsign", "Saver1");
		VelnodexCloudDataStorageManager storage = Under<VelnodexCloudDataStorageManager>();
		storage.enableAutoSave = true;
		storage.gameObject.SetActive(true);
		// 2.1 s lets the auto-save start; the wait then runs until the save reports success.
		Host.Run(2.1f);
		Until(() => PlayerPrefs.GetInt("WODSaveDataSucceed") == 1);
		Host.Run(2f);
		Quiet();
		// Two more seconds with nothing changed produce no second upload.
		Assert.Single(WebServer.Calls("AccountSaveData.php"));
		VelnodexCloud.SetInt("player_goldMedal_amount", 300);
		Host.Run(2f);
		// A changed value triggers the next upload.
		Until(() => WebServer.Calls("AccountSaveData.php").Count == 2);

		WebServer.Account account = WebServer.accounts["me@pilot.example"];
		// Fresh empties the server, so the saved account is put back to stand for the same server
		// seen from a blank device.
		Fresh();
		WebServer.accounts[account.email] = account;
		PlayerLoginPanelController login = LoginPanel("me@pilot.example", "secret1");
		login.gameObject.SetActive(true);
		login.btnSignIn_OnClick();
		Until(() => Application.loadedLevelName == "MainUI");
		// Signing in brought back the last uploaded values: 300, not 250.
		Assert.Equal(300, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.Equal(5.5f, VelnodexCloud.GetFloat("profileMaxG"));
		Assert.Equal("Saver1", GlobalPilotProfile.profileCallsign);
	}

	internal GameObject CloudManagers()
	{
		// One inactive object carries the access, save-restore and player-ID restore components,
		// and all three start together on activation.
		GameObject cloud = Under<VelnodexCloudAPIAccess>().gameObject;
		cloud.AddComponent<VelnodexCloudDataSaveRestoreManager>();
		cloud.AddComponent<GameCenterAutoDataRestore>();
		cloud.SetActive(true);
		return cloud;
	}

	[Fact]
	public void TransactionSaveThenAutoRestoreOnABlankDevice()
	{
		Fresh();
		GameObject cloud = CloudManagers();
		VelnodexCloud.SetInt("player_goldMedal_amount", 250);
		VelnodexCloud.SetFloat("profileMaxG", 5.5f);
		VelnodexCloud.SetString("profileCallsign", "Saver1");
		VelnodexCloud.SetString("squadron", "Hawks & Co");
		// Sent by the method name held in the static field, with a description of the save.
		cloud.SendMessage(VelnodexCloudAPIAccess.SaveTransactionData, "test save");
		Until(() => WebServer.Calls("SaveTransactionData.php").Count == 1);

		// Transaction saves are stored under "device:" plus the device ID.
		string[] saved = WebServer.saves["device:" + GlobalSecurity.DeviceID()];
		Fresh();
		// Carried across Fresh so the blank device finds its earlier save.
		WebServer.saves["device:" + GlobalSecurity.DeviceID()] = saved;
		cloud = CloudManagers();
		cloud.GetComponent<VelnodexCloudDataSaveRestoreManager>().btnAutoRestore_click();
		Assert.Equal("Data restored successfully.", Message());
		Assert.Equal(250, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(5.5f, VelnodexCloud.GetFloat("profileMaxG"));
		Assert.Equal("Saver1", VelnodexCloud.GetString("profileCallsign"));
		// An "&" in a value survives the round trip.
		Assert.Equal("Hawks & Co", VelnodexCloud.GetString("squadron"));
		// Fresh cleared the call log, so this one call is the save the game makes right after the
		// restore.
		Until(() => WebServer.Calls("SaveTransactionData.php").Count == 1);
		Assert.Equal("Save after restore", WebServer.Calls("SaveTransactionData.php")[0]["info"]);
	}

	[Fact]
	public void AutoRestoreFallsBackToThePlayerIdOrFails()
	{
		Fresh();
		// Only a save under the player ID exists, none under the device.
		WebServer.saves["player:G123"] = new[] { "{player_goldMedal_amount=70}", "{profileMaxG=4}", "{profileCallsign=Found1}" };
		GameObject cloud = CloudManagers();
		cloud.GetComponent<VelnodexCloudDataSaveRestoreManager>().btnAutoRestore_click();
		// With no player ID stored on the device, the restore has nothing to fall back to and
		// fails.
		Assert.StartsWith("Auto Data Restore Failed!", Message());

		GameCenterController.SavePlayerID("G123");
		cloud.GetComponent<VelnodexCloudDataSaveRestoreManager>().btnAutoRestore_click();
		Assert.Equal("Data restored successfully.", Message());
		Assert.Equal(70, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal("Found1", GlobalPilotProfile.profileCallsign);
		// The player ID is kept in the GCPlayerID pref.
		Assert.Equal("G123", PlayerPrefs.GetString("GCPlayerID"));
	}

	// A reply that does not parse leaves the device's data as it was, on either restore path; an
	// empty section is no fault.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RestoreThatDoesNotParseKeepsTheData(bool byPlayerId)
	{
		Fresh();
		string key = "device:" + GlobalSecurity.DeviceID();
		if (byPlayerId)
		{
			GameCenterController.SavePlayerID("G123");
			key = "player:G123";
		}
		VelnodexCloud.SetInt("player_goldMedal_amount", 40);
		// "fast" is not a number, so the whole restore is refused. The gold value that did parse
		// is not applied either.
		WebServer.saves[key] = new[] { "{player_goldMedal_amount=70}", "{profileMaxG=fast}", "{profileCallsign=Found1}" };
		VelnodexCloudDataSaveRestoreManager restore = CloudManagers().GetComponent<VelnodexCloudDataSaveRestoreManager>();
		restore.btnAutoRestore_click();
		Assert.StartsWith("Auto Data Restore Failed!", Message());
		// The device keeps its 40 gold.
		Assert.Equal(40, VelnodexCloud.GetInt("player_goldMedal_amount"));

		// Empty sections are accepted, and the gold section alone restores 70.
		WebServer.saves[key] = new[] { "{player_goldMedal_amount=70}", "{}", "{}" };
		restore.btnAutoRestore_click();
		Assert.Equal("Data restored successfully.", Message());
		Assert.Equal(70, GlobalPilotProfile.player_goldMedal_amount);
	}

	// A profile registered with an email and password and saved by its device: a restore by them finds
	// the saves and brings them back.
	[Fact]
	public void ProfileRestoresByEmailAndPassword()
	{
		Fresh();
		GameObject cloud = CloudManagers();
		GlobalPilotProfile.profileCallsign = "Back1";
		VelnodexCloud.SetString("profileCallsign", "Back1");
		VelnodexCloud.SetInt("player_goldMedal_amount", 40);
		// A device save must exist first for the registered profile to find.
		cloud.SendMessage(VelnodexCloudAPIAccess.SaveTransactionData, "Initial Game.");
		Until(() => WebServer.Calls("SaveTransactionData.php").Count == 1);
		RegisterPanelController register = Under<RegisterPanelController>();
		register.UILoadingPanel = new GameObject("Loading");
		register.gameObject.SetActive(true);
		register.PromptForEmail();
		Typed("Me@Pilot.example");
		Assert.StartsWith("Profile registered succesfully!", Typed("secret1"));
		// Local data is changed so the restore has something to bring back.
		GlobalPilotProfile.SetGoldAmount(0);
		VelnodexCloud.SetString("profileCallsign", "Other");
		GameObject restore = new GameObject("Restore");
		restore.SetActive(false);
		restore.transform.SetParent(cloud.transform);
		RestoreProfileController controller = restore.AddComponent<RestoreProfileController>();
		controller.UILoadingPanel = new GameObject("Loading");
		restore.SetActive(true);

		foreach (string password in new[] { "wrong1", "secret1" })
		{
			controller.PromptForRestoreProfile();
			box.btnYes.onClick.Invoke();
			Assert.Equal("Please type your registered email address", box.txtMessage.text);
			// Surrounding spaces and capitals still reach the registered profile.
			box.inputField.text = " Me@Pilot.example ";
			box.btnOK.onClick.Invoke();
			Assert.Equal("Please type your password", box.txtMessage.text);
			// The wrong password is tried first, then the right one; the loading panel is hidden
			// after both.
			string answer = Typed(password);
			Assert.False(controller.UILoadingPanel.activeSelf);
			if (password == "wrong1")
				Assert.StartsWith("Unable to find a profile", answer);
			else
				Assert.Equal("Data restored successfully.", answer);
		}
		// The values come from the device save made before registering.
		Assert.Equal(40, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal("Back1", GlobalPilotProfile.profileCallsign);
	}

	// The periodic save goes by day of year: a save stored on a later day number was last year's.
	[Fact]
	public void GameCenterSavesEveryFewDaysAcrossNewYear()
	{
		int today = DateTime.UtcNow.DayOfYear;
		// today % 366 + 1 is the next day number, wrapping 366 to 1; for example, day 365 gives
		// 366. A stored day equal to today means no save; any other stored day means one.
		foreach (int stored in new[] { today, today % 366 + 1 })
		{
			Fresh();
			PlayerPrefs.SetInt("last_save_time", stored);
			CloudManagers().AddComponent<GameCenterController>();
			// 5.1 s lets the periodic check run.
			Host.Run(5.1f);
			if (stored != today)
				Until(() => WebServer.Calls("SaveTransactionData.php").Count == 1);
			Quiet();
			Assert.Equal(stored == today ? 0 : 1, WebServer.Calls("SaveTransactionData.php").Count);
			// In both cases the stored day becomes today's.
			Assert.Equal(today, PlayerPrefs.GetInt("last_save_time"));
		}
	}

	[Fact]
	public void LeaderboardTakesTheTotalsAndListsTheRows()
	{
		Fresh();
		GameCenterController.SavePlayerID("G1");
		GlobalPilotProfile.profileCallsign = "Me1";
		GlobalPilotProfile.british_profile_rescues = 0;
		VelnodexCloud.SetInt("usa_profile_AA_Kills", 5);
		VelnodexCloud.SetInt("german_profile_AG_Kills", 2);
		VelnodexCloud.SetInt("usa_profile_rescues", 3);
		VelnodexCloud.SetInt("japan_profile_death", 1);
		// A second player's row, seeded to rank above this player.
		WebServer.leaderboard["G2"] = "G2,,Top1,50,0,0,0,0,0,0,0,50".Split(',');

		GameObject item = Host.NewPrefab("LeaderboardItem");
		LeaderboardPanelItemController row = item.AddComponent<LeaderboardPanelItemController>();
		// Every public field of the row controller gets its own Text child, so any text the panel
		// writes has a target.
		foreach (FieldInfo f in typeof(LeaderboardPanelItemController).GetFields())
		{
			Text text = new GameObject(f.Name).AddComponent<Text>();
			text.transform.SetParent(item.transform);
			f.SetValue(row, text);
		}
		LeaderboardPanelController board = Under<LeaderboardPanelController>();
		board.leaderboardPanelItem_prefab = item;
		board.leaderboardPanelDivider_prefab = Host.NewPrefab("LeaderboardDivider");
		board.leaderboardContentPanel = new GameObject("Content");
		board.gameObject.SetActive(true);
		Host.Step();

		board.SubmitLeaderboardData();
		Until(() => WebServer.Calls("LeaderboardAddData.php").Count == 1);
		// Seeded with 5 and 2 kills, 3 rescues and 1 death, the row's last column comes to 5 + 2 +
		// 3 − 1 = 9.
		Assert.Equal("G1,,Me1,5,2,0,1,0,0,0,3,9", string.Join(",", WebServer.leaderboard["G1"]));
		VelnodexCloud.SetInt("japan_profile_death", 30);
		// The second submission comes after 61 s of game time.
		Host.Run(61f);
		board.SubmitLeaderboardData();
		Until(() => WebServer.Calls("LeaderboardAddData.php").Count == 2);
		// With 30 deaths, the same sum is −20, stored as 0.
		Assert.Equal("0", WebServer.leaderboard["G1"][11]);   // a negative balance scores 0

		board.LoadLeaderboardData();
		Transform content = board.leaderboardContentPanel.transform;
		// The list arrives as four children: this player's row, a divider, then the ranked rows.
		Until(() => content.childCount == 4);
		LeaderboardPanelItemController own = content.GetChild(0).GetComponent<LeaderboardPanelItemController>();
		Assert.Equal("Me1", own.textCallsign.text);
		// The air-plus-ground column shows 5 + 2 = 7. Rank 2 is behind Top1, since this player's
		// score is now 0.
		Assert.Equal("7", own.textAir_GND_Kill.text);
		Assert.Equal("2", own.textRank.text);
		Assert.Null(content.GetChild(1).GetComponent<LeaderboardPanelItemController>());
		Assert.Equal("Top1", content.GetChild(2).GetComponent<LeaderboardPanelItemController>().textCallsign.text);
	}

	[Fact]
	public void PlaySignInNamesAGuestAndSignOutWipesTheDevice()
	{
		Fresh();
		GlobalDist.PlatformDistribution platform = GlobalDist.platDist;
		// The platform is switched for this test and put back before the last checks.
		GlobalDist.platDist = GlobalDist.PlatformDistribution.GOO;
		GlobalPilotProfile.profileCallsign = "Guest";
		AndroidGameCircleController circle = Under<AndroidGameCircleController>();
		circle.btnSignIn = new GameObject("SignIn");
		circle.btnSignOut = new GameObject("SignOut");
		circle.gameObject.SetActive(true);
		Host.Run(3.1f);
		// Before any sign-in, only the sign-in button shows.
		Assert.True(circle.btnSignIn.activeSelf);
		Assert.False(circle.btnSignOut.activeSelf);

		Prime31.PlayGameServices.TestSignIn("P77", "PlayName");
		circle.SendMessage("_authenticationSucceededEvent");	// the plug-in's event
		Host.Run(1f);
		Assert.True(circle.btnSignOut.activeSelf);
		Assert.Equal("P77", PlayerPrefs.GetString("GCPlayerID"));
		// The "Guest" callsign is replaced by the service's player name, and the ID is stored.
		Assert.Equal("PlayName", VelnodexCloud.GetString("profileCallsign"));

		circle.SendMessage("_signOut");
		// Yes confirms the sign-out; the stored player ID is then removed.
		box.btnYes.onClick.Invoke();
		GlobalDist.platDist = platform;
		Assert.False(Prime31.PlayGameServices.isSignedIn());
		Assert.False(PlayerPrefs.HasKey("GCPlayerID"));
	}

	AntiFraudManager FraudManager()
	{
		// The static flags are cleared so one test's result does not carry into the next.
		AntiFraudManager.flagVIP = AntiFraudManager.flagFraudDetect = false;
		AntiFraudManager manager = Under<AntiFraudManager>();
		manager.gameObject.SetActive(true);
		return manager;
	}

	[Fact]
	public void VipDeviceIsMarkedAndBannedDeviceSuspended()
	{
		Fresh();
		WebServer.vipDevices.Add(GlobalSecurity.DeviceID());
		// A fraud flag is set beforehand; VIP status clears it and shows no message.
		VelnodexCloud.SetFloat("flagFraudDetect", 1);
		FraudManager();
		Until(() => AntiFraudManager.flagVIP);
		Host.Run(0.1f);
		Assert.Equal(0f, VelnodexCloud.GetFloat("flagFraudDetect"));
		Assert.False(box.panel.activeSelf);

		Fresh();
		WebServer.bannedDevices.Add(GlobalSecurity.DeviceID());
		VelnodexCloud.SetInt("player_goldMedal_amount", 500);
		FraudManager();
		Assert.StartsWith("Your game account has been suspended!", Message());
		// A ban removes the stored gold, and No on the suspension message quits the game.
		Assert.False(VelnodexCloud.HasKey("player_goldMedal_amount"));
		box.btnNo.onClick.Invoke();
		Assert.True(Host.QuitRequested);
	}

	// A fraud flag raised on the device suspends the account, and still does at the next launch.
	[Fact]
	public void SuspensionOutlastsTheWipe()
	{
		Fresh();
		FraudManager();
		// The flag is raised after the manager has started, and the suspension still follows.
		AntiFraudManager.flagFraudDetect = true;
		Assert.StartsWith("Your game account has been suspended!", Message());

		// Prefs are kept while the static flags are cleared again, so the second suspension must
		// come from what the device stored.
		Fresh(false);
		FraudManager();
		Assert.StartsWith("Your game account has been suspended!", Message());
	}

	[Fact]
	public void BalancesAreReadBackFromTheStoreEveryFrame()
	{
		Fresh();
		VelnodexCloud.SetInt("player_goldMedal_amount", -500);
		VelnodexCloud.SetInt("player_silverMedal_amount", 40);
		Under<AntiArtMoneyCheat>().gameObject.SetActive(true);
		// Overwritten in memory; one frame later the value read back from the store replaces it.
		GlobalPilotProfile.player_goldMedal_amount = 99999;
		Host.Step();
		// The stored −500 comes back as 500.
		Assert.Equal(500, GlobalPilotProfile.player_goldMedal_amount);
		Assert.Equal(40, GlobalPilotProfile.player_silverMedal_amount);
	}

	[Fact]
	public void CrashReportsAskFirstThenSendAtMostTwoInFiveSeconds()
	{
		Fresh();
		CrashReporter reporter = Under<CrashReporter>();
		reporter.ReportURL = WebServer.Url + "CrashReporter/crashreport.php";
		reporter.gameObject.SetActive(true);
		Debug.LogException(new Exception("first"));
		// Without earlier consent, the first exception only marks the prompt as due, and nothing
		// is sent.
		Assert.True(reporter.ShouldPromptUserToEnable);
		Quiet();
		Assert.Empty(WebServer.Calls("crashreport.php"));

		Fresh();
		// Both prefs set: the player has been asked and has agreed.
		PlayerPrefs.SetInt("HasPromptedUserToEnableCrashReporting", 1);
		PlayerPrefs.SetInt("CrashReportingEnabled", 1);
		reporter = Under<CrashReporter>();
		reporter.ReportURL = WebServer.Url + "CrashReporter/crashreport.php";
		reporter.gameObject.SetActive(true);
		Under<CrashReporter>().gameObject.SetActive(true);   // a scene's second copy removes itself
		Host.Step();
		// Three exceptions at once, but only two reports go out.
		for (int i = 1; i <= 3; i++)
			Debug.LogException(new Exception("boom" + i));
		Until(() => WebServer.Calls("crashreport.php").Count == 2);
		Host.Run(1f);
		Quiet();
		// A second later there is still no third report.
		Assert.Equal(2, WebServer.Calls("crashreport.php").Count);
		// Once the window has passed, the next exception is sent, its body headed by the version
		// line.
		Host.Run(30f);
		Debug.LogException(new Exception("boom4"));
		Until(() => WebServer.Calls("crashreport.php").Count == 3);
		string body = WebServer.Calls("crashreport.php")[2].body;
		Assert.StartsWith("Version 1.0\n", body);
		Assert.Contains("Exception: boom4", body);
	}

	[Fact]
	public void NewerVersionOffersTheStorePage()
	{
		Fresh();
		// The server's version code 42 is above the local 41, so the player is offered the update.
		WebServer.generalInfo["WW2_WOD_VersionCode"] = "42";
		Global.gameBundleVersionCode = 41;
		GameVersionController version = Under<GameVersionController>();
		version.gameObject.SetActive(true);
		Assert.StartsWith("A newer version is now available.", Message());
		box.btnYes.onClick.Invoke();
		// Yes opens the store page after about a second.
		Host.Run(1.1f);
		Assert.Contains("https://play.google.com/store/apps/details?id=com.zalrevio.wingsofduty", Host.OpenedUrls);

		Global.gameBundleVersionCode = 42;
		version.checkGameVersion();
		// With equal codes the check still calls the server, but no message shows.
		Until(() => WebServer.Calls("GetGeneralInfo.php").Count == 2);
		Quiet();
		Assert.False(box.panel.activeSelf);
	}

	[Fact]
	public void DeviceIsRegisteredOutsideOnlinePlay()
	{
		Fresh();
		GlobalDist.gameDist = GlobalDist.GameDistribution.WW2;
		foreach (bool online in new[] { true, false })
		{
			// Online first, then offline, each with a new manager.
			Global.playOnlineMode = online;
			OwnershipManager owner = Under<OwnershipManager>();
			owner.DB_url = WebServer.Url;
			owner.gameObject.SetActive(true);
			Host.Run(0.5f);
		}
		Until(() => WebServer.Calls("RegisterDevice.php").Count == 1);
		Quiet();
		// Only the offline one registers the device.
		Assert.Single(WebServer.Calls("RegisterDevice.php"));
		WebServer.Call call = WebServer.Calls("RegisterDevice.php")[0];
		Assert.Equal("WW2", call["product"]);
		// The device ID sent is 64 characters long.
		Assert.Equal(64, call["deviceID"].Length);
	}

	[Fact]
	public void SupportMailCarriesTheIds()
	{
		Fresh();
		GlobalPilotProfile.profileCallsign = "Pilot1";
		CustomerSupportController support = Under<CustomerSupportController>();
		support.gameObject.SetActive(true);
		support.ContactSupport();
		// The prompt ends with the device ID.
		Assert.EndsWith("Device ID: " + GlobalSecurity.DeviceID(), box.txtMessage.text);
		box.btnYes.onClick.Invoke();
		// The mail link is unescaped before its parts are checked.
		string mail = Uri.UnescapeDataString(Host.OpenedUrls[0]);
		Assert.StartsWith("mailto:support@flightgame.example?subject=Callsign: Pilot1 [", mail);
		// The subject carries the callsign and ends with the device model and the game version.
		Assert.EndsWith("[" + SystemInfo.deviceModel + "] ver[" + Global.gameVersion + "]", mail);
	}
}
