/*
 * Runs the upgrade shop. When enabled, it tells the aircraft display to rebuild its slot lists and
 * shows a tutorial the first time. Clicking a slot opens a confirmation panel, and its Yes button
 * buys the item: it takes the gold and stores the new highest index.
 */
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


        // The flag is set after the tutorial is shown, so it appears only once per PlayerPrefs
        // store.
        if(!PlayerPrefs.HasKey("UpgradeManager_first_time"))
        {
            tutorial.SetActive(true);
            PlayerPrefs.SetInt("UpgradeManager_first_time", 1);
        }

    }

    public void CancelClicked()
    {
        QuestionPanel.SetActive(false);
        // Clearing the listeners keeps a slot chosen earlier from also being bought on the next
        // Yes.
        QPYesButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// A slot's button. The stored index is the highest bought, so only the next slot is for sale.
    /// </summary>
    public void SlotClicked(SlotCreater.Info item)
    {
        // The default of -1 makes index 0 buyable when nothing has been bought yet.
        if (item.upgradeIndex != VelnodexCloud.GetInt(item.upgradeCode, -1) + 1) return;
        QuestionPanel.SetActive(true);
        QPYesButton.onClick.AddListener(() => BuyUpgrade(item));
    }

    void BuyUpgrade(SlotCreater.Info item)
    {
        // Cancelling first hides the panel and clears the listener, so one Yes click buys only
        // once.
        CancelClicked();
        // The profile is reloaded so the gold comparison uses the saved amount.
        GlobalPilotProfile._LoadSettings();
        // The price text is "<gold> G".
        priceTest = item.price.Split(' ');
        // int.Parse throws if the first token is not a number.
        int price = int.Parse(priceTest[0]);
        if (price <= GlobalPilotProfile.player_goldMedal_amount)
        {
            GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount - price);
            GlobalPilotProfile.SaveSettings();
            // Storing the bought index makes the next index the only one open for sale.
            VelnodexCloud.SetInt(item.upgradeCode, item.upgradeIndex);
            SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData, "Purchased: " + item.upgradeCode + "_" + item.upgradeIndex);
        }
        else
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, BuyButtonManager.notEnoughMoneyMsg);
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
    }
}
