/*
 * Forwards the local aircraft's events to the other players. Each receiver, whether called
 * directly by the damage parts or reached by a message sent up or broadcast on the aircraft, hands
 * an RPC name and its arguments to Send. Send calls that RPC on parentNETManager's photonView for
 * PhotonTargets.Others. Most receivers pass their arguments as they came; SetSemiActiveTarget
 * sends the target's root name instead. Nothing is queued or kept, so a message raised while
 * parentNETManager is unset is lost.
 */
using UnityEngine;

/// <summary>
/// Sits on the root of the local player's aircraft. Sends the state changes of the aircraft and
/// its parts to the other players through the RPCs of PlayerMessageManagerNET, on the photonView of
/// the PlayerManagerNET that spawned it.
/// </summary>
public class StateSyncNET : MonoBehaviour {

	public PlayerManagerNET parentNETManager;

	/// <summary>
	/// The params array goes to PhotonView.RPC as the RPC's argument list, so each receiver's
	/// argument count and order are what the RPC gets. Others leaves out this client, so the owner
	/// never runs these RPCs on its own aircraft.
	/// </summary>
	void Send (string rpcName, params object[] args) {
		if (parentNETManager) {
			parentNETManager.photonView.RPC (rpcName, PhotonTargets.Others, args);
		}
	}

	// Called by the damage parts with their transform.name.
	public void ControlSurfaceDestroy (string partName) { Send ("RPC_ControlSurfaceDestroy", partName); }
	public void ExecuteFireEffect (string partName) { Send ("RPC_ExecuteFireEffect", partName); }
	public void BreakAway (string partName) { Send ("RPC_BreakAway", partName); }
	public void ApplyDamageTexture1 (string partName) { Send ("RPC_ApplyDamageTexture1", partName); }
	public void ApplyDamageTexture2 (string partName) { Send ("RPC_ApplyDamageTexture2", partName); }
	public void ApplyDamageTexture3 (string partName) { Send ("RPC_ApplyDamageTexture3", partName); }
	public void ApplyDamageTexture4 (string partName) { Send ("RPC_ApplyDamageTexture4", partName); }

	// Messages sent upward by the aircraft's parts.
	void CanopyOpen () { Send ("RPC_CanopyOpen"); }
	void CanopyClose () { Send ("RPC_CanopyClose"); }
	void HookUp (float animationSpeed) { Send ("RPC_HookUp", animationSpeed); }
	void HookDown (float animationSpeed) { Send ("RPC_HookDown", animationSpeed); }
	void SendAirbrakeDeploy () { Send ("RPC_SendAirbrakeDeploy"); }
	void SendAirbrakeRetract () { Send ("RPC_SendAirbrakeRetract"); }
	void SelectWeapon (int weaponIndex) { Send ("RPC_SelectWeapon", weaponIndex); }
	void JettisonWeapon () { Send ("RPC_JettisonWeapon"); }
	/// <summary>
	/// These four go under RPC names without the Remote prefix, RPC_FireWeapon and the rest, with
	/// the weapon index unchanged.
	/// </summary>
	void RemoteFireWeapon (int weaponIndex) { Send ("RPC_FireWeapon", weaponIndex); }
	void RemoteStopWeapon (int weaponIndex) { Send ("RPC_StopWeapon", weaponIndex); }
	void RemoteFireWeaponCannon () { Send ("RPC_FireWeaponCannon"); }
	void RemoteStopWeaponCannon () { Send ("RPC_StopWeaponCannon"); }
	void SetGunConvergence (float dist) { Send ("RPC_SetGunConvergence", dist); }
	void SetLoadoutConfig (int loadoutConfigID) { Send ("RPC_SetLoadoutConfig", loadoutConfigID); }
	void SetSkinIndex (int index) { Send ("RPC_SetSkinIndex", index); }
	void PilotEjectNow () { Send ("RPC_PilotEjectNow"); }
	void PlayerCollectPassenger (string passengerName) { Send ("RPC_PlayerCollectPassenger", passengerName); }
	void PlayerReleasePassengers () { Send ("RPC_PlayerReleasePassengers"); }
	void EngineDamage (string engineName) { Send ("RPC_EngineDamage", engineName); }
	void EngineFireSmokeEffects (string engineName) { Send ("RPC_EngineFireSmokeEffects", engineName); }
	void RepairEngine (string engineName) { Send ("RPC_RepairEngine", engineName); }
	/// <summary>
	/// Sent as RPC_PlaneDamageSync, without the NET suffix.
	/// </summary>
	void PlaneDamageSyncNET (string partName) { Send ("RPC_PlaneDamageSync", partName); }
	/// <summary>
	/// Sent as RPC_ApplyFlapsSetting with the flaps value unchanged.
	/// </summary>
	void AppleFlapsSetting_NET (float flaps) { Send ("RPC_ApplyFlapsSetting", flaps); }
	void Explode_REMOTE () { Send ("RPC_Explode_REMOTE"); }
	void ExecutePropDamage_REMOTE () { Send ("RPC_ExecutePropDamage_REMOTE"); }
	/// <summary>
	/// Sent as the shorter RPC_Reload and RPC_Repair, with no arguments.
	/// </summary>
	void ReloadNetwork () { Send ("RPC_Reload"); }
	void RepairNetwork () { Send ("RPC_Repair"); }
	void SendGunTurretRotation (Vector2 turretRotation) { Send ("RPC_SendGunTurretRotation", turretRotation); }
	void LandingGearUp () { Send ("RPC_LandingGearUp"); }
	void LandingGearDown () { Send ("RPC_LandingGearDown"); }
	void AfterburnON () { Send ("RPC_AfterburnON"); }
	void AfterburnOFF () { Send ("RPC_AfterburnOFF"); }
	void UpdatePilotHeadRotation (Vector2 headRotation) { Send ("RPC_UpdatePilotHeadRotation", headRotation); }
	void StruckWater () { Send ("RPC_StruckWater"); }

	// Messages broadcast on the aircraft. The target goes by its root's name, "<name>~<viewID>".
	void Destroyed () { Send ("RPC_Destroyed"); }
	/// <summary>
	/// Only the root's name goes out, as a string; a null target throws on target.root before
	/// anything is sent.
	/// </summary>
	void SetSemiActiveTarget (Transform target) { Send ("RPC_SetSemiActiveTarget", target.root.name); }
	void ClearSemiActiveTarget () { Send ("RPC_ClearSemiActiveTarget"); }
}
