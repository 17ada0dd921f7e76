/*
 * Receives Photon RPCs aimed at this networked player and relays each one, as a Unity
 * BroadcastMessage, to the GameObject held in playerManager.player and all its children. Every
 * handler takes the same path: it re-reads playerManager.player into the shared player field, does
 * nothing if that object is null or destroyed, and otherwise broadcasts a fixed message name with
 * the RPC's arguments. Only RPC_Destroyed and RPC_StruckWater check that the sender owns this
 * PhotonView. The two targeting RPCs first resolve a name string to a scene Transform through
 * FindTarget, and a few handlers send two messages in a set order.
 */
using UnityEngine;


/// <summary>
/// another way to handle the RPC
/// </summary>
public class PlayerMessageManagerNET : Photon.MonoBehaviour
{

    /// <summary>
    /// Must be assigned before any RPC arrives: every handler dereferences it, so a missing
    /// reference throws NullReferenceException rather than skipping the call.
    /// </summary>
    public PlayerManagerNET playerManager;
    /// <summary>
    /// Overwritten at the start of each handler, and no handler reads a value left by an earlier
    /// call, so it always reflects the current playerManager.player.
    /// </summary>
    GameObject player;

    [RPC]
    void RPC_Destroyed(PhotonMessageInfo info)
    {
        // Acts only when the RPC came from the owner of this PhotonView; the same call sent by any
        // other client is dropped without effect.
        if (info.sender.ID == photonView.owner.ID)
        {
            player = playerManager.player;
            // Unity's object truth test is false both for null and for a destroyed GameObject, so
            // a call that arrives while no live player object is held is ignored.
            if (player)
                player.BroadcastMessage("Destroyed", SendMessageOptions.DontRequireReceiver);
        }
    }

    [RPC]
    void RPC_StruckWater(PhotonMessageInfo info)
    {
        // Same owner check as RPC_Destroyed, so only the owner's message triggers StruckWater.
        if (info.sender.ID == photonView.owner.ID)
        {
            player = playerManager.player;
            if (player)
                player.BroadcastMessage("StruckWater", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Unlike the two handlers above, neither this nor any handler below checks the sender;
    /// whichever client calls it, weaponIndex is passed through unchanged to SetWeapon.
    /// </summary>
    [RPC]
    void RPC_SelectWeapon(int weaponIndex, PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("SetWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Carries no arguments, so JettisonNow receivers can only act on their own current state.
    /// </summary>
    [RPC]
    void RPC_JettisonWeapon()
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("JettisonNow", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// The distance becomes the single argument of _SetGunConvergence; with DontRequireReceiver, a
    /// player hierarchy lacking that method produces no error.
    /// </summary>
    [RPC]
    void RPC_SetGunConvergence(float dist)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("_SetGunConvergence", dist, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// FireWeapon and StopWeapon below form a pair keyed by the same weaponIndex, so a receiver can
    /// stop exactly the weapon it started.
    /// </summary>
    [RPC]
    void RPC_FireWeapon(int weaponIndex)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("FireWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_StopWeapon(int weaponIndex)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("StopWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Cannon start and stop pair that carries no index, kept separate from the indexed FireWeapon
    /// and StopWeapon messages.
    /// </summary>
    [RPC]
    void RPC_FireWeaponCannon(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("FireWeaponCannon", SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_StopWeaponCannon(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("StopWeaponCannon", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// targetOwnerName is resolved to a local Transform first; if FindTarget finds no match, no
    /// SetSemiActiveTarget message is sent at all.
    /// </summary>
    [RPC]
    void RPC_SetSemiActiveTarget(string targetOwnerName, PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
        {
            Transform target = FindTarget(targetOwnerName);
            if (target)
            {
                player.BroadcastMessage("SetSemiActiveTarget", target, SendMessageOptions.DontRequireReceiver);

            }
        }
    }
    /// <summary>
    /// Same name resolution as RPC_SetSemiActiveTarget, but the Transform goes to
    /// SetHeatSeekTarget.
    /// </summary>
    [RPC]
    void RPC_SetHeatSeekTarget(string targetOwnerName, PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
        {
            Transform target = FindTarget(targetOwnerName);
            if (target)
            {
                player.BroadcastMessage("SetHeatSeekTarget", target, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// Clearing needs no name lookup, so it is sent whenever a player object exists.
    /// </summary>
    [RPC]
    void RPC_ClearHeatSeekTarget(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
        {
            player.BroadcastMessage("ClearHeatSeekTarget", SendMessageOptions.DontRequireReceiver);
        }
    }
    [RPC]
    void RPC_ClearSemiActiveTarget(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
        {
            player.BroadcastMessage("ClearSemiActiveTarget", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Sends ReLoad and then SetObserverMode; loadout and skin changes below end with the same
    /// SetObserverMode message, always after the change it follows.
    /// </summary>
    [RPC]
    void RPC_Reload(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
        {
            player.BroadcastMessage("ReLoad", SendMessageOptions.DontRequireReceiver);
            player.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// The receiving method name is spelled RePair; SendMessage matches names exactly, so this
    /// string must stay in step with the receiving component.
    /// </summary>
    [RPC]
    void RPC_Repair(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
        {
            player.BroadcastMessage("RePair", SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// Gear up and gear down are separate RPCs rather than one flag, so each call names the wanted
    /// end position.
    /// </summary>
    [RPC]
    void RPC_LandingGearUp(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("LandingGearUp", SendMessageOptions.DontRequireReceiver);

    }
    [RPC]
    void RPC_LandingGearDown(PhotonMessageInfo info)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("LandingGearDown", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// The airbrake message names begin in lower case and must match the receiving method names
    /// exactly.
    /// </summary>
    [RPC]
    void RPC_SendAirbrakeDeploy()
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("deployAirbrake", SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_SendAirbrakeRetract()
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("retractAirbrake", SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_AfterburnON()
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("AfterburnON", SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_AfterburnOFF()
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// animationSpeed is passed on to RemoteHookUp, and likewise to RemoteHookDown below, so the
    /// remote copy animates at the rate given by the caller.
    /// </summary>
    [RPC]
    void RPC_HookUp( float animationSpeed )
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("RemoteHookUp", animationSpeed, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_HookDown( float animationSpeed)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("RemoteHookDown", animationSpeed, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Maps to OpenCanopy and CloseCanopy, the same message names the Reload trigger zone sends
    /// locally to a vehicle inside it.
    /// </summary>
    [RPC]
    void RPC_CanopyOpen()
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("OpenCanopy", SendMessageOptions.DontRequireReceiver);

    }
    [RPC]
    void RPC_CanopyClose()
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("CloseCanopy", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Head and gun turret rotations arrive as Vector2 values and are forwarded unchanged to their
    /// matching receiver methods.
    /// </summary>
    [RPC]
    void RPC_UpdatePilotHeadRotation(Vector2 headRotation)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("UpdatePilotHeadRotation", headRotation, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_SendGunTurretRotation(Vector2 turretRotation)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("ReceiveGunTurretRotation", turretRotation, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Only relays the part name; whatever PlaneDamageSync does with it happens on the receiving
    /// components.
    /// </summary>
    [RPC]
    void RPC_PlaneDamageSync(string partName)
    {
        player = playerManager.player;
        if (player)
            player.BroadcastMessage("PlaneDamageSync", partName, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_SetLoadoutConfig(int loadoutConfigID)
    {
        player = playerManager.player;
        if (player)
        {
            player.BroadcastMessage("UpdateLoadOutConfig", loadoutConfigID, SendMessageOptions.DontRequireReceiver);
            player.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }
    }
    [RPC]
    void RPC_SetSkinIndex(int index)
    {
        player = playerManager.player;

        if (player)
        {
            // Logs the incoming index behind a marker prefix before forwarding it.
            Debug.Log("*******************" + index);
            player.BroadcastMessage("UpdateSkinIndex", index, SendMessageOptions.DontRequireReceiver);
            player.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// From here several handlers omit DontRequireReceiver, so Unity logs an error when no
    /// component on the player hierarchy implements the named message.
    /// </summary>
    [RPC]
    void RPC_PilotEjectNow()
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("EjectNow");
    }
    [RPC]
    void RPC_PlayerCollectPassenger(string passengerName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("RequestCollectPassenger", passengerName);
    }
    [RPC]
    void RPC_PlayerReleasePassengers(PhotonMessageInfo messageInfo)
    {
        player = playerManager.player;
        // Forwards the PhotonPlayer that sent the RPC, taken from messageInfo, rather than a value
        // supplied as an argument.
        if (player) player.BroadcastMessage("RequestReleasePassengers", messageInfo.sender);
    }
    [RPC]
    void RPC_EngineFireSmokeEffects(string engineName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_EngineFireSmokeEffects", engineName);
    }
    /// <summary>
    /// Sends the part name first and the health value second: REMOTE_UpdatePartialHealthPercent
    /// carries only the float, so receivers depend on PartialDamage_SetName having arrived before
    /// it.
    /// </summary>
    [RPC]
    void RPC_UpdatePartialHealthPercent(string partName, float partHealth)
    {
        player = playerManager.player;
        if (player)
        {
            // Logs the local time at which the update arrived.
            Debug.Log(Time.time);
            player.BroadcastMessage("PartialDamage_SetName", partName);
            player.BroadcastMessage("REMOTE_UpdatePartialHealthPercent", partHealth, SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// This handler and the six below it each forward one part name to a REMOTE_-prefixed message
    /// with DontRequireReceiver; the four damage texture RPCs differ only in the message name.
    /// </summary>
    [RPC]
    void RPC_BreakAway(string partName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_BreakAway", partName, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_ExecuteFireEffect(string partName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_ExecuteFireEffect", partName, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_ApplyDamageTexture1(string partName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_ApplyDamageTexture1", partName, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_ApplyDamageTexture2(string partName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_ApplyDamageTexture2", partName, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_ApplyDamageTexture3(string partName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_ApplyDamageTexture3", partName, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_ApplyDamageTexture4(string partName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_ApplyDamageTexture4", partName, SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_ControlSurfaceDestroy(string partName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_ControlSurfaceDestroy", partName, SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Unlike the part-name handlers above, REMOTE_RepairEngine is sent with a required receiver.
    /// </summary>
    [RPC]
    void RPC_RepairEngine(string engineName)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_RepairEngine", engineName);
    }
    /// <summary>
    /// The flaps value is forwarded as received; no range is enforced here.
    /// </summary>
    [RPC]
    void RPC_ApplyFlapsSetting(float flaps)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_ApplyFlapsSetting", flaps, SendMessageOptions.DontRequireReceiver);

    }
    [RPC]
    void RPC_Explode_REMOTE()
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("Explode", SendMessageOptions.DontRequireReceiver);
    }
    [RPC]
    void RPC_ExecutePropDamage_REMOTE()
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("ExecutePropDamage", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// Only relays InitialStateSync; the sender info is not checked.
    /// </summary>
    [RPC]
    void RPC_InitialStateSync(
        PhotonMessageInfo info
        )
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("InitialStateSync", SendMessageOptions.DontRequireReceiver);
    }
    /// <summary>
    /// vDamage is forwarded to Damage with a required receiver.
    /// </summary>
    [RPC]
    void RPC_Damage(Vector2 vDamage,
        PhotonMessageInfo info
        )
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("Damage", vDamage);
    }
    /// <summary>
    /// Same two-step order as RPC_UpdatePartialHealthPercent: the name goes first, then the Vector2
    /// damage through REMOTE_PartialDamage, both with required receivers; the part name is also
    /// logged.
    /// </summary>
    [RPC]
    void RPC_PartialDamage(string partName, Vector2 vDamage,
        PhotonMessageInfo info
        )
    {
        player = playerManager.player;
        if (player)
        {
            Debug.Log(partName);
            player.BroadcastMessage("PartialDamage_SetName", partName);
            player.BroadcastMessage("REMOTE_PartialDamage", vDamage);
        }
    }
    [RPC]
    void RPC_EngineDamage(string engineName,
        PhotonMessageInfo info
        )
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("REMOTE_EngineDamage", engineName);
    }
    /// <summary>
    /// The PhotonPlayer argument is passed through unchanged to SetLastDamageByPlayer.
    /// </summary>
    [RPC]
    void RPC_SetLastDamageByPlayer(PhotonPlayer _lastDamageByPlayer)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("SetLastDamageByPlayer", _lastDamageByPlayer);
    }
    /// <summary>
    /// The three radar warning RPCs each forward a Vector3 relPos to a message named after the
    /// warning kind: LOCK, LAUNCH or SEARCH.
    /// </summary>
    [RPC]
    void RPC_RWR_Vector_LOCK(Vector3 relPos)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("RWR_Vector_LOCK", relPos);
    }
    [RPC]
    void RPC_RWR_Vector_LAUNCH(Vector3 relPos)
    {
        // Writes a fixed marker string to the log each time a launch warning arrives.
        Debug.Log("hallow----------------------------");
        player = playerManager.player;
        if (player) player.BroadcastMessage("RWR_Vector_LAUNCH", relPos);
    }
    [RPC]
    void RPC_RWR_Vector_SEARCH(Vector3 relPos)
    {
        player = playerManager.player;
        if (player) player.BroadcastMessage("RWR_Vector_SEARCH", relPos);
    }

    /// <summary>
    /// Scans every active Transform in the scene on each call and returns the first, in the order
    /// FindObjectsOfType yields them, whose name contains '~' followed by the extracted name, or
    /// null if none does. Example: "a~p1" extracts "p1", which matches "jet~p1" but also "jet~p10",
    /// because the test is a substring match.
    /// </summary>
    Transform FindTarget(string targetOwnerName)
    {
        // Takes the text between the first and second '~'; an input with no '~' gives a
        // one-element array, and indexing [1] throws IndexOutOfRangeException.
        string playerName = targetOwnerName.Split('~')[1];
        Object[] transforms = FindObjectsOfType(typeof(Transform));
        foreach (Object tOBJ in transforms)
        {
            Transform t = (Transform)tOBJ;
            if (t.name.Contains("~" + playerName))
            {
                return t;
            }
        }
        return null;
    }


}
