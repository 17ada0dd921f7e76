/*
 * Builds a shop list from serialized Item entries: each entry becomes a cloned button under a
 * panel, and clicking one opens a PanelHandle question box wired to buy or go back. Points reset
 * to 1000 in Start and are spent when the parsed price fits the balance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Price and number are kept as text; the price must parse as an integer, or ItemPurchase throws.
/// </summary>
[System.Serializable]
public class Item
{
    public string name;
    public string price;
    public string number;
    public Sprite image;
}

public class CreateItemList : MonoBehaviour {

    public int points;

    public Text currentPoints;

    public GameObject sampleButton;

    public GameObject yesButtonObj;

    public List<Item> itemList;

    public Transform menuPanel;

    private PanelHandle panelHandle;

    void Start () {
        panelHandle = GetComponent<PanelHandle>();
        // Overrides any value set in the Inspector, so each run starts at 1000 points.
        points = 1000;
        currentPoints.text = "Points: " + points;
        // create items to the menu panel
        PopulateList();
    }

    void PopulateList()
    {
        foreach(var item in itemList)
        {
            //create item
            GameObject newItem = Instantiate(sampleButton) as GameObject;
            SampleItem sample = newItem.GetComponent<SampleItem>();
            sample.itemName.text = item.name;
            sample.itemNumber.text = item.number;
            sample.itemImage.sprite = item.image;

            newItem.transform.SetParent(menuPanel);
            // Local copy captured by the listener, so each button passes its own item.
            Item itemInfo = item;
          
            sample.GetComponent<Button>().onClick.AddListener(() => { ItemClicked(itemInfo); });

        }
    }

    void ItemClicked(Item i)
    {
        Debug.Log(i);
        // pop up, are you sure you want to purchase?
        panelHandle.ButtonPressed();
        yesButtonObj.SetActive(true);
        panelHandle.QuestionText(i.name + " will cost " + i.price  +". Are you sure you want to buy it?");
        panelHandle.YesNoText("Yes", "No");
        // Listeners pile up on every item click; ItemPurchase clears the yes listeners and GoBack
        // clears both.
        panelHandle.yesButton.onClick.AddListener(()=> { ItemPurchase(i); });
        panelHandle.noButton.onClick.AddListener(() => { GoBack(); });
    }

    void ItemPurchase(Item i)
    {
        yesButtonObj.SetActive(false);
        // if user has enough point than
        if(points >= int.Parse(i.price))
        {
            panelHandle.QuestionText("Thanks for the purchase!!!");
            // Spending the exact balance is allowed: 1000 points buying a 1000 item leaves 0.
            points -= int.Parse(i.price);
            currentPoints.text = "Your current points is $" + points;
           
        }
        else
        {
            // user don't have enough point and let them know
            panelHandle.QuestionText("You don't have enough points!");
        }
        // After the result only the no button offers a choice, labelled "Return", and the yes
        // listeners are dropped next.
        panelHandle.YesNoText(null, "Return");
        panelHandle.yesButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Closes the question panel and removes both buttons' listeners, so the next item click starts
    /// with fresh handlers.
    /// </summary>
    public void GoBack()
    {
        Debug.Log("GoBack called");
        panelHandle.questionPanel.SetActive(false);
       
        panelHandle.yesButton.onClick.RemoveAllListeners();
        panelHandle.noButton.onClick.RemoveAllListeners();
    }

}
