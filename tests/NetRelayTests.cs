using System;
using System.Linq;
using UnityEngine;
using Xunit;

// What reaches the local aircraft's root and the remote copy's root goes to the other
// players, and a respawn does not announce a new room join.
public class NetRelayTests : IDisposable
{
	readonly GlobalGamePlayInterface.GameDiffMode diff = GlobalGamePlayInterface.gameDiffMode;
	readonly int side = Global.playerSide;

	public void Dispose()
	{
		GlobalGamePlayInterface.gameDiffMode = diff;
		Global.playerSide = side;
	}

	[Fact]
	public void CopyAsksTheOwnerAndItsGearFollowsTheOwners()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		PlayerManagerNET[] planes = NetSyncTests.LocalAndRemote(bob);
		GameObject gearGo = new GameObject("Gear");
		gearGo.transform.SetParent(planes[0].player.transform);
		gearGo.AddComponent<SimLandingGear>().gearDown = false; // raised by the air start
		StateObserverController copyGear = planes[1].player.AddComponent<StateObserverController>();
		copyGear.wheelColliders = new WheelCollider[0];

		// the copy asked its owner for the state; on the owner's side (here: this player's own aircraft) the parts report it
		PhotonNetwork.SentRpc ask = PhotonNetwork.sentToOthers.Single(s => s.method == "RPC_InitialStateSync");
		Assert.Same(bob, ask.targetPlayer);
		PhotonNetwork.sentToOthers.Clear();
		PhotonNetwork.DeliverRpc(planes[0].photonView, ask.method, ask.args, PhotonNetwork.player);
		PhotonNetwork.SentRpc sent = PhotonNetwork.sentToOthers.Single();
		PhotonNetwork.DeliverRpc(planes[1].photonView, sent.method, sent.args, bob);
		Assert.True(copyGear.gearUp);
	}

	[Fact]
	public void HitOnACopyAndItsDestructionCreditTheShooter()
	{
		Host.Reset();
		PhotonPlayer bob = NetSyncTests.OnlineRoom();
		GameObject env = new GameObject("FlightEnv");
		env.tag = "FlightEnvironment";
		env.AddComponent<PhotonView>();
		env.AddComponent<RoomManagerNET>();
		PlayerManagerNET[] planes = NetSyncTests.LocalAndRemote(bob);
		SimDamagablePart owners = planes[0].player.GetComponent<SimDamagablePart>();
		owners.unitType = GlobalPilotProfile.UnitType.AIR;
		int shooterSide = (int)owners.mySide + 1;
		PhotonNetwork.player.customProperties["mySide"] = shooterSide;
		int kills = GlobalGameSession.my_Air_kills;
		PhotonNetwork.sentToOthers.Clear();

		// this player's bullet hits Bob's copy, as SimBullet reports a hit
		GameObject wing = planes[1].player.transform.Find("Wing_collider").gameObject;
		wing.SendMessageUpwards("SetLastDamageByPlayer", PhotonNetwork.player);
		wing.SendMessageUpwards("Damage", new Vector2(1000f, shooterSide));
		// on the owner's side (here: this player's own aircraft) the hit lands and destroys it
		foreach (PhotonNetwork.SentRpc hit in PhotonNetwork.sentToOthers.ToArray())
			PhotonNetwork.DeliverRpc(planes[0].photonView, hit.method, hit.args, PhotonNetwork.player);
		Host.Run(0.5f);
		Assert.Equal(kills + 1, GlobalGameSession.my_Air_kills);

		PhotonNetwork.SentRpc destroyed = PhotonNetwork.sentToOthers.Single(s => s.method == "RPC_Destroyed");
		PhotonNetwork.DeliverRpc(planes[1].photonView, destroyed.method, destroyed.args, bob);
		Assert.True(planes[1].player.GetComponent<SimDamagePartBlowUp>().isDestroyed);
	}

	[Fact]
	public void RespawnLeavesTheRunningMissionInPlace()
	{
		Host.Reset();
		CameraManager cams = new GameObject("Cameras") { tag = "CamManager" }.AddComponent<CameraManager>();
		cams.cameraControllers = new CameraController[3];
		cams.shadowDistance_good = new int[3];
		new GameObject("UICam").tag = "UICamera";
		GameManagerNETSurvival s = MultiplayerRoomTests.Spawned(new GameObject[1]);
		// the network mission under the flight environment, as the master loaded it
		s.tag = "FlightEnvironment";
		s.gameObject.AddComponent<Dyn_MissionPhotonView>();
		GameObject holder = new GameObject("Missions");
		holder.transform.SetParent(s.transform);
		Dyn_MissionManagerNetwork man = holder.AddComponent<Dyn_MissionManagerNetwork>();
		man.MissionPrefabs = new[] { Host.NewPrefab("Mission1") };
		man.MissionPrefabs[0].tag = "LoadedMission";
		Host.Step();
		PhotonNetwork.DeliverRpc(s.photonView, "RPC_LoadMission", new object[] { 0 }, PhotonNetwork.player);
		GameObject running = man.currentMission;

		s.ReSpawnPlayer(true);
		Host.Run(15f);
		Assert.True(running != null);
		Assert.Same(running, man.currentMission);
	}
}
