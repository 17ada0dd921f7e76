/*
 * Counts share and ad-watch clicks in memory and opens the daily panel on the first share or the
 * fifth ad watch; liking does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyLimitCounter : MonoBehaviour {

    public Button likeFacebook;
    public Button shareFacebook;
    public Button adWatch;
    private int shareCount;
    private int adWatchCount;
    public GameObject dailyPanel;
    

    public void LikeFbClicked()
    {

    }

    public void ShareFbClicked()
    {
        shareCount++;
        // A threshold of 1 means the very first share opens the panel.
        if(shareCount>= 1)
        {
            dailyPanel.SetActive(true);

        }

    }

    public void AdWatchClicked()
    {
        adWatchCount++;
        // The fifth ad watch reaches 5 and opens the panel, and so does every watch after it.
        if(adWatchCount>= 5)
        {
            dailyPanel.SetActive(true);
        }
    }
    

}
