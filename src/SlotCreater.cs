/*
 * Builds the slot buttons of an upgrade panel from itemList. ClearList empties itemList and
 * destroys every child of slotParent, so the list is filled after clearing and before
 * PopulateList, which makes one slotPrefab per item with its text and sprite, named
 * upgradeCode_upgradeIndex.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills an upgrade panel with one slot per item of the selected aircraft's upgrade list.
/// </summary>
public class SlotCreater : MonoBehaviour {

	[System.Serializable]
	public class Info : UpgradeInfo.Info
	{
		public string upgradeCode;
		public int upgradeIndex;
		public float fuelLoad = 1.0f;

		/// <summary>
		/// Reads and writes the base class's image, the sprite a slot shows.
		/// </summary>
		public Sprite icon {
			get { return image; }
			set { image = value; }
		}
	}

	public UpgradeList.UpgradeType upgradeType;
	public List<Info> itemList = new List<Info> ();

	public GameObject slotPrefab;
	public Transform slotParent;

	public void ClearList () {
		itemList.Clear ();
		foreach (Transform slot in slotParent) {
			Destroy (slot.gameObject);
		}
	}

	public void PopulateList () {
		foreach (Info item in itemList) {
			GameObject slot = Instantiate (slotPrefab) as GameObject;
			SampleItem sample = slot.GetComponent<SampleItem> ();
			sample.itemName.text = item.desc;
			sample.itemPrice.text = item.price;
			sample.itemImage.sprite = item.icon;
			slot.name = item.upgradeCode + "_" + item.upgradeIndex;
			Info bought = item;
			// Each listener keeps its own slot's item and looks up the UpgradeManager only when
			// clicked.
			sample.itembutton.onClick.AddListener (() => FindObjectOfType<UpgradeManager> ().SlotClicked (bought));
			slot.transform.SetParent (slotParent, false);
		}
	}
}
