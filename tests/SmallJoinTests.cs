/*
 * Five xUnit tests. Each builds a small scene through Host and the helpers of SensorTests,
 * MenuPanelTests, WebTests and StoreTests, drives it by calling handlers or running time, and
 * asserts on the visible result. xUnit makes a new instance for every test and calls Dispose after
 * it. The two fields therefore capture the gamepad flag and camera FOV when the instance is built,
 * before the test body changes them.
 */
using System;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Small joins: rocket and missile sides, gamepad zoom, first map open, forgot-password
// answer, Google prices and restore purchases.
public class SmallJoinTests : IDisposable
{
	// Settings these tests change, put back for the tests after them.
	readonly bool pad = GamePadMainController.gamePadAvailable;
	readonly float fov = CameraZoomController.currentFOV;

	public void Dispose()
	{
		GamePadMainController.gamePadAvailable = pad;
		CameraZoomController.currentFOV = fov;
		// The Google catalogue is static, so a price put there by one test would show up in the
		// store tests that run after it.
		GoogleIAB.catalogue.Clear();
	}

	[Fact]
	public void RocketsAndMissilesCarryTheSideOfTheirUnit()
	{
		Host.Reset();
		GameObject rocket = Host.NewPrefab("Rocket");
		rocket.AddComponent<SimRocket>();
		GameObject missile = Host.NewPrefab("Missile");
		missile.AddComponent<Rigidbody>();
		missile.AddComponent<FixedJoint>();
		missile.AddComponent<SimHeatSeekMissile>().trailRender = SensorTests.Child(missile, "Trail");
		GameObject plane = new GameObject("Plane");
		// The plane stays inactive while its parts are wired, so its components wake only after
		// the launcher and hanger hold their prefabs and rigidbody.
		plane.SetActive(false);
		plane.AddComponent<SimDamagablePart>().mySide = 2;
		Rigidbody rig = plane.AddComponent<Rigidbody>();
		rig.useGravity = false;
		SimRocketLauncher launcher = SensorTests.Child(plane, "Launcher").AddComponent<SimRocketLauncher>();
		launcher.goRocket = rocket;
		launcher.launchForce = 0;
		launcher.collidersToIgnore = new Collider[0];
		WeaponHanger hanger = SensorTests.Child(plane, "Pylon").AddComponent<WeaponHanger>();
		hanger.ordnance_prefab = missile;
		hanger.playerRigid = rig;
		plane.SetActive(true);
		// Run a little over a second before firing; the missile read afterwards is looked up under
		// the hanger, so it must have been hung by then.
		Host.Run(1.1f);

		launcher.FireWithTarget(null);
		// FindObjectsOfType also returns the SimRocket on the prefab itself, so the prefab is
		// filtered out; Single then requires exactly one fired rocket.
		SimRocket fired = Object.FindObjectsOfType<SimRocket>().Single(r => r.gameObject != rocket);
		// Both weapons are expected to take side 2 from the SimDamagablePart on the plane that
		// carries them.
		Assert.Equal(2f, fired.mySide);
		Assert.Equal(2f, hanger.GetComponentInChildren<SimHeatSeekMissile>().mySide);
	}

	[Fact]
	public void GamepadZoomNarrowsTheMainCamera()
	{
		Host.Reset();
		GamePadMainController.gamePadAvailable = true;
		GameObject camGo = new GameObject("Main Camera");
		// The MainCamera tag is what lets Camera.main find this camera.
		camGo.tag = "MainCamera";
		Camera cam = camGo.AddComponent<Camera>();
		camGo.AddComponent<CameraZoomController>();
		// With the gamepad flagged available, a zoom input of 1 is expected to bring the main
		// camera's field of view to 25 within 0.1 s.
		new GameObject("GamePad").AddComponent<GamePadMainGamePlayController>().zoom = 1f;
		Host.Run(0.1f);
		Assert.Equal(25f, cam.fieldOfView);
	}

	[Fact]
	public void FirstMapOpenAfterASpawnStartsTheAutopilot()
	{
		Host.Reset();
		MapCameraController map = MenuPanelTests.NewMap();
		// One step lets the map wake before the player exists, so the spawn comes after the map is
		// set up.
		Host.Step();
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.SetActive(false);
		GameObject plane = SensorTests.Child(player, "Aircraft");
		SimPlaneAutoPilot ap = plane.AddComponent<SimPlaneAutoPilot>();
		ap.simAircraft = SensorTests.Aircraft(plane, new Vector3(0f, 500f, 0f), 150f);
		ap.simAircraftControl = SensorTests.Controls(plane);
		player.SetActive(true);

		map.EnableMap();
		// Only opening the map is done between the spawn and this check, so that first opening is
		// what must switch the autopilot on.
		Assert.True(ap.activate_auto_pilot);
	}

	[Fact]
	public void ForgottenPasswordTypedWithCapitalsIsReset()
	{
		WebTests web = new WebTests();
		web.Fresh();
		// The account is stored in lower case and the address is typed with capitals below, so the
		// lookup is expected to ignore case.
		WebServer.AddAccount("me@pilot.example", "old");
		PlayerLoginPanelController login = web.LoginPanel("", "");
		login.gameObject.SetActive(true);

		login.btnForgotPassword_OnClick();
		// Typed answers the address prompt and returns the message shown to the player.
		Assert.StartsWith("Your password has been reset.", web.Typed("Me@Pilot.example"));
	}

	// Google lists the store's prices; restore asks billing for owned purchases: none is "no purchase
	// found", a paid one not yet consumed goes through the receipt check (which this build's key fails).
	[Fact]
	public void GoogleStoreShowsPricesAndRestoreAsksBillingForOwnedPurchases()
	{
		MessageBoxCaller box = StoreTests.NewScene();
		// The catalogue key is lower case while NewStore lists the first product as Gold1, so the
		// price is expected to be found regardless of case.
		GoogleIAB.catalogue["gold1"] = new GoogleSkuInfo { productId = "gold1", price = "$0.99" };
		IAP_Manager iap = StoreTests.NewStore(box, GlobalDist.PlatformDistribution.GOO);
		Assert.Equal("$0.99", iap.tier_price_texts[0].text);
		// 1000 and 200 are the first tier's grant and conversion limit as NewStore sets them.
		Assert.Equal("1000 G (+ 200 G convert limit)", iap.tier_grant_texts[0].text);

		iap.btnRestore_Purchase_clicked();
		// Restore first asks for confirmation; with nothing owned, pressing Yes must end with the
		// loading panel hidden again.
		box.btnYes.onClick.Invoke();
		Assert.False(iap.loadingPanel.activeSelf);
		Assert.Equal("Unable to restore purchase or no purchase found!", box.txtMessage.text);

		box.btnOK.onClick.Invoke();
		GoogleIAB.TestCompletePurchase(new GooglePurchase
		{
			productId = "gold1",
			orderId = "GPA.1234-5678-9012-34567",
			originalJson = "{\"productId\":\"gold1\"}",
			signature = Convert.ToBase64String(new byte[256]),
		});
		iap.btnRestore_Purchase_clicked();
		box.btnYes.onClick.Invoke();
		Assert.StartsWith("Illegal purchase reported.", box.txtMessage.text);
	}
}
