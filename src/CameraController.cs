/*
 * Wraps a camera and its AudioListener with enable and disable calls that other scripts reach by
 * message. On Awake it turns off every AudioSource in the scene and turns them back on five
 * seconds later.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	
	AudioListener audioListener;

	AudioSource[] aud;
	
	void Awake(){
		
		
		
		
		audioListener = gameObject.GetComponent<AudioListener>();
		
		AudioSource[] aud = (AudioSource[])FindObjectsOfType(typeof(AudioSource));

        foreach (AudioSource a in aud)
        {
            
            a.enabled = false;
			
        }
		
		// SlowStart searches again, so it enables every AudioSource found at that moment,
		// including ones created during the delay.
		Invoke("SlowStart", 5);
	}
	
	void SlowStart(){
		
		AudioSource[] aud = (AudioSource[])FindObjectsOfType(typeof(AudioSource));

        foreach (AudioSource a in aud)
        {
            
            a.enabled = true;
			
        }
		
	}
	
	
	public void EnableCamera(){
		
		// The listener is optional, but the Camera component must be present.
		if(audioListener){
			audioListener.enabled = true;
		}
		
		GetComponent<Camera>().enabled = true;
		
	}
	
	public void DisableCamera(){
		
		if(audioListener){
			audioListener.enabled = false;
		}
		
		GetComponent<Camera>().enabled = false;
		
	}
	
	
	public void IgnoreGUILayer(){
		GUILayer guiLayer = GetComponent<GUILayer>();
		guiLayer.enabled = false;
	}
	
}
