using UnityEngine;

public class ArcadeButtonController : MonoBehaviour {
	void OnEnable () {
		BroadcastMessage("ButtonGrayed");	// prevent user from tap first, pause a little bit...after ServerData is loaded.
		Invoke("SlowEnable", 1f );
	}
	/// <summary>
	/// Runs on every enable. Without DontRequireReceiver, a missing receiver logs an error.
	/// </summary>
	void SlowEnable(){
		if ( GlobalGamePlayInterface.allowToPlayInArcadeMode ){
			//enable
			BroadcastMessage("ButtonEnabled");
		} else {
			//disable
			BroadcastMessage("ButtonGrayed");
		}
	}
}
