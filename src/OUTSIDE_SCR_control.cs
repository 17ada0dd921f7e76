/*
 * Sets this camera to a full-viewport black clear and, every half second, shows or hides a named
 * display's renderer. Under the tail camera, the display follows this camera's enabled state;
 * otherwise it is hidden unless auto_off_If_Inside is false.
 */
using UnityEngine;

public class OUTSIDE_SCR_control : MonoBehaviour {
	
	public string UIdisplayName = "displayRWR";
	
	GameObject display;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate",0.5f,0.5f);
		
		GetComponent<Camera>().rect = new Rect (0, 0, 1, 1);
		// Looked up only once, so the display must exist at Start; if it does not, the polling
		// does nothing.
		display = GameObject.Find(UIdisplayName);
		GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
		GetComponent<Camera>().backgroundColor = Color.black;
	}
	
	
	public bool auto_off_If_Inside = true;
	
	
	void OnDestroy(){
		if(display){
			display.GetComponent<Renderer>().enabled = false;
		}
	}
	
	void SlowUpdate(){
		
		if(display == null) return;
		
		if(Camera.main.name == "cameraTail"){
			display.GetComponent<Renderer>().enabled = GetComponent<Camera>().enabled;
		}else{
			if(auto_off_If_Inside){
				display.GetComponent<Renderer>().enabled = false;
			}else{
				if(GetComponent<Camera>().enabled){
					display.GetComponent<Renderer>().enabled = true;
				}else{
					display.GetComponent<Renderer>().enabled = false;
				}
				
			}
		}
	}
	
	void PilotEjected() {
		Destroy(gameObject);
	}
	
	bool camState;
	
	void DisableCameras() {
		camState = GetComponent<Camera>().enabled;
		
		GetComponent<Camera>().enabled = false;
	}
	
	void EnableCameras() {
		// Before any DisableCameras call, camState is false, so this call turns the camera off.
		GetComponent<Camera>().enabled = camState;
	}
}
