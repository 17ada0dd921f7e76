/*
 * Opens the URL when a tap message names this button and the current distribution platform
 * matches.
 */
using UnityEngine;

public class OpenURLOnTap : MonoBehaviour {
	public GlobalDist.PlatformDistribution platform;	
	public string buttonName;
	public string URL;
	
	void TouchTap(string source){
		if(source == buttonName && GlobalDist.platDist == platform){
			Debug.Log("hi"+Time.time);
			Application.OpenURL(URL);
		}
	}
	
}
