/*
 * Copies a static status string, which any code can set, into a label every frame, and empties it
 * whenever the panel is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.UI; 

public class LoadingPanelController : MonoBehaviour {
	public static string detailLoadingText;
	public Text TextDetailLoading;
	
	void OnEnable(){
		detailLoadingText = "";
		TextDetailLoading.text = detailLoadingText;
	}
	
	void OnDisable(){
		detailLoadingText = "";
		TextDetailLoading.text = detailLoadingText;
	}
	
	void Update(){
		TextDetailLoading.text = detailLoadingText;
	}

}
