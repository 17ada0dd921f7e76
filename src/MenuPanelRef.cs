using UnityEngine;

/// <summary>
/// The upgrade panels under "Main Panels", one per upgrade type.
/// </summary>
public class MenuPanelRef : MonoBehaviour {

	public GameObject[] refPanels;
}
