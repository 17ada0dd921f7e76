/*
 * Tests weapon, damage, wreck, lobby and room scripts by building small scenes in a simulated
 * Unity host and moving its clock forward. Each test first calls Host.Reset. It then builds
 * inactive objects with the helpers below, wires their fields, activates them, and advances time
 * with Host.Step or Host.Run before asserting. Ear stands in for any receiver and records the
 * messages that the tested scripts send by name. Tests that change static globals such as player
 * side, difficulty or network flags save them first and restore them in a finally block, so later
 * tests start from the same values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The small weapon, damage, wreck, lobby and room scripts that had no test yet.
public class CombatMoreTests
{
	// What an object hears from the game.
	public class Ear : MonoBehaviour
	{
		/// <summary>
		/// Messages are stored in the order they arrive and duplicates are kept, so tests that
		/// compare the whole list also check the order and how many times each message came.
		/// </summary>
		public List<string> got = new List<string>();
		/// <summary>
		/// These handlers are private; SendMessage and BroadcastMessage still reach them, because
		/// they look methods up by name.
		/// </summary>
		void RotorFailed() { got.Add("RotorFailed"); }
		void EngineFailed() { got.Add("EngineFailed"); }
		void PlayerDestroyed() { got.Add("PlayerDestroyed"); }
		void Explode_REMOTE() { got.Add("Explode_REMOTE"); }
		void ReportDeath() { got.Add("ReportDeath"); }
		/// <summary>
		/// Stores the part name with a "Sync" prefix so that tests can tell which control surface
		/// was reported.
		/// </summary>
		void PlaneDamageSyncNET(string part) { got.Add("Sync" + part); }
		/// <summary>
		/// Stores the text itself rather than the method name, so a test can compare the exact
		/// warning.
		/// </summary>
		void showText(string t) { got.Add(t); }
		void SetHome(Transform t) { got.Add("SetHome"); }
		void CreateNewRoom() { got.Add("CreateNewRoom"); }
		void RefreshRoomList() { got.Add("RefreshRoomList"); }
		void GameStop() { got.Add("GameStop"); }
	}

	/// <summary>
	/// A root object starts inactive so that all its components can be added and wired before they
	/// wake on SetActive(true). A child stays active itself but is inactive in the hierarchy until
	/// its root is activated. Passing false to SetParent makes pos a local offset from the parent.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default(Vector3), int layer = 0)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.SetParent(parent.transform, false);
		else go.SetActive(false);
		go.transform.localPosition = pos;
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// A box size of 0 or less adds no collider; the plane in the first test uses this so that its
	/// rigidbody has nothing to collide with.
	/// </summary>
	static Rigidbody Body(GameObject go, Vector3 velocity, bool gravity = false, float box = 1f)
	{
		Rigidbody rb = go.AddComponent<Rigidbody>();
		rb.useGravity = gravity;
		rb.velocity = velocity;
		if (box > 0f) go.AddComponent<BoxCollider>().size = Vector3.one * box;
		return rb;
	}

	// Flat ground (8) or water (4), 4 km across, its top at y = 0.
	static void Slab(int layer)
	{
		GameObject go = new GameObject("Slab");
		go.layer = layer;
		go.transform.position = new Vector3(0, -5, 0);
		// The box is centred 5 below the origin and is 10 high, so its top face lies at y = 0.
		go.AddComponent<BoxCollider>().size = new Vector3(4000, 10, 4000);
	}

	// A damageable unit of a side.
	static SimDamagablePart Unit(GameObject go, float side)
	{
		SimDamagablePart part = go.AddComponent<SimDamagablePart>();
		part.mySide = side;
		return part;
	}

	/// <summary>
	/// Advances past the spawn grace time with a 0.1 s margin, so that damage sent afterwards falls
	/// outside that window.
	/// </summary>
	static void Live() { Host.Run(Global.spawnGraceDamageTime + 0.1f); }

	// The in-flight HUD as an aircraft's controls set it up.
	static AdvancedTouchControlController Hud()
	{
		var hud = Prefabs.Hud();
		// The control manager is found after the HUD prefab is built, so it must exist once that
		// prefab is in the scene.
		Object.FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.AIRCRAFT);
		return hud;
	}

	[Fact]
	public void GravityBulletLeavesAtAircraftSpeedFallsAndHitsWithItsSide()
	{
		Host.Reset();
		GlobalGraphics.simplifyGraphic = 0;
		// The target sits 600 ahead on side 2 with a 30-wide box, so rounds fired straight ahead
		// from the origin pass through it.
		GameObject t = Obj("Target", null, new Vector3(0, 0, 600));
		t.AddComponent<BoxCollider>().size = Vector3.one * 30;
		var target = Unit(t, 2);
		t.SetActive(true);
		Live();
		GameObject bullet = Host.NewPrefab("GravityBullet");
		// The bullet uses gravity and a trigger collider, so it drops while flying and registers
		// hits without bouncing.
		Body(bullet, Vector3.zero, true, 0.5f).GetComponent<BoxCollider>().isTrigger = true;
		var sb = bullet.AddComponent<SimBulletGravity>();
		sb.isExplosive = false;
		sb.damage = 10;
		sb.splashOnMetal = Host.NewPrefab("MetalSplash");
		bullet.AddComponent<SimBulletTracerController>().goTracer = Obj("Tracer", bullet);
		// The tracer starts hidden so that the test can count how many rounds the tracer
		// controller switches on.
		bullet.transform.Find("Tracer").gameObject.SetActive(false);
		GameObject plane = Obj("Plane");
		GameObject gunGo = Obj("Gun", plane);
		var gun = gunGo.AddComponent<SimMachineGun>();
		gun.goBullet = bullet;
		gun.bulletOutAtMuzzle = false;
		// The aircraft moves at 200 along z; the 1020 expected later is this speed plus the 820
		// that the gun itself adds.
		gun.aircraftRig = Body(plane, new Vector3(0, 0, 200), false, 0f);
		gun.collidersToIgnore = new Collider[0];
		plane.SetActive(true);
		Host.Step();

		// Three shots 0.12 s apart give three rounds in flight at once.
		for (int i = 0; i < 3; i++)
		{
			gunGo.SendMessage("Fire");
			Host.Run(0.12f);
		}
		SimBulletGravity[] flying = Object.FindObjectsOfType<SimBulletGravity>();
		Assert.Equal(3, flying.Length);
		Assert.Single(flying, b => b.transform.Find("Tracer").gameObject.activeSelf);   // every third round
		Vector3 v = flying[0].GetComponent<Rigidbody>().velocity;
		Assert.Equal(1020f, v.z, 0);
		Assert.True(v.y < 0f);   // dropping
		// One more second is enough for all three rounds to reach the target 600 away and be
		// removed. Health going from 100 to 70 means that each of the three non-explosive rounds
		// dealt its 10 damage.
		Host.Run(1f);
		Assert.Empty(Object.FindObjectsOfType<SimBulletGravity>());
		Assert.Equal(70f, target.health);
		Assert.Equal(1, target.lastDamageBySide);
	}

	[Fact]
	public void GunSlotForwardsTriggerAnimatesBarrelNoticesReloadAndShowsDescs()
	{
		Host.Reset();
		var hud = Hud();
		Text status = Object.FindObjectOfType<StatTextManager>().textStatText;
		GameObject player = Obj("Player");
		player.tag = "Player";
		GameObject wm = Obj("Weapons", player);
		GameObject all = Obj("AllGuns", wm);
		var fwd = all.AddComponent<AllGunForwarder>();
		fwd.weaponDesc = "ALL";
		GameObject cannon = Obj("Cannon", wm);
		fwd.weapons = new[] { cannon };
		var guns = cannon.AddComponent<MultipleGunShootManager>();
		// At 30 rounds a minute one shot takes 60 / 30 = 2 s to reload, which is also the period
		// that the reload notice waits for.
		guns.fullLoad = 5;
		guns.fireRatePerMinute = 30;
		guns.weaponDesc = "37mm";
		GameObject barrel = Obj("Barrel", cannon);
		guns.Weapons = new[] { barrel };
		Animation anim = barrel.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "recoil", length = 1f };
		barrel.AddComponent<PlayAnimationWhenFire>();
		cannon.AddComponent<ReloadNotificationEachBulletFire>().multipleGunShoot = guns;
		GameObject off = Obj("Off", wm);
		off.AddComponent<WeaponOff>();
		WeaponsManager man = wm.AddComponent<WeaponsManager>();
		man.Weapons = new[] { all, off };
		man.Gunsights = new GameObject[0];
		man.AIGunnersToDisable = new AIGunner[0];
		man.tapFires = new GameObject[0];
		player.SetActive(true);
		Host.Run(2.1f);   // the gun is ready after 60 / 30 s

		// A hold, one frame and a release fire exactly one round, so the load falls from 5 to 4.
		wm.SendMessage("TouchHold", "tapFire");
		Host.Step();
		wm.SendMessage("TouchRelease", "tapFire");
		Assert.Equal(4, guns.count);
		Assert.True(anim.isPlaying);
		Assert.Equal("37mm x 4", hud.textWEAPON.text);
		Host.Run(0.6f);
		Assert.Equal("ALL", hud.textWEAPON.text);   // the slot's own desc, half a second later
		Assert.DoesNotContain("Main Gun Reloaded", status.text);
		// 0.6 s plus 1.5 s puts the clock 2.1 s after the shot, past the 2 s reload.
		Host.Run(1.5f);
		Assert.Contains("Main Gun Reloaded", status.text);   // one reload period after the shot
		// Tapping the weapon key moves to the next slot in man.Weapons, which is the WeaponOff
		// object.
		wm.SendMessage("TouchTap", "tapWeapon");
		Assert.Equal("OFF", hud.textWEAPON.text);
	}

	[Fact]
	public void HeliBelowTwentyPercentBurnsLosesARotorThenAnEngine()
	{
		Host.Reset();
		GameObject heli = Obj("Heli");
		var part = Unit(heli, 2);
		var hd = heli.AddComponent<SimHeliDamage>();
		hd.simDamagable = part;
		hd.smokeFlames = new[] { Host.NewPrefab("Smoke") };
		Ear rotor = Obj("Rotor", heli).AddComponent<Ear>(), engine = Obj("Engine", heli).AddComponent<Ear>();
		hd.rotors = new[] { rotor.gameObject };
		hd.engines = new[] { engine.gameObject };
		heli.SetActive(true);
		Live();

		// 85 enemy damage takes health from 100 to 15, which is below 20 %, yet no failure
		// follows.
		heli.SendMessage("Damage", new Vector2(85, 1));
		Host.Run(0.2f);
		Assert.Empty(rotor.got);   // the heli was whole when hit
		heli.SendMessage("Damage", new Vector2(1, 2));   // own side
		Host.Run(0.2f);
		Assert.Empty(rotor.got);
		Assert.Equal(15f, part.health);
		// The next enemy hit lands while health is already under 20 %, so the rotor fails and a
		// smoke copy is made as a child.
		heli.SendMessage("Damage", new Vector2(1, 1));
		Assert.Equal(new[] { "RotorFailed" }, rotor.got);
		Assert.NotNull(heli.transform.Find("Smoke(Clone)"));
		Host.Run(4.5f);
		Assert.Empty(engine.got);
		Host.Run(5f);
		Assert.Equal(new[] { "EngineFailed" }, engine.got);   // 5 to 9 s after the rotor
		// Health was 14 after this hit, so at least three burn ticks have been applied by now.
		Assert.True(part.health <= 11f);   // 1 % a tick while it burns
	}

	static SimPlaneDamageControlSystem ControlledPlane(out Ear ear)
	{
		// The HUD is built first so that the damage texts have a status line to write to.
		Hud();
		GameObject plane = Obj("Plane");
		Body(plane, new Vector3(0, 0, 100));
		// The plane is on side 1, so the side 2 damage in the tests counts as enemy fire.
		Unit(plane, 1);
		SimAircraftControl ctl = plane.AddComponent<SimAircraftControl>();
		ctl.enabled = false;   // its flight model is not part of this job
		var dc = plane.AddComponent<SimPlaneDamageControlSystem>();
		dc.aircraftControl = ctl;
		SimAirfoil[] foils = new SimAirfoil[4];
		string[] names = { "AilL", "AilR", "Elevator", "Rudder" };
		for (int i = 0; i < 4; i++)
		{
			foils[i] = Obj(names[i], plane).AddComponent<SimAirfoil>();
			foils[i].enabled = false;
		}
		ctl.ailLeft = foils[0];
		ctl.ailRight = foils[1];
		ctl.eleLeft = foils[2];
		ctl.rudder = foils[3];
		// Each render list holds the airfoil's own object, so a broken surface is the object that
		// gets hidden.
		dc.ail_left_renders = new[] { foils[0].gameObject };
		dc.ail_right_renders = new[] { foils[1].gameObject };
		dc.ele_renders = new[] { foils[2].gameObject };
		dc.rud_renders = new[] { foils[3].gameObject };
		ear = plane.AddComponent<Ear>();
		plane.SetActive(true);
		Live();
		return dc;
	}

	[Fact]
	public void LowHealthBreaksControlSurfacesOffUntilRepair()
	{
		Host.Reset();
		bool noHud = GlobalNetwork.isNoHUD;
		// The HUD flag is cleared so that the damage texts are written; the finally block puts the
		// old value back.
		GlobalNetwork.isNoHUD = false;
		try
		{
			Ear ear;
			var dc = ControlledPlane(out ear);
			SimAircraftControl ctl = dc.aircraftControl;
			// Kept in the same order as names and texts below, with the elevator last because it
			// is checked on its own.
			SimAirfoil[] foils = { ctl.ailLeft, ctl.ailRight, ctl.rudder, ctl.eleLeft };
			// Two hits of 12 leave 76 %, which the next assertion shows is still too high for any
			// break.
			for (int i = 0; i < 2; i++)
			{
				dc.SendMessage("Damage", new Vector2(12, 2));
				Host.Run(0.15f);
			}
			Assert.Empty(ear.got);   // 76 % and up: nothing breaks
			// Eight more hits of 8 bring health down to 12 %.
			for (int i = 0; i < 8; i++)
			{
				dc.SendMessage("Damage", new Vector2(8, 2));
				Host.Run(0.15f);
			}
			Host.Run(2f);
			string[] names = { "LeftAil", "RightAil", "Rudder" }, texts = { "Left aileron", "Right aileron", "Rudder" };
			SimAirfoil[] now = { ctl.ailLeft, ctl.ailRight, ctl.rudder };
			string hud = Object.FindObjectOfType<StatTextManager>().textStatText.text;
			// Which surfaces break is not fixed, so each one is checked for agreement across the
			// sync message, the null control field, the hidden object, the falling copy and the
			// HUD text; at least one has to break.
			for (int i = 0; i < 3; i++)
			{
				bool broken = ear.got.Contains("Sync" + names[i]);
				Assert.Equal(broken, now[i] == null);
				Assert.Equal(broken, !foils[i].gameObject.activeSelf);
				Assert.Equal(broken, GameObject.Find(foils[i].name + "(Clone)_free") != null);   // a copy falls away
				Assert.Equal(broken, hud.Contains(texts[i] + " damaged!"));
			}
			Assert.Contains(ear.got, s => s.StartsWith("Sync"));
			Assert.Same(foils[3], ctl.eleLeft);

			// Repair must restore the very same airfoil instances, not new copies.
			dc.BroadcastMessage("RePair");
			Assert.Equal(new[] { foils[0], foils[1], foils[2] }, new[] { ctl.ailLeft, ctl.ailRight, ctl.rudder });
			Assert.True(foils.All(f => f.gameObject.activeSelf));
		}
		finally { GlobalNetwork.isNoHUD = noHud; }
	}

	[Fact]
	public void WingBreakSyncedToACopyLeavesItsAileronsOn()
	{
		Host.Reset();
		Ear ear;
		var dc = ControlledPlane(out ear);
		// what RPC_PlaneDamageSync broadcasts on a copy when the owner's SimPlaneDamage breaks a wing
		dc.BroadcastMessage("PlaneDamageSync", "RightWing");
		Host.Run(2.1f);
		Assert.True(dc.ail_left_renders[0].activeSelf && dc.ail_right_renders[0].activeSelf);
	}

	[Fact]
	public void JointBreakExplodesThePlaneOnceAndStopsItsPropUntilRepair()
	{
		Host.Reset();
		// The flight environment is found by tag, and the destroyed message goes there.
		GameObject env = new GameObject("FlightEnv");
		env.tag = "FlightEnvironment";
		Ear envEar = env.AddComponent<Ear>();
		GameObject plane = Obj("Plane");
		Rigidbody rb = Body(plane, new Vector3(0, 0, 30));
		Obj("AimSpot", plane);
		GameObject prop = Obj("Prop", plane);
		var ac = prop.AddComponent<AnimationControl>();
		ac.ani = prop.AddComponent<Animation>();
		ac.clip = new AnimationClip { name = "spin", length = 1f, wrapMode = WrapMode.Loop };
		ac.ani.AddClip(ac.clip, "spin");
		ac.speed = 1f;
		ac.mainRig = rb;
		ac.spinPropRenderer = Obj("Disc", prop).AddComponent<MeshRenderer>();
		ac.damagePropRenderer = Obj("Bent", prop).AddComponent<MeshRenderer>();
		ac.damagePropRenderer.enabled = false;
		GameObject blade = Obj("Blade", prop);
		ac.gameObjectsToDisableAfterDamage = new[] { blade };
		var ex = plane.AddComponent<SimDamageExplode>();
		Ear ear = plane.AddComponent<Ear>();
		plane.SetActive(true);
		Host.Step();
		// With speed 1 and a rigidbody moving at 30, the spin clip is expected to run at 31.
		Assert.Equal(31f, ac.ani["spin"].speed, 2);   // spins with the aircraft's speed

		// After 3 s a child named tFMeter exists, holding a FixedJoint with a break force of 1000.
		Host.Run(3f);
		FixedJoint joint = plane.transform.Find("tFMeter").GetComponent<FixedJoint>();
		Assert.Equal(1000f, joint.breakForce);
		Object.Destroy(joint);   // the engine removes a joint that broke
		Host.Run(0.1f);
		Assert.True(ex.isExploded);
		// The explosion removes the plane's collider, its aim point and the joint holder.
		Assert.True(plane.GetComponent<Collider>() == null && plane.transform.Find("AimSpot") == null && plane.transform.Find("tFMeter") == null);
		Assert.Equal(new[] { "PlayerDestroyed" }, envEar.got);
		Assert.Equal(new[] { "Explode_REMOTE", "ReportDeath" }, ear.got);
		Assert.Equal(0f, ac.ani["spin"].speed);
		Assert.False(ac.spinPropRenderer.enabled || !ac.damagePropRenderer.enabled || blade.activeSelf);

		// Repairing restores the prop's spin speed, renderers and blade. envEar still holds a
		// single message, so the explosion is not repeated.
		ex.testRepair = true;
		Host.Run(0.05f);
		Assert.Equal(31f, ac.ani["spin"].speed, 2);
		Assert.True(ac.spinPropRenderer.enabled && !ac.damagePropRenderer.enabled && blade.activeSelf);
		Assert.Single(envEar.got);
	}

	[Fact]
	public void HitsShowHealthPercentAndPlayTheSoundOfTheirSize()
	{
		Host.Reset();
		// Both flags are saved and cleared so that damage is applied and shown; finally restores
		// them.
		bool noDamage = GlobalNetwork.isNoDamage, noIndicator = GlobalNetwork.isNoDamageIndicator;
		GlobalNetwork.isNoDamage = GlobalNetwork.isNoDamageIndicator = false;
		try
		{
			var hud = Hud();
			GameObject plane = Obj("Plane");
			var part = Unit(plane, 1);
			plane.AddComponent<SimDamageDisplay>().damagablePart = part;
			var snd = plane.AddComponent<SimDamageSoundEffects>();
			AudioSource audio = snd.audioSource = plane.AddComponent<AudioSource>();
			// A short clip of 0.5 s for normal hits and a long one of 3 s for big hits, so that
			// one second later only the long one is still playing.
			snd.audioClips = new[] { new AudioClip { length = 0.5f } };
			snd.audioClip_bigDamage = new[] { new AudioClip { length = 3f } };
			plane.SetActive(true);
			Live();
			Assert.Equal("100%", hud.textHealthPercent.text);

			plane.SendMessage("Damage", new Vector2(30, 2));
			Assert.True(audio.isPlaying);
			Host.Run(1f);
			Assert.False(audio.isPlaying);   // the short clip
			Assert.Equal("70%", hud.textHealthPercent.text);
			// 250 more damage would put health at -180; the display stops at 0 %.
			plane.SendMessage("Damage", new Vector2(250, 2));
			Host.Run(1f);
			Assert.True(audio.isPlaying);   // the big one
			Assert.Equal("0%", hud.textHealthPercent.text);   // not -180 %
		}
		finally
		{
			GlobalNetwork.isNoDamage = noDamage;
			GlobalNetwork.isNoDamageIndicator = noIndicator;
		}
	}

	[Fact]
	public void EasyModeBombCarriesFiveEighthsOfItsDamage()
	{
		var mode = GlobalGamePlayInterface.gameDiffMode;
		try
		{
			// Both modes run in one test, with a reset per pass so that each bomb starts from a
			// clean scene.
			foreach (var m in new[] { GlobalGamePlayInterface.GameDiffMode.Easy, GlobalGamePlayInterface.GameDiffMode.Hard })
			{
				Host.Reset();
				GlobalGamePlayInterface.gameDiffMode = m;
				GameObject go = Obj("Bomb");
				Body(go, Vector3.zero);
				SimBomb bomb = go.AddComponent<SimBomb>();
				bomb.damage = 10000;
				go.AddComponent<SimBombReduceDamageArcadeMode>().simBomb = bomb;
				go.SetActive(true);
				Host.Step();
				// In easy mode 10000 × 5 / 8 = 6250; in hard mode the damage is left as set.
				Assert.Equal(m == GlobalGamePlayInterface.GameDiffMode.Easy ? 6250f : 10000f, bomb.damage);
			}
		}
		finally { GlobalGamePlayInterface.gameDiffMode = mode; }
	}

	[Fact]
	public void WreckShedsItsPartsAtItsSpeedAndGoesOnHittingTheGround()
	{
		Host.Reset();
		Slab(8);
		GameObject exp = Host.NewPrefab("Explosion");
		RuinedScript[] wrecks = new RuinedScript[3];
		float[] fall = { 0f, -80f, -20f };   // flying on, hitting hard, hitting softly
		for (int i = 0; i < 3; i++)
		{
			// Wreck0 starts 500 up and flies level; the other two start at y = 3 with a 2-wide
			// box, so their bottoms are 2 above the ground and their downward speed reaches it
			// almost at once.
			GameObject go = Obj("Wreck" + i, null, new Vector3(100 * i, i == 0 ? 500 : 3, 0));
			Body(go, new Vector3(40, fall[i], 0), false, 2f);
			go.AddComponent<AudioSource>();
			go.AddComponent<MuteWhenHitGround>();
			var r = wrecks[i] = go.AddComponent<RuinedScript>();
			r.CameraPivot_prefabs = r.effects_prefab = new GameObject[0];
			r.goParts = new[] { Obj("Tail", go), Obj("Wing", go) };
			r.Explosion_prefab = exp;
			go.SetActive(true);
		}
		Host.Run(0.1f);
		// The hard landing at 80 down destroys the wreck within 0.1 s.
		Assert.True(wrecks[1] == null);
		AudioSource soft = wrecks[2].GetComponent<AudioSource>();
		Assert.True(wrecks[2].isExploded && soft.mute);
		Assert.False(wrecks[0].GetComponent<AudioSource>().mute);
		Host.Run(2.1f);
		foreach (GameObject p in wrecks[0].goParts)
		{
			Rigidbody rb = p.GetComponent<Rigidbody>();
			// Shed parts carry on at the wreck's 40 sideways speed and are given a mass between
			// 500 and 2000 and layer 25.
			Assert.Equal(40f, rb.velocity.x, 1);
			Assert.InRange(rb.mass, 500f, 2000f);
			Assert.Equal(25, p.layer);
		}
		Assert.Equal(5, Object.FindObjectsOfType<Transform>().Count(x => x.name.StartsWith("Explosion")));   // 3 at start, 2 on the ground
		// 28 s more brings the clock to 30.2 s, past the 30 s after a soft landing; the wreck
		// still in the air is kept.
		Host.Run(28f);
		Assert.True(wrecks[2] == null);   // 30 s after a soft landing
		Assert.True(wrecks[0] != null);
	}

	[Fact]
	public void FragmentIsBlownAwaySpawnsItsCameraAndSplashesIntoWater()
	{
		Host.Reset();
		Slab(4);
		GameObject[] frags = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Fragment 0 starts 500 up with no gravity and is blown away on start; fragment 1
			// starts 0.2 above water with gravity, so it reaches the water at once.
			GameObject go = frags[i] = Obj("Fragment", null, new Vector3(50 * i, i == 0 ? 500 : 0.2f, 0));
			Body(go, Vector3.zero, i == 1).mass = 100;
			var fs = go.AddComponent<FragmentScript>();
			fs.CameraPivot_prefabs = new[] { Host.NewPrefab("CamPivot") };
			fs.waterSplash = Host.NewPrefab("Splash");
			if (i == 0) go.AddComponent<ExplosionOnStart>();
			go.SetActive(true);
		}
		Host.Step();
		Rigidbody rb = frags[0].GetComponent<Rigidbody>();
		Assert.True(rb.velocity.magnitude > 0f && rb.angularVelocity.magnitude > 0f);
		Assert.True(frags[1] == null);
		Transform splash = GameObject.Find("Splash(Clone)").transform;
		// The splash appears where fragment 1 was, at x = 50.
		Assert.Equal(50f, splash.position.x, 0);
		Host.Run(2f);
		// The camera pivot is spawned by 2 s and placed on the fragment's position.
		Transform cam = GameObject.Find("CamPivot(Clone)").transform;
		Assert.Equal(frags[0].transform.position, cam.position);
	}

	[Fact]
	public void ObserverCopyTakesItsSidesLayerAndGunnerTargets()
	{
		Host.Reset();
		GameObject obs = Obj("Observer");
		var sw = obs.AddComponent<ObserverSideSwitcher>();
		// Side 1 is put on layer 13 and side 2 on layer 15; each side's radar targets the other
		// side's layer mask.
		sw.side_1_gunner_target_layer = 1 << 15;
		sw.side_2_gunner_target_layer = 1 << 13;
		SimRadar radar = Obj("Radar", obs).AddComponent<SimRadar>();
		radar.enabled = false;
		sw.gunnerRadars = new[] { radar };
		obs.SetActive(true);
		obs.BroadcastMessage("SetSide", 2);
		Assert.Equal(15, obs.layer);
		Assert.Equal(1 << 13, radar.targetLayer.value);
		obs.BroadcastMessage("SetSide", 1);
		Assert.Equal(13, obs.layer);
		Assert.Equal(1 << 15, radar.targetLayer.value);
	}

	[Fact]
	public void MasterSpawnsBossAIsAtItsSpotsWithinItsLimits()
	{
		Host.Reset();
		int side = Global.playerSide;
		// The player is on side 1 and the controller only stands down for side 2, so it runs.
		Global.playerSide = 1;
		try
		{
			PhotonNetwork.offlineMode = true;
			GameObject ai = Host.NewPrefab("BossAI");
			ai.tag = "EnemyAI";
			ai.AddComponent<PhotonView>();
			ai.AddComponent<Ear>();
			// An EnemyAI left in the scene is removed before new ones spawn.
			GameObject stale = new GameObject("Old");
			stale.tag = "EnemyAI";
			stale.AddComponent<PhotonView>();
			GameObject boss = Obj("Boss");
			var ctl = boss.AddComponent<AI_Multiplayer_Boss_Controller>();
			ctl.DisableIfPlayerSide = 2;
			ctl.AI_network_prefab = new[] { ai };
			ctl.spawnSpots = new[] { Obj("A", boss, new Vector3(1000, 0, 0)).transform, Obj("B", boss, new Vector3(-1000, 0, 0)).transform };
			// At most 2 are alive at once and 3 may be sent in all; 2 go out at start, one
			// replaces the first loss and then none remain.
			ctl.maxCurrentCount = 2;
			ctl.maxAvailable = 3;
			ctl.tHome = Obj("Home", boss).transform;
			boss.SetActive(true);
			Host.Run(2.1f);
			GameObject[] live = GameObject.FindGameObjectsWithTag("EnemyAI");
			Assert.Equal(2, live.Length);   // the stale one went; two up to the limit
			Assert.True(live.All(g => g.GetComponent<Ear>().got.Contains("SetHome")));
			// Positions are rounded to the nearest 100 so that small offsets from the spot still
			// match the two spots at ±1000.
			Assert.Equal(new[] { -1000f, 1000f }, live.Select(g => Mathf.Round(g.transform.position.x / 100) * 100).OrderBy(x => x));
			Object.Destroy(live[0]);
			Host.Run(1f);
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("EnemyAI").Length);
			Object.Destroy(live[1]);
			Host.Run(1f);
			Assert.Single(GameObject.FindGameObjectsWithTag("EnemyAI"));   // none left to send
			Assert.Equal(0, ctl.maxAvailable);
		}
		finally { Global.playerSide = side; }
	}

	[Fact]
	public void BaseWarnsWhenAnEnemyEntersIt()
	{
		Host.Reset();
		int side = Global.playerSide;
		Global.playerSide = 1;
		try
		{
			GameObject hq = Obj("HQ");
			Ear ear = hq.AddComponent<Ear>();
			GameObject zone = Obj("Zone", hq);
			// The 200-wide trigger is centred on the origin, so both planes placed at x = 13 and x
			// = 15 start inside it.
			zone.AddComponent<BoxCollider>().size = Vector3.one * 200;
			zone.GetComponent<BoxCollider>().isTrigger = true;
			zone.AddComponent<OwnerInfo>().ownerName = "Alpha";
			zone.AddComponent<BaseAttackNotification>();
			hq.SetActive(true);
			Host.Step();
			// The layer also gives each plane's side: 13 is the player's side 1 and 15 the enemy,
			// so only one warning is expected.
			foreach (int layer in new[] { 13, 15 })
			{
				GameObject plane = Obj("Plane" + layer, null, new Vector3(layer, 0, 0), layer);
				Body(plane, Vector3.zero);
				plane.SetActive(true);
			}
			Host.Step();
			Assert.Equal(new[] { "We are under attack at Alpha" }, ear.got);   // only the enemy's
		}
		finally { Global.playerSide = side; }
	}

	[Fact]
	public void ObserverColliderReturnsOnceItLeavesTheRepairArea()
	{
		Host.Reset();
		GameObject plane = Obj("Plane");
		Collider col = plane.AddComponent<BoxCollider>();
		plane.AddComponent<DisableColliderInRepairArea>();
		plane.SetActive(true);
		// Observer mode turns the collider off; it stays off at z = 25 and is back on at z = 35.
		plane.SendMessage("SetObserverMode");
		Assert.False(col.enabled);
		plane.transform.position = new Vector3(0, 0, 25);
		Host.Run(1f);
		Assert.False(col.enabled);
		plane.transform.position = new Vector3(0, 0, 35);
		Host.Run(0.6f);
		Assert.True(col.enabled);
	}

	[Fact]
	public void MasterOnlyObjectShowsOnlyOnTheMasterClient()
	{
		Host.Reset();
		GameObject target = new GameObject("MasterTools");
		GameObject go = Obj("Switch");
		go.AddComponent<DisableIfNotMasterClient>().target = target;
		go.SetActive(true);
		Host.Step();
		Assert.False(target.activeSelf);   // in no room: not master
		// Offline mode makes this client the master, so the target shows on the next step.
		PhotonNetwork.offlineMode = true;
		Host.Step();
		Assert.True(target.activeSelf);
	}

	[Fact]
	public void PlayerCountsAddUpInTheSumAndTheCurrentModesText()
	{
		Host.Reset();
		var mode = GlobalGamePlayInterface.gameDiffMode;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;
		try
		{
			NetworkStats.busyFlag = false;
			// The version and terrain feed composeGameVersion, so each room below gets a version
			// string that depends on its difficulty.
			Global.gameVersion = "1.25";
			GlobalGamePlayInterface.compatibleTerrains = new[] { GlobalGamePlayInterface.TerrainID.Terrain_Midway };
			Global.TerrainPrefabName = "Terrain_Midway";
			foreach (string m in new[] { "Hard", "Easy" })
			{
				Global.gameDifficultySelector = m;
				// The version is set before each Room is made and cleared after the loop.
				PhotonNetwork.gameVersion = Global.composeGameVersion();
				Room room = new Room(m, 8);
				// The Hard room gets 3 players and the Easy room 2, 5 in all.
				for (int i = m == "Hard" ? 3 : 2; i > 0; i--)
					room.AddPlayer("P" + i);
				PhotonNetwork.serverRooms.Add(room);
			}
			PhotonNetwork.gameVersion = null;
			GameObject panel = Obj("Stats");
			NetworkStats[] stats = new NetworkStats[3];
			for (int i = 0; i < 3; i++)
			{
				stats[i] = Obj("Stats" + i, panel).AddComponent<NetworkStats>();
				stats[i].gameMode = (GlobalGamePlayInterface.GameDiffMode)(1 - i);   // Hard, Easy
				stats[i].terrainID = GlobalGamePlayInterface.TerrainID.Terrain_Midway;
				// Only the first component queries; the others are linked to it through
				// nextNetworkStats.
				stats[i].isMainQuerier = i == 0;
				if (i > 0) stats[i - 1].nextNetworkStats = stats[i];
			}
			stats[2].isSUm = true;
			var sum = stats[2].gameObject.AddComponent<NetworkStatsSUM>();
			sum.networkStats = new[] { stats[0], stats[1] };
			sum.txtSUM = Obj("Sum", panel).AddComponent<Text>();
			sum.txtSUM_Easy = Obj("SumEasy", panel).AddComponent<Text>();
			sum.txtSUM_Hard = Obj("SumHard", panel).AddComponent<Text>();
			GameObject label = Obj("Label", panel);
			// The label stays inactive until the counts are in; with the difficulty set to Hard it
			// then shows the Hard count.
			label.SetActive(false);
			var txt = label.AddComponent<NetworkStatsTEXT>();
			txt.txtText = label.AddComponent<Text>();
			txt.EasyNetworkStats = stats[1];
			txt.HardNetworkStats = stats[0];
			panel.SetActive(true);
			// Before any query finishes the sum shows a placeholder.
			Assert.Equal("Updating...", sum.txtSUM.text);
			Host.Run(10f);
			Assert.Equal("(5 playing)", sum.txtSUM.text);
			Assert.Equal("(5 playing)", sum.txtSUM_Hard.text);
			label.SetActive(true);
			Assert.Equal("(3 playing)", txt.txtText.text);   // the Hard lobby's count
		}
		finally { GlobalGamePlayInterface.gameDiffMode = mode; }
	}

	[Fact]
	public void LobbyButtonsReachTheFlightEnvironmentAndPlayersFillTheirTeams()
	{
		Host.Reset();
		GameObject env = new GameObject("FlightEnvironment");
		env.tag = "FlightEnvironment";
		Ear ear = env.AddComponent<Ear>();
		GameObject lobby = Obj("Lobby");
		lobby.AddComponent<SelectRoomToJoinController>();
		var tg = lobby.AddComponent<TeamGenerator>();
		GameObject row = Host.NewPrefab("PlayerRow");
		row.AddComponent<PlayerInfo>().playerName = row.AddComponent<Text>();
		tg.playerPrefab = row;
		tg.teamA = Obj("TeamA", lobby).transform;
		tg.teamB = Obj("TeamB", lobby).transform;
		tg.teamAScrollbar = Obj("BarA", lobby).AddComponent<Scrollbar>();
		tg.teamBScrollbar = Obj("BarB", lobby).AddComponent<Scrollbar>();
		// The scrollbar starts at 0.5 so that the test can see it move to 0 when a player is
		// added.
		tg.teamAScrollbar.value = 0.5f;
		lobby.SetActive(true);
		Host.Step();
		// Both buttons forward to the object tagged FlightEnvironment, in the order they were
		// pressed.
		lobby.SendMessage("btnNewRoom");
		lobby.SendMessage("btnRefresh");
		Assert.Equal(new[] { "CreateNewRoom", "RefreshRoomList" }, ear.got);

		// Team 0 goes to team A and team 1 to team B; the first argument is the player id.
		tg.TeamDivider(7, "Ann", 0);
		tg.TeamDivider(8, "Bob", 1);
		tg.TeamDivider(9, "Cy", 0);
		Assert.Equal(new[] { "Ann", "Cy" }, tg.teamA.Cast<Transform>().Select(t => t.GetComponent<PlayerInfo>().playerName.text));
		Assert.Equal(8, tg.teamB.GetChild(0).GetComponent<PlayerInfo>().playerId);
		Assert.Equal(0f, tg.teamAScrollbar.value);   // scrolled to the newest
		tg.TeamDividerDelete(7);
		// Destroy takes effect at the end of a frame, so a step is needed before the children are
		// counted.
		Host.Step();
		Assert.Equal("Cy", tg.teamA.GetChild(0).GetComponent<PlayerInfo>().playerName.text);
		Assert.Equal(1, tg.teamA.childCount);
		tg.TeamDividerClear();
		Host.Step();
		Assert.Equal(0, tg.teamA.childCount + tg.teamB.childCount);

		// The camera lock flag is saved because the exit button clears it; the old value is put
		// back after the check.
		bool camLock = DisableCameraMovement.disableCameraMovement;
		tg.btnExit_OnClick();
		Assert.False(DisableCameraMovement.disableCameraMovement);
		DisableCameraMovement.disableCameraMovement = camLock;
		Assert.Equal("GameStop", ear.got.Last());
	}
}
