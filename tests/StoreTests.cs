/*
 * xUnit tests of the store, ads, free gold, promo codes, review prompt, offer bar and video
 * recorder, each on a fresh menu scene from NewScene. NewStore, NewAds, NewFreeGold and
 * NewRecorder build their object tree under an inactive root and wire its fields. They then
 * activate it and step Host once, so Awake and Start run with everything set. NewScene and
 * NewStore are internal because SmallJoinTests uses them too. Gold is read back through
 * VelnodexCloud, and outcomes are mostly checked through the message box text and which panels are
 * active.
 */
using System;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	// The menu scene: the game's persistent managers and the message box that the store's UI sits under.
	internal static MessageBoxCaller NewScene()
	{
		// Clearing the world and the saved values makes gold, ad indices and review state begin
		// empty in every test built on this scene.
		Host.Reset();
		PlayerPrefs.DeleteAll();
		GameObject cloud = new GameObject("Cloud");
		cloud.AddComponent<VelnodexCloudDataSaveRestoreManager>();
		cloud.AddComponent<VelnodexCloudAPI>();
		cloud.AddComponent<AntiArtMoneyCheat>();
		// The review prompt test depends on this value: the prompt stops once answered and returns
		// after the version is changed to 1.26.
		Global.gameVersion = "1.25";
		return MessageBoxTests.NewBox();
	}

	static GameObject Child(GameObject parent, string name)
	{
		// The new object stays active; whether it wakes is decided by its parent.
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	static int Gold()
	{
		// Gold is read from the saved cloud key, so it reflects what was actually stored.
		return VelnodexCloud.GetInt("player_goldMedal_amount");
	}

	// The store panel with the inspector's four products (three gold tiers and ads-free) and the
	// platform's billing controller under it.
	internal static IAP_Manager NewStore(MessageBoxCaller box, GlobalDist.PlatformDistribution platform)
	{
		// The distribution is static state shared with the code under test, and it picks the
		// billing controller below, so it is set before anything is built.
		GlobalDist.platDist = platform;
		GameObject go = Child(box.gameObject, "Store");
		go.SetActive(false);
		IAP_Manager iap = go.AddComponent<IAP_Manager>();
		// Four product IDs but only three grant entries: index 3 is ads-free, which gets a price
		// text but no grant text, hence the i < 3 check in the loop.
		iap.tier_ProductID = new[] { "Gold1", "Gold2", "Gold5", "AdsFree1" };
		iap.tier_grant = new[] { 1000, 2000, 5000 };
		iap.tier_grant_conv_limit = new[] { 200, 500, 2000 };
		iap.tier_price_texts = new Text[4];
		iap.tier_grant_texts = new Text[3];
		for (int i = 0; i < 4; i++)
		{
			iap.tier_price_texts[i] = Child(go, "Price" + i).AddComponent<Text>();
			if (i < 3)
				iap.tier_grant_texts[i] = Child(go, "Grant" + i).AddComponent<Text>();
		}
		iap.btnAdsFree = Child(go, "AdsFree").AddComponent<Button>();
		iap.btnRestoreAdsFree = Child(go, "RestoreAdsFree").AddComponent<Button>();
		iap.loadingPanel = Child(go, "Loading");
		// The loading panel starts hidden; the tests check that it is hidden again after each
		// answer.
		iap.loadingPanel.SetActive(false);
		GameObject billing = Child(go, "Billing");
		// Google gets a purchase controller and an event listener, both pointing back at the
		// store; any other distribution gets the Amazon controller.
		if (platform == GlobalDist.PlatformDistribution.GOO)
		{
			billing.AddComponent<Google_Android_IAP_Manager>().iapMan = iap;
			billing.AddComponent<Google_Android_IAP_Events>().iapManager = iap;
		}
		else
		{
			billing.AddComponent<AMAZON_IAP_Controller>().iapManager = iap;
		}
		go.SetActive(true);
		// This step runs the store's start-up, which fills the price and grant texts that the
		// tests read.
		Host.Step();
		return iap;
	}

	[Fact]
	public void GooglePurchaseIsRefusedAndOverLimitGoldIsNotOffered()
	{
		MessageBoxCaller box = NewScene();
		IAP_Manager iap = NewStore(box, GlobalDist.PlatformDistribution.GOO);

		// the store answers unpaid: the player is told, the loading panel goes away
		iap.btnPurchase_Tier1_clicked();
		Assert.False(iap.loadingPanel.activeSelf);
		Assert.True(box.panel.activeSelf);
		Assert.Equal("Unable complete purchase. Please try again later!", box.txtMessage.text);

		// gold that would pass the limit is not bought at all
		box.btnOK.onClick.Invoke();
		// Gold is set 1500 below the cap, and tier 2 grants 2000, which would pass it. The
		// purchase is refused before billing is asked, so the loading panel never stays up.
		GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount_limit - 1500);
		Host.Step();
		iap.btnPurchase_Tier2_clicked();
		Assert.StartsWith("Sorry! You cannot own more than", box.txtMessage.text);
		Assert.False(iap.loadingPanel.activeSelf);
	}

	[Fact]
	public void GooglePurchaseLetThroughIsConsumedAndFailsTheReceiptCheck()
	{
		MessageBoxCaller box = NewScene();
		NewStore(box, GlobalDist.PlatformDistribution.GOO);

		GoogleIAB.TestCompletePurchase(new GooglePurchase
		{
			productId = "gold1",
			orderId = "GPA.1234-5678-9012-34567",
			originalJson = "{\"productId\":\"gold1\"}",
			signature = Convert.ToBase64String(new byte[256]),
		});
		// After a little over two seconds the transaction record is expected to carry the CHEAT
		// prefix, the player gets the illegal purchase message, and no gold is added.
		Host.Run(2.1f);

		Assert.StartsWith("CHEAT:gold1 | GPA.1234", IAP_Manager.transactionData);
		Assert.StartsWith("Illegal purchase reported.", box.txtMessage.text);
		Assert.Equal(0, Gold());
		// A further 2.5 s checks that no gold arrives late either.
		Host.Run(2.5f);
		Assert.Equal(0, Gold());
	}

	[Fact]
	public void AmazonShowsPricesAndGrantsAPurchaseLetThrough()
	{
		MessageBoxCaller box = NewScene();
		SA_AmazonBillingManager store = SA_AmazonBillingManager.Instance;
		// The Amazon price is shown as the price and the currency code joined by a space: 0.99 and
		// USD give "0.99 USD".
		store.availableItems["gold1"] = new AmazonProductTemplate { Sku = "gold1", Price = "0.99", PriceCurrencyCode = "USD" };
		IAP_Manager iap = NewStore(box, GlobalDist.PlatformDistribution.AMA);

		Assert.Equal("0.99 USD", iap.tier_price_texts[0].text);
		Assert.Equal("1000 G (+ 200 G convert limit)", iap.tier_grant_texts[0].text);
		// The ads-free button is expected to be hidden on this distribution.
		Assert.False(iap.btnAdsFree.gameObject.activeSelf);

		// Tier 1's 1000 gold is granted, and the receipt ID and SKU are written into the
		// transaction record.
		store.TestCompletePurchase(new AMN_PurchaseResponse { Sku = "gold1", ReceiptId = "r1", Status = "SUCCESSFUL" });
		Host.Step();
		Assert.Equal(1000, Gold());
		Assert.StartsWith("You have purchased 1000 G(GOLD).", box.txtMessage.text);
		Assert.Contains("| r1 | gold1 |", IAP_Manager.transactionData);

		// the ads-free product turns ads off for good
		box.btnOK.onClick.Invoke();
		// The ads-free SKU grants no gold, so the total stays at 1000.
		store.TestCompletePurchase(new AMN_PurchaseResponse { Sku = "adsfree1", Status = "SUCCESSFUL" });
		Host.Step();
		Assert.Equal("Thanks for your purchase. All Ads are now disabled!", box.txtMessage.text);
		Assert.Equal(1000, Gold());
		// Clearing the in-memory flag and reloading settings shows that the purchase was saved.
		// The flag is cleared again because GlobalAds is static and the tests run in sequence.
		GlobalAds.disableAds = false;
		GlobalAds._LoadSettings();
		Assert.True(GlobalAds.disableAds);
		GlobalAds.disableAds = false;
	}

	[Theory]
	[InlineData(GlobalDist.PlatformDistribution.GOO)]
	[InlineData(GlobalDist.PlatformDistribution.AMA)]
	public void RestorePurchasesAnswersThePlayer(GlobalDist.PlatformDistribution platform)
	{
		MessageBoxCaller box = NewScene();
		IAP_Manager iap = NewStore(box, platform);
		// the purchase updates that Amazon answers at start-up are only logged
		if (platform == GlobalDist.PlatformDistribution.AMA)
			SA_AmazonBillingManager.Instance.GetProductUpdates();
		// No box is open before the player asks to restore.
		Assert.False(box.panel.activeSelf);

		iap.btnRestore_Purchase_clicked();
		// Restore first asks for confirmation with a Yes button.
		Assert.True(box.btnYes.gameObject.activeSelf);
		box.btnYes.onClick.Invoke();
		// On both distributions, with nothing owned, the answer is the same "no purchase found"
		// message.
		Host.Step();

		Assert.False(iap.loadingPanel.activeSelf);
		Assert.True(box.panel.activeSelf);
		Assert.Equal("Unable to restore purchase or no purchase found!", box.txtMessage.text);
	}

	// Two ad networks under the ads panel, as the scene lists them.
	static ShowAds NewAds(MessageBoxCaller box)
	{
		// Network a is listed for both kinds of ad and b only for rewarded video. Rewarded video
		// therefore alternates between two networks, while fullscreen uses one.
		GameObject go = Child(box.gameObject, "Ads");
		go.SetActive(false);
		ShowAds ads = go.AddComponent<ShowAds>();
		GameObject a = Child(go, "UnityAdsA");
		GameObject b = Child(go, "UnityAdsB");
		a.AddComponent<UnityAdsManager>();
		b.AddComponent<UnityAdsManager>();
		ads.AdsNetworks_RewardVideo = new[] { a, b };
		ads.AdsNetworks_Fullscreen = new[] { a };
		go.SetActive(true);
		Host.Step();
		return ads;
	}

	[Fact]
	public void RewardedVideoPaysOnlyWhenFinishedAndNetworksTakeTurns()
	{
		MessageBoxCaller box = NewScene();
		ShowAds ads = NewAds(box);

		Advertisement.TestSetAds(true, ShowResult.Skipped);
		ads.ShowRewardedVideo();
		Host.Step();
		Assert.Equal(0, Gold());
		Assert.Equal(1, PlayerPrefs.GetInt("LastAdsNetworkVideoIndex"));

		// A finished video pays 10 gold, and with two reward networks the index after 1 goes back
		// to 0.
		Advertisement.TestSetAds(true, ShowResult.Finished);
		ads.ShowRewardedVideo();
		Host.Step();
		Assert.Equal(10, Gold());
		Assert.Equal("You've got 10 Gs.", box.txtMessage.text);
		Assert.Equal(0, PlayerPrefs.GetInt("LastAdsNetworkVideoIndex"));

		// When no ad is ready, the player gets a message and gold stays at 10.
		Advertisement.TestSetAds(false, ShowResult.Failed);
		ads.ShowRewardedVideo();
		Assert.StartsWith("Sorry! Advertisement is temporary not ready.", box.txtMessage.text);
		Assert.Equal(10, Gold());
	}

	[Fact]
	public void FullScreenAdGivesXPOrSaysItIsNotReady()
	{
		MessageBoxCaller box = NewScene();
		ShowAds ads = NewAds(box);

		Advertisement.TestSetAds(true, ShowResult.Finished);
		ads.ShowFullscreenAds();
		// A finished fullscreen ad pays 50 XP, stored under the silver medal key.
		Assert.Equal("You've got 50 XPs.", box.txtMessage.text);
		Assert.Equal(50, VelnodexCloud.GetInt("player_silverMedal_amount"));

		Advertisement.TestSetAds(false, ShowResult.Failed);
		ads.ShowFullscreenAds();
		Assert.StartsWith("Sorry! Advertisements are not ready to show yet.", box.txtMessage.text);
	}

	static FreeGoldManager NewFreeGold(MessageBoxCaller box)
	{
		GameObject go = Child(box.gameObject, "FreeGold");
		go.SetActive(false);
		FreeGoldManager free = go.AddComponent<FreeGoldManager>();
		free.LikeUsOnFB_button = Child(go, "Like");
		free.ReviewAppstore_button = Child(go, "Review");
		free.FB_Post_button = Child(go, "Post");
		free.uiLoadingPanel = Child(go, "Loading");
		free.uiLoadingPanel.SetActive(false);
		// The cloud manager is found by the name NewScene gave it, so NewScene must run first.
		free.velnodexCloudManager = GameObject.Find("Cloud");
		go.SetActive(true);
		Host.Step();
		return free;
	}

	[Fact]
	public void FreeGoldRewardsReviewPostAndLikeOnceEach()
	{
		MessageBoxCaller box = NewScene();
		FreeGoldManager free = NewFreeGold(box);

		// Rewards of 10, 20 and 30 add up to the 60 gold checked below.
		free.ReviewOnAppStore(10);
		Host.Step();
		free.PostOnWall(20);
		Host.Step();
		free.LikeUsOnFacebook(30);
		Assert.Equal(60, Gold());
		Assert.False(free.ReviewAppstore_button.activeSelf);
		// After more than a second, the store page, a feed dialog and the page URL are expected
		// among the opened URLs.
		Host.Run(1.1f);
		Assert.Contains(FreeGoldManager.APPSTORE_URL, Host.OpenedUrls);
		Assert.Contains(Host.OpenedUrls, u => u.StartsWith("http://www.facebook.com/dialog/feed?"));
		Assert.Contains(FreeGoldManager.FACEBOOK_PAGE_APP_URL, Host.OpenedUrls);

		// the menu opened again: all three buttons stay hidden
		UnityEngine.Object.Destroy(free.gameObject);
		Host.Step();
		free = NewFreeGold(box);
		Assert.False(free.ReviewAppstore_button.activeSelf);
		Assert.False(free.FB_Post_button.activeSelf);
		Assert.False(free.LikeUsOnFB_button.activeSelf);
	}

	/// <summary>
	/// Opens the promo prompt, checks its 20 character limit, types the code and presses OK. It
	/// then steps Host until the loading panel closes or ten wall-clock seconds pass, and returns
	/// the message shown; the deadline keeps a request that never answers from stalling the test.
	/// </summary>
	static string Claim(MessageBoxCaller box, FreeGoldManager free, string code)
	{
		free.PromoCode();
		Assert.Equal(20, box.inputField.characterLimit);
		box.inputField.text = code;
		box.btnOK.onClick.Invoke();
		DateTime end = DateTime.Now.AddSeconds(10);
		do
			Host.Step();
		while (free.uiLoadingPanel.activeSelf && DateTime.Now < end);
		return box.txtMessage.text;
	}

	[Fact]
	public void PromoCodeClaimAddsTheServersGold()
	{
		MessageBoxCaller box = NewScene();
		FreeGoldManager free = NewFreeGold(box);
		// The cloud API is pointed at the local test server, and GIFT is registered there as worth
		// 500.
		WebServer.Reset();
		VelnodexCloudAPI.URL = WebServer.Url;
		WebServer.promoCodes["GIFT"] = 500;

		Assert.Equal("Congrats! You have redeemed 500 G.", Claim(box, free, "GIFT"));
		Assert.Equal(500, Gold());
	}

	[Fact]
	public void PromoCodeOutOfRangeUnknownOrFailedGivesNoGold()
	{
		MessageBoxCaller box = NewScene();
		FreeGoldManager free = NewFreeGold(box);
		WebServer.Reset();
		VelnodexCloudAPI.URL = WebServer.Url;
		// 100001 and 0 are both answered with the over-limit message, so both lie outside the
		// accepted range.
		WebServer.promoCodes["BIG"] = 100001;
		WebServer.promoCodes["ZERO"] = 0;

		Assert.StartsWith("Invalid PromoCode. Redeem over limit.", Claim(box, free, "BIG"));
		Assert.StartsWith("Invalid PromoCode. Redeem over limit.", Claim(box, free, "ZERO"));
		// A second claim of BIG is expected to get the plain invalid message rather than the
		// over-limit one.
		Assert.Equal("Invalid PromoCode. Please try again.", Claim(box, free, "BIG"));
		VelnodexCloudAPI.URL = "http://127.0.0.1:1/";	// nothing listens there
		// A request that cannot connect is reported as a redeem failure; across all four claims no
		// gold is added.
		Assert.StartsWith("Failed to redeem your PromoCode", Claim(box, free, "GIFT"));
		Assert.Equal(0, Gold());
		// The API URL is static, so it is pointed back at the test server for the tests that
		// follow.
		VelnodexCloudAPI.URL = WebServer.Url;
	}

	[Fact]
	public void DailyPanelOpensOnFirstShareAndFifthAdWatch()
	{
		NewScene();
		GameObject go = new GameObject("Daily");
		DailyLimitCounter daily = go.AddComponent<DailyLimitCounter>();
		daily.dailyPanel = Child(go, "Panel");
		daily.dailyPanel.SetActive(false);

		// Four ad watches leave the panel shut and the fifth opens it; a single share opens it
		// straight away.
		for (int i = 0; i < 4; i++)
			daily.AdWatchClicked();
		Assert.False(daily.dailyPanel.activeSelf);
		daily.AdWatchClicked();
		Assert.True(daily.dailyPanel.activeSelf);

		daily.dailyPanel.SetActive(false);
		daily.ShareFbClicked();
		Assert.True(daily.dailyPanel.activeSelf);
	}

	[Fact]
	public void ReviewPromptPaysOnYesAndStopsAskingForThisVersion()
	{
		MessageBoxCaller box = NewScene();
		GlobalDist.platDist = GlobalDist.PlatformDistribution.GOO;
		GameReviewController review = Child(box.gameObject, "Review").AddComponent<GameReviewController>();
		Host.Step();

		review.checkReview();	// the first call of an app run is skipped
		review.checkReview();
		Assert.True(box.btnYes.gameObject.activeSelf);
		Assert.Contains("earn 10 GOLDs", box.txtMessage.text);
		// Yes pays 10 gold and opens the Play store page once Host has run past a second.
		box.btnYes.onClick.Invoke();
		Host.Run(1.1f);
		Assert.Equal(10, Gold());
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.zalrevio.wingsofduty" }, Host.OpenedUrls);

		// Asked again in the same version, no box appears; after the version changes, the prompt
		// returns.
		review.checkReview();
		Assert.False(box.panel.activeSelf);
		Global.gameVersion = "1.26";
		review.checkReview();
		Assert.True(box.panel.activeSelf);
	}

	[Fact]
	public void OfferBarOpensTheStoreOfTheDistribution()
	{
		NewScene();
		SummaryPanelBottomOfferBarController bar = new GameObject("Bar").AddComponent<SummaryPanelBottomOfferBarController>();
		GlobalDist.platDist = GlobalDist.PlatformDistribution.GOO;
		bar.btnModel3_click();
		GlobalDist.platDist = GlobalDist.PlatformDistribution.IOS;
		bar.btnModel3_click();
		GlobalDist.platDist = GlobalDist.PlatformDistribution.AMA;
		bar.btnModel3_click();
		// Three clicks open only two URLs, Google then Amazon, so the iOS click opens nothing
		// here.
		Assert.Equal(2, Host.OpenedUrls.Count);
		Assert.StartsWith("https://play.google.com/", Host.OpenedUrls[0]);
		Assert.StartsWith("https://www.amazon.com/", Host.OpenedUrls[1]);
	}

	static EveryPlayController NewRecorder(MessageBoxCaller box, out PauseRecorderController pause)
	{
		GameObject go = Child(box.gameObject, "Recorder");
		go.SetActive(false);
		EveryPlayController rec = go.AddComponent<EveryPlayController>();
		rec.btnStartStopButtonImage = Child(go, "StartStop").AddComponent<Image>();
		rec.btnStartStopButtonText = Child(go, "Label").AddComponent<Text>();
		rec.buttonEditVideo = Child(go, "Edit").AddComponent<Button>();
		rec.buttonShareVideo = Child(go, "Share").AddComponent<Button>();
		rec.toggTurnOnFaceCam = Child(go, "FaceCam");
		pause = go.AddComponent<PauseRecorderController>();
		pause.recorderPause = Child(go, "Pause").AddComponent<Button>();
		pause.recorderResume = Child(go, "Resume").AddComponent<Button>();
		go.SetActive(true);
		Host.Step();
		return rec;
	}

	[Fact]
	public void RecorderStartsWithFaceCamPausesResumesAndStops()
	{
		MessageBoxCaller box = NewScene();
		Everyplay.TestSetSupport(true, true);
		GlobalEveryplay.isAutoStartRecorder = 0;
		GlobalEveryplay.isAutoStartFacecam = 1;
		GlobalEveryplay._SaveSettings();
		PauseRecorderController pause;
		EveryPlayController rec = NewRecorder(box, out pause);
		Assert.False(rec.buttonShareVideo.gameObject.activeSelf);	// shown in MainUI only
		Assert.Equal("START\nRecorder", rec.btnStartStopButtonText.text);

		rec.btnStartStopRecordVideo_Click();
		// After 2.1 s, recording and the face cam session are both running and the button shows
		// its red stop state.
		Host.Run(2.1f);
		Assert.True(Everyplay.IsRecording());
		Assert.True(Everyplay.FaceCamIsSessionRunning());
		Assert.Equal("STOP\nRecorder", rec.btnStartStopButtonText.text);
		Assert.Equal(Color.red, rec.btnStartStopButtonImage.color);
		// The face cam toggle is hidden while recording and shown again after stopping.
		Assert.False(rec.toggTurnOnFaceCam.activeSelf);
		Assert.True(pause.recorderPause.gameObject.activeSelf);

		// Pause and resume swap which of the two buttons is visible.
		pause.onclick_Pause();
		Assert.True(pause.recorderResume.gameObject.activeSelf);
		Assert.False(pause.recorderPause.gameObject.activeSelf);
		pause.onclick_Resume();
		Assert.True(pause.recorderPause.gameObject.activeSelf);

		rec.btnStartStopRecordVideo_Click();
		Host.Step();
		Assert.False(Everyplay.IsRecording());
		Assert.False(Everyplay.FaceCamIsSessionRunning());
		Assert.Equal("START\nRecorder", rec.btnStartStopButtonText.text);
		Assert.True(rec.toggTurnOnFaceCam.activeSelf);
	}

	[Fact]
	public void RecorderTellsThePlayerWhenRecordingIsNotSupported()
	{
		MessageBoxCaller box = NewScene();
		Everyplay.TestSetSupport(false, false);
		try
		{
			PauseRecorderController pause;
			EveryPlayController rec = NewRecorder(box, out pause);
			rec.btnStartStopRecordVideo_Click();
			Assert.StartsWith("Unable to start recorder.", box.txtMessage.text);
			Assert.False(Everyplay.IsRecording());
		}
		finally
		{
			// Everyplay's support state is static, so it is switched back on even when an
			// assertion fails, for the tests that follow.
			Everyplay.TestSetSupport(true, false);
		}
	}
}
