/*
 * Adds up playerCount from the listed NetworkStats instances and writes the total as "(N playing)"
 * to the main label. It also writes it to the label for the current difficulty.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkStatsSUM : MonoBehaviour {
    public NetworkStats[] networkStats;
    public Text txtSUM;
    public Text txtSUM_Easy;
    public Text txtSUM_Hard;
    public Text txtSUM_Realistic;

    void OnEnable()
    {
        // The !! uses Unity's object-to-bool conversion, so a missing or destroyed label is
        // skipped.
        if (!!txtSUM)
        {
            txtSUM.text = "Updating...";
        }
    }

    /// <summary>
    /// Example: counts 3 and 5 give "(8 playing)". Any difficulty other than Easy, Hard or
    /// Realistic updates only the main label.
    /// </summary>
    void QueryStats()
    {
        int playerCountSUM = 0;
        string stt = string.Empty;
        foreach (NetworkStats nst in networkStats)
        {
            playerCountSUM += nst.playerCount;
        }

        stt = "(" + playerCountSUM.ToString() + " playing)";
        if (!!txtSUM)
        {
            txtSUM.text = stt;
        }

        switch (GlobalGamePlayInterface.gameDiffMode)
        {
            case GlobalGamePlayInterface.GameDiffMode.Easy:
                if (!!txtSUM_Easy)
                {
                    txtSUM_Easy.text = stt;
                }
                break;
            case GlobalGamePlayInterface.GameDiffMode.Hard:
                if (!!txtSUM_Hard)
                {
                    txtSUM_Hard.text = stt;
                }
                break;
            case GlobalGamePlayInterface.GameDiffMode.Realistic:
                if (!!txtSUM_Realistic)
                {
                    txtSUM_Realistic.text = stt;
                }
                break;
            default :
                break;
        }
    }

}
