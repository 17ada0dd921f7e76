using UnityEngine;
using UnityEngine.UI;


public class UpgradeManager : MonoBehaviour
{

    public GameObject goAircraftDisplay;
    public GameObject ui_MAIN;
    public GameObject QuestionPanel;
    public Button QPYesButton;
    public GameObject tutorial;

    string[] priceTest;

    void OnEnable()
    {
        Debug.Log("Enable Upgrade");

        //Rearrange upgrade slot's infomation
        goAircraftDisplay.BroadcastMessage("UpdateUpgradeSlotData");


        // The flag is written when the tutorial opens, so it shows only on the first enable.
        if(!PlayerPrefs.HasKey("UpgradeManager_first_time"))
        {
            tutorial.SetActive(true);
            PlayerPrefs.SetInt("UpgradeManager_first_time", 1);
        }

    }

    public void CancelClicked()
    {
        QuestionPanel.SetActive(false);
        // Drops this question's Yes handlers so a later question does not run them too.
        QPYesButton.onClick.RemoveAllListeners();
    }
}
