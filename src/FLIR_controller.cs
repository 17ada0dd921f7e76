/*
 * Shows a targeting camera on a UI raw image only while the gunner has a target, and turns the
 * camera to face it. At Start it finds the screen, switches both off when the no-target-view
 * setting is on, and sets the gunner's target layer by the player's side.
 */
using UnityEngine;

public class FLIR_controller : MonoBehaviour {

	public AIGunner gunner;
	private Transform t;
	public GameObject display;
	public UnityEngine.UI.RawImage rawImage;
	
	void Start () {
		display = FindObjectOfType<BasicTouchControlManager>().flirScreen;
		if(display){
			rawImage = display.GetComponent<UnityEngine.UI.RawImage>();
			if(GlobalNetwork.isNoTargetView){
				display.SetActive(false);
				gameObject.SetActive(false);
			}
		}
		GetComponent<Camera>().enabled = false;
		t = transform;
		if(Global.playerSide == 1){
			// Side 1 targets layer 15, and any other side targets layer 13.
			gunner.targetLayer.value=1<<15;
		}else{
			gunner.targetLayer.value=1<<13;
		}
		gunner.ignore_player = true;
	}
	
	void Update () {
		if(rawImage == null){
			return;
		}
		if(gunner !=null && gunner.myTarget != null){
			GetComponent<Camera>().enabled = true;
			rawImage.enabled = true;
			t.LookAt(gunner.myTarget);
		}else{
			GetComponent<Camera>().enabled = false;
			rawImage.enabled = false;
		}
	}
}
