/*
 * Drives networked game components through the in-process Photon server and checks what each side
 * ends up with. Each test resets the host and opens a room, either with the NetSyncTests helpers
 * or by hand. It builds the objects inactive, wires them and then activates them, and steps
 * simulated time with Host.Run or Host.Step. RPCs that a component sends are read from
 * PhotonNetwork.sentToOthers and handed to the receiving view with DeliverRpc, as if they came
 * from the named sender.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Multiplayer jobs on the in-process Photon server (rooms, callbacks, what went to others).
public class MultiplayerTests
{
	[Fact]
	public void LocalAircraftStateStreamsToItsRemoteCopy()
	{
		Host.Reset();
		PlayerManagerNET[] planes = NetSyncTests.LocalAndRemote(NetSyncTests.OnlineRoom());
		Rigidbody mine = planes[0].player.GetComponent<Rigidbody>();
		mine.position = new Vector3(40f, 120f, -30f);
		mine.rotation = Quaternion.Euler(0f, 90f, 0f);
		mine.velocity = new Vector3(3f, 0f, 0f);

		// One serialization pass copies the owner's state into the copy's view, and the copy then
		// gets a second of simulated time to move on.
		PhotonNetwork.SerializeView(planes[0].photonView, planes[1].photonView);
		Host.Run(1f);
		Rigidbody copy = planes[1].player.GetComponent<Rigidbody>();
		Assert.True(planes[1].player.activeSelf);
		// The expected x is 40 plus 3 m/s of velocity over the 1 s run, which gives 43. The
		// velocity has no y or z part, so y and z stay at 120 and -30.
		Assert.True(Vector3.Distance(new Vector3(43f, 120f, -30f), copy.position) < 0.5f, copy.position.ToString()); // followed on where it heads
		Assert.True(Quaternion.Angle(mine.rotation, copy.rotation) < 1f);
	}

	// An AI unit as the master runs it and its copy on another player: manager, sync parts, actor.
	static SimDamagablePart Unit(int viewID)
	{
		// Both objects start inactive so that the view ID, actor and sync parts are all in place
		// before any component wakes. The actor is activated before the network object.
		GameObject actor = new GameObject("AI");
		actor.SetActive(false);
		SimDamagablePart part = actor.AddComponent<SimDamagablePart>();
		GameObject net = new GameObject("AI_NET");
		net.SetActive(false);
		net.AddComponent<PhotonView>().viewID = viewID;
		net.AddComponent<StaticObjectManagerNET>().actor = actor;
		net.AddComponent<SyncDamage>();
		actor.SetActive(true);
		net.SetActive(true);
		return part;
	}

	[Fact]
	public void UnitHealthReachesItsRemoteCopy()
	{
		Host.Reset();
		NetSyncTests.OnlineRoom();
		SimDamagablePart unit = Unit(5);
		SimDamagablePart copy = Unit(6);
		// The run goes past Global.spawnGraceDamageTime, so the damage below is sent only after
		// that time has passed.
		Host.Run(Global.spawnGraceDamageTime + 0.5f);

		unit.SendMessage("Damage", new Vector2(30f, 2f));
		Host.Run(0.2f);
		// Single fails unless exactly one RPC went out from view 5, the unit that took the hit.
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.Single(s => s.viewID == 5);
		// Handing that call to view 6, as from the local player, plays the copy's side. The
		// expected 70 is what remains after the 30 in the damage vector's x.
		PhotonNetwork.DeliverRpc(copy.damagableSync.GetComponent<PhotonView>(), sent.method, sent.args, PhotonNetwork.player);
		Assert.Equal(70f, copy.health);
	}

	[Fact]
	public void JoiningClientTakesTheMastersRulesAndTimeOfDay()
	{
		Host.Reset();
		// The difficulty is saved here and put back at the end, because the test switches it to
		// Realistic.
		GlobalGamePlayInterface.GameDiffMode diff = GlobalGamePlayInterface.gameDiffMode;
		GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic; // a running clock
		PhotonNetwork.ConnectUsingSettings("test");
		Host.Step();
		Room hosted = new Room("hosted", 8);
		// Host is the player already in the room, and the client's requests must target this
		// player.
		PhotonPlayer master = hosted.AddPlayer("Host");
		PhotonNetwork.serverRooms.Add(hosted);
		PhotonNetwork.JoinRoom("hosted");
		Host.Step();

		GameObject env = new GameObject("FlightEnv");
		env.SetActive(false);
		PhotonView view = env.AddComponent<PhotonView>();
		GameNetworkSettingSync sync = env.AddComponent<GameNetworkSettingSync>();
		GameObject sun = new GameObject("Sun");
		sun.transform.SetParent(env.transform);
		SunMoonController clock = sun.AddComponent<SunMoonController>();
		env.SetActive(true);
		Host.Step();

		env.BroadcastMessage("PhotonNetworkJoinedRoom"); // as GameManagerNETSurvival does on joining
		// Both requests must be sent in this order, and each only to the master rather than to the
		// whole room.
		Assert.Equal(new[] { "RequestNetSettings", "RequestTimeSync" }, PhotonNetwork.sentToOthers.Select(s => s.method));
		Assert.All(PhotonNetwork.sentToOthers, s => Assert.Same(master, s.targetPlayer));

		// The current values are kept so they can be restored, and so the replies can carry their
		// opposites. The checks can then pass only if the replies were applied.
		bool collisions = GlobalNetwork.isAllowCollisions, noHud = GlobalNetwork.isNoHUD;
		// the master's answers, typed as its RequestNetSettings and RequestTimeSync send them
		PhotonNetwork.DeliverRpc(view, "ReplyNetSettings", new object[] { !collisions, false, false, false, false, !noHud }, master);
		// 18 and 30 arrive as float hour and minute, the same fields the clock checks read.
		PhotonNetwork.DeliverRpc(view, "ReplyTimeSync", new object[] { 18f, 30f }, master);
		Assert.Equal(!collisions, sync.isAllowCollision);
		Assert.Equal(!noHud, GlobalNetwork.isNoHUD);
		GlobalNetwork.isAllowCollisions = collisions;
		GlobalNetwork.isNoHUD = noHud;
		GlobalGamePlayInterface.gameDiffMode = diff;
		Assert.Equal(18f, clock.hour);
		Assert.Equal(30f, clock.minute);
	}

	[Fact]
	public void NetworkStatsCountPlayersOfEachModeAndMap()
	{
		Host.Reset();
		// The flag is cleared before the panel wakes.
		NetworkStats.busyFlag = false;
		Global.gameVersion = "1.25";
		GlobalGamePlayInterface.compatibleTerrains = new[] { GlobalGamePlayInterface.TerrainID.Terrain_Midway };
		Global.TerrainPrefabName = "Terrain_Midway";
		// the lobbies players are in: 3 in Hard on Midway, 2 in Easy
		foreach (string mode in new[] { "Hard", "Easy" })
		{
			Global.gameDifficultySelector = mode;
			// Each room gets the game version composed while its mode is the selected difficulty.
			PhotonNetwork.gameVersion = Global.composeGameVersion();
			Room room = new Room(mode, 8);
			// Hard gets 3 players (P3 to P1) and Easy gets 2.
			for (int i = mode == "Hard" ? 3 : 2; i > 0; i--)
				room.AddPlayer("P" + i);
			PhotonNetwork.serverRooms.Add(room);
		}
		PhotonNetwork.gameVersion = null;

		GameObject panel = new GameObject("Stats");
		panel.SetActive(false);
		NetworkStats hard = Stats(panel, GlobalGamePlayInterface.GameDiffMode.Hard);
		NetworkStats easy = Stats(panel, GlobalGamePlayInterface.GameDiffMode.Easy);
		// Hard hands on to Easy, and Easy is not a main querier.
		hard.nextNetworkStats = easy;
		easy.isMainQuerier = false;
		panel.SetActive(true);
		// Eight seconds of simulated time let both panels fill in their counts: 3 for Hard, 2 for
		// Easy.
		Host.Run(8f);
		Assert.Equal("(3 playing)", hard.txtText.text);
		Assert.Equal("(2 playing)", easy.txtText.text);
	}

	/// <summary>
	/// Adds a NetworkStats for one mode on Midway under the panel, with a Text on the same object
	/// that receives its "(n playing)" line.
	/// </summary>
	static NetworkStats Stats(GameObject panel, GlobalGamePlayInterface.GameDiffMode mode)
	{
		GameObject go = new GameObject(mode.ToString());
		go.transform.SetParent(panel.transform);
		NetworkStats stats = go.AddComponent<NetworkStats>();
		stats.gameMode = mode;
		stats.terrainID = GlobalGamePlayInterface.TerrainID.Terrain_Midway;
		stats.txtText = go.AddComponent<Text>();
		return stats;
	}
}
