/*
 * Hides the listed objects while any camera sees this renderer and shows them again once no camera
 * sees it.
 */
using UnityEngine;

public class FarViewLODController : MonoBehaviour {
	public GameObject[] LOD_GameObjects;
	void OnBecameVisible() {
		foreach(GameObject go in LOD_GameObjects){
			go.SetActive(false);
		}
	}
	
	void OnBecameInvisible() {
		foreach(GameObject go in LOD_GameObjects){
			go.SetActive(true);
		}
	}
}
