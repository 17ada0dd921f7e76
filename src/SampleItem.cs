/*
 * Holds references to one shop entry's button, texts, image and aircraft prefab; CreateItemList
 * fills the name, number and image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SampleItem : MonoBehaviour
{
    public Button itembutton;

    public Text itemPrice;

    public Text itemName;

    public Image itemImage;

    public Text itemNumber;

    public GameObject prefabAirCraft;
}
