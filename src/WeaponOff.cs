/*
 * Answers a ReplyWithDesc request by sending displayInfo ("OFF" by default) up the hierarchy as
 * UpdateDesc.
 */
using UnityEngine;

public class WeaponOff : MonoBehaviour {
	public string displayInfo = "OFF";// for remote player only
	void ReplyWithDesc(){
		SendMessageUpwards("UpdateDesc", displayInfo, SendMessageOptions.DontRequireReceiver );
	}
}
