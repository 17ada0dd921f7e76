using UnityEngine;

public class LoadIntroScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Waits 3 seconds, then loads the scene named "intro".
		Invoke("SlowStart",3);
		
	}
	
	void SlowStart(){
		Application.LoadLevel("intro");
	}
	

}
