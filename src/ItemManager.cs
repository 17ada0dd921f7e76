/*
 * Keeps named item presets and a list of items added from them by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour {

	private List<Item> items = new List<Item>();
	private Dictionary<string, Item> itemPresets = new Dictionary<string, Item>();
	
	public void SetPreset(string name, Item preset)
	{
		itemPresets[name] = preset;
	}
	
	public Item AddNew(string name)
	{
		// Throws KeyNotFoundException if no preset was set under this name.
		Item i = itemPresets[name];
		items.Add(i);
		return i;
	}

}
