/*
 * When enabled, copies into the label the last player-count string fetched by the NetworkStats for
 * the current difficulty. It starts no query of its own, and other modes or a missing source leave
 * the label unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkStatsTEXT : MonoBehaviour {
    public Text txtText;
    public NetworkStats EasyNetworkStats;
    public NetworkStats HardNetworkStats;
    public NetworkStats RealisticNetworkStats;

    /// <summary>
    /// The label shows only what the source held at enable time; later updates are not picked up.
    /// </summary>
    void OnEnable()
    {
        switch (GlobalGamePlayInterface.gameDiffMode)
        {
            case GlobalGamePlayInterface.GameDiffMode.Easy:
                if (!!EasyNetworkStats)
                {
                    txtText.text = EasyNetworkStats.playerCountStr;
                }
                break;
            case GlobalGamePlayInterface.GameDiffMode.Hard:
                if (!!HardNetworkStats)
                {
                    txtText.text = HardNetworkStats.playerCountStr;
                }

                break;
            case GlobalGamePlayInterface.GameDiffMode.Realistic:
                if (!!RealisticNetworkStats)
                {
                    txtText.text = RealisticNetworkStats.playerCountStr;
                }
                break;
            default :
                break;

        }

    }

}
