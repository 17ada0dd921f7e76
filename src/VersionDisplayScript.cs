/*
 * Draws Global.gameVersion as a small label near the bottom-right corner of the screen on every
 * GUI pass.
 */
using UnityEngine;

public class VersionDisplayScript : MonoBehaviour {
	public GUIStyle textStyle;
	void OnGUI () {
		GUI.Label(new Rect(Screen.width - 35, Screen.height - 15, 30, 30), "" + Global.gameVersion.ToString(), textStyle);
	}	
}
