/*
 * Builds the player aircraft the way PlayerManagerNET spawns them: this player's own aircraft and
 * a remote copy of another player's. It then checks that damage, part events and upward messages
 * become the right RPCs and land on the other side. OnlineRoom connects, creates a room and adds
 * Bob. LocalAndRemote registers the prefabs, instantiates both network objects and runs time until
 * the observer copy shows. Tests read sentToOthers and pass each call to the other plane's view
 * with DeliverRpc, so the two aircraft of one process play both ends of the exchange. Other test
 * classes reuse both helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// StateSyncNET, StateSyncRemoteNET and StaticObjectManagerNET joined to the game's aircraft
// the way PlayerManagerNET spawns them, in a room of the in-process Photon server.
public class NetSyncTests
{
	// In a room of the in-process server, with another player ("Bob") in it.
	internal static PhotonPlayer OnlineRoom()
	{
		// Each network call is followed by a Host.Step so the server answers before the next call.
		// The room takes up to 8 players.
		PhotonNetwork.ConnectUsingSettings("test");
		Host.Step();
		PhotonNetwork.CreateRoom("room", true, true, 8);
		Host.Step();
		// Bob is returned so callers can make his aircraft and check RPC targets against him.
		return PhotonNetwork.AddRemotePlayer("Bob");
	}

	// The prefabs PlayerManagerNET loads: its own network object, the player's aircraft and the
	// observer copy, each with a wing whose control surface can be destroyed.
	static void AircraftPrefabs()
	{
		GameObject sea = new GameObject("Sea");
		sea.tag = "SeaLevel";
		// PlayerNET is the name PhotonNetwork.Instantiate is given below.
		GameObject net = Host.NewPrefab("PlayerNET");
		PhotonView view = net.AddComponent<PhotonView>();
		PlayerManagerNET man = net.AddComponent<PlayerManagerNET>();
		// Both names are F, and the aircraft prefabs below are registered as PlayersF and
		// ObserversF to match.
		man.playerPrefabName = man.obsrvrPrefabName = "F";
		view.observed = man;
		net.AddComponent<PlayerMessageManagerNET>().playerManager = man;
		// The first pass makes the player's aircraft with StateSyncNET, and the second makes the
		// observer copy with StateSyncRemoteNET.
		foreach (bool remote in new[] { false, true })
		{
			GameObject root = Host.NewPrefab(remote ? "MainPrefabs/Aircrafts/ObserversF" : "MainPrefabs/Aircrafts/PlayersF");
			root.AddComponent<Rigidbody>();
			SimDamagablePart health = root.AddComponent<SimDamagablePart>();
			root.AddComponent<SimDamagePartBlowUp>();
			if (remote)
				root.AddComponent<StateSyncRemoteNET>();
			else
				root.AddComponent<StateSyncNET>();
			GameObject wing = new GameObject("Wing");
			wing.transform.SetParent(root.transform);
			PartialDamageController part = wing.AddComponent<PartialDamageController>();
			// The wing part reports into the root's SimDamagablePart, and isRemote marks the
			// copy's wing.
			part.simDamage = health;
			part.isRemote = remote;
			AirfoilDamageController foil = wing.AddComponent<AirfoilDamageController>();
			foil.targetAirfoil = wing.AddComponent<SimAirfoil>();
			foil.targetAirfoil.enabled = false; // its flight model is not part of this job
			// The aileron is what the first test later finds switched off once the control surface
			// breaks.
			foil.controlSurfacePivot = new GameObject("Aileron");
			foil.controlSurfacePivot.transform.SetParent(wing.transform);
		}
	}

	// The local player's aircraft spawned by PhotonNetwork.Instantiate, and a copy of Bob's.
	internal static PlayerManagerNET[] LocalAndRemote(PhotonPlayer bob)
	{
		AircraftPrefabs();
		Vector3 spot = new Vector3(0f, 100f, 0f);
		GameObject mine = PhotonNetwork.Instantiate("PlayerNET", spot, Quaternion.identity, 0, new object[] { spot, 1 });
		// Bob's object is instantiated as his own, with his ID as owner, so on this side it is a
		// remote copy.
		GameObject his = PhotonNetwork.InstantiateRemote(bob, bob.ID, "PlayerNET", spot, Quaternion.identity, new object[] { spot, 2 });
		Host.Step();
		PhotonNetwork.SerializeView(mine.GetComponent<PhotonView>(), his.GetComponent<PhotonView>()); // a copy hides until it has a state
		Host.Run(7f); // the observer copy appears after its loading delays
		return new[] { mine.GetComponent<PlayerManagerNET>(), his.GetComponent<PlayerManagerNET>() };
	}

	static GameObject Wing(PlayerManagerNET man)
	{
		// The lookup uses the name Wing_collider, not the prefab's Wing.
		return man.player.transform.Find("Wing_collider").gameObject;
	}

	[Fact]
	public void DestroyedControlSurfaceGoesOutAndBreaksOnTheCopy()
	{
		Host.Reset();
		PhotonPlayer bob = OnlineRoom();
		PlayerManagerNET[] planes = LocalAndRemote(bob);
		// Clearing drops the RPCs sent during spawning, so only those caused by the hit are
		// checked.
		PhotonNetwork.sentToOthers.Clear();

		// Damage on this player's own wing must produce exactly one RPC_ControlSurfaceDestroy on
		// its own view, naming the part.
		Wing(planes[0]).SendMessageUpwards("Damage", new Vector2(30f, 2f));
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.Single(s => s.method == "RPC_ControlSurfaceDestroy");
		Assert.Equal(planes[0].photonView.viewID, sent.viewID);
		Assert.Equal(new object[] { "Wing_collider" }, sent.args);

		// the copy of this aircraft on another player's side is any observer copy: Bob's stands in
		PhotonNetwork.DeliverRpc(planes[1].photonView, sent.method, sent.args, PhotonNetwork.player);
		// Two and a half seconds let the copy carry out the break before the aileron is checked.
		Host.Run(2.5f);
		Assert.False(Wing(planes[1]).GetComponent<AirfoilDamageController>().controlSurfacePivot.activeSelf);
	}

	[Fact]
	public void HitOnRemoteCopyGoesToItsOwner()
	{
		Host.Reset();
		PhotonPlayer bob = OnlineRoom();
		PlayerManagerNET[] planes = LocalAndRemote(bob);
		PhotonNetwork.sentToOthers.Clear();

		// A hit on the copy must send exactly one RPC, aimed only at Bob. It carries the part name
		// and the unchanged damage vector.
		Wing(planes[1]).SendMessageUpwards("Damage", new Vector2(30f, 1f));
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.Single();
		Assert.Equal("RPC_PartialDamage", sent.method);
		Assert.Same(bob, sent.targetPlayer);
		Assert.Equal(new object[] { "Wing_collider", new Vector2(30f, 1f) }, sent.args);

		// on the owner's side (here: this player's own aircraft) the hit lands on the named part
		PhotonNetwork.DeliverRpc(planes[0].photonView, sent.method, sent.args, bob);
		// The wing's health falls from 100 percent by the 30 of damage to 70, checked to three
		// decimals.
		Assert.Equal(70f, Wing(planes[0]).GetComponent<PartialDamageController>().myHealthPercentage, 3);
	}

	// Each upward message of the aircraft's parts, the value its sender passes, and the RPC it must become.
	static readonly object[][] Upward =
	{
		new object[] { "CanopyOpen", null, "RPC_CanopyOpen" }, new object[] { "CanopyClose", null, "RPC_CanopyClose" },
		new object[] { "HookUp", 2.5f, "RPC_HookUp" }, new object[] { "HookDown", 2.5f, "RPC_HookDown" },
		new object[] { "SendAirbrakeDeploy", null, "RPC_SendAirbrakeDeploy" }, new object[] { "SendAirbrakeRetract", null, "RPC_SendAirbrakeRetract" },
		new object[] { "SelectWeapon", 1, "RPC_SelectWeapon" }, new object[] { "JettisonWeapon", null, "RPC_JettisonWeapon" },
		new object[] { "RemoteFireWeapon", 1, "RPC_FireWeapon" }, new object[] { "RemoteStopWeapon", 1, "RPC_StopWeapon" },
		new object[] { "RemoteFireWeaponCannon", null, "RPC_FireWeaponCannon" }, new object[] { "RemoteStopWeaponCannon", null, "RPC_StopWeaponCannon" },
		new object[] { "SetGunConvergence", 750f, "RPC_SetGunConvergence" }, new object[] { "SetLoadoutConfig", 2, "RPC_SetLoadoutConfig" },
		new object[] { "SetSkinIndex", 3, "RPC_SetSkinIndex" }, new object[] { "PilotEjectNow", null, "RPC_PilotEjectNow" },
		new object[] { "PlayerCollectPassenger", "Pax", "RPC_PlayerCollectPassenger" }, new object[] { "PlayerReleasePassengers", null, "RPC_PlayerReleasePassengers" },
		new object[] { "EngineDamage", "Engine", "RPC_EngineDamage" }, new object[] { "EngineFireSmokeEffects", "Engine", "RPC_EngineFireSmokeEffects" },
		new object[] { "RepairEngine", "Engine", "RPC_RepairEngine" }, new object[] { "PlaneDamageSyncNET", "Wing", "RPC_PlaneDamageSync" },
		new object[] { "AppleFlapsSetting_NET", 0.5f, "RPC_ApplyFlapsSetting" }, new object[] { "Explode_REMOTE", null, "RPC_Explode_REMOTE" },
		new object[] { "ExecutePropDamage_REMOTE", null, "RPC_ExecutePropDamage_REMOTE" }, new object[] { "ReloadNetwork", null, "RPC_Reload" },
		new object[] { "RepairNetwork", null, "RPC_Repair" }, new object[] { "SendGunTurretRotation", new Vector2(10f, 20f), "RPC_SendGunTurretRotation" },
	};

	[Fact]
	public void EveryUpwardMessageReachesItsRpcOnTheCopy()
	{
		Host.Reset();
		PlayerManagerNET[] planes = LocalAndRemote(OnlineRoom());
		System.Collections.Generic.List<string> unmatched = new System.Collections.Generic.List<string>();
		// A log line saying a view has no [RPC] method means a sent RPC found no receiver on the
		// copy. These lines are collected and must number none at the end.
		Application.RegisterLogCallback((text, stack, type) => { if (text.Contains("has no [RPC] method")) unmatched.Add(text); });
		foreach (object[] m in Upward)
		{
			PhotonNetwork.sentToOthers.Clear();
			// A null second entry means the message carries no value, so the overload without one
			// is used. DontRequireReceiver keeps a message without a receiver from raising an
			// error.
			if (m[1] == null)
				Wing(planes[0]).SendMessageUpwards((string)m[0], SendMessageOptions.DontRequireReceiver);
			else
				Wing(planes[0]).SendMessageUpwards((string)m[0], m[1], SendMessageOptions.DontRequireReceiver);
			// Each message must become exactly one RPC, named as in the third entry, with either
			// no arguments or just the passed value.
			PhotonNetwork.SentRpc sent = Assert.Single(PhotonNetwork.sentToOthers);
			Assert.Equal(m[2], sent.method);
			Assert.Equal(m[1] == null ? new object[0] : new[] { m[1] }, sent.args);
			// Delivering to the copy's view is what can produce the no-[RPC]-method log collected
			// above.
			PhotonNetwork.DeliverRpc(planes[1].photonView, sent.method, sent.args, PhotonNetwork.player);
		}
		Assert.Empty(unmatched);
	}

	[Fact]
	public void NetworkedUnitGetsItsSyncComponentsConnected()
	{
		Host.Reset();
		OnlineRoom();
		GameObject actor = new GameObject("AI");
		actor.SetActive(false);
		Rigidbody body = actor.AddComponent<Rigidbody>();
		SimDamagablePart part = actor.AddComponent<SimDamagablePart>();
		GameObject net = new GameObject("AI_NET");
		net.SetActive(false);
		net.AddComponent<PhotonView>().viewID = 7;
		StaticObjectManagerNET man = net.AddComponent<StaticObjectManagerNET>();
		man.actor = actor;
		SyncMovement move = net.AddComponent<SyncMovement>();
		move.objManager = man;
		SyncDamage damage = net.AddComponent<SyncDamage>();
		// Nothing was linked by hand except the actor and objManager. Both objects are woken
		// together, and one Step follows.
		actor.SetActive(true);
		net.SetActive(true);
		Host.Step();

		// These are the links made at wake-up: the part points at the network object, SyncDamage
		// at the part, and SyncMovement at the actor's Rigidbody.
		Assert.Same(net, part.damagableSync);
		Assert.Same(part, damage.damagable);
		Assert.Same(body, move.rigActor);
	}
}
