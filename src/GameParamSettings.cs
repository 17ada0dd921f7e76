/*
 * Holds single-player options set in the inspector and copies them into GlobalNetwork and
 * GlobalInput at Start. When the game plays online, the global values are left as they are. The
 * easy flight model and no-blackout options default to on.
 */
using UnityEngine;

public class GameParamSettings : MonoBehaviour {
    // these are for single player mode

    public bool isAllowCollision;
    public bool isAllowFriendlyFires;
    public bool isNoDamage;
    public bool isUnlimitedAmmo;
    public bool isUnlimitedCannon;
    public bool isUnlimitedFuel;
    public bool isNoHUD;
    public bool isNoOutsideView;
    public bool isNoTargetView;
    public bool isEasyFlightModel = true;
    public bool isNoBlackOut = true;

    void Start() {

        if (!Global.playOnlineMode) {
            // single player game params

            GlobalNetwork.isAllowCollisions = isAllowCollision;
            GlobalNetwork.isAllowFriendlyFires = isAllowFriendlyFires;
            GlobalNetwork.isNoDamage = isNoDamage;
            GlobalNetwork.isUnlimitedAmmo = isUnlimitedAmmo;
            GlobalNetwork.isUnlimitedCannon = isUnlimitedCannon;
            GlobalNetwork.isUnlimitedFuel = isUnlimitedFuel;
            GlobalNetwork.isNoHUD = isNoHUD;
            GlobalInput.easyFlightModel = isEasyFlightModel;
            GlobalNetwork.isNoBlackOut = isNoBlackOut;
            GlobalNetwork.isNoOutsideView = isNoOutsideView;
            GlobalNetwork.isNoTargetView = isNoTargetView;

        }


    }

}
