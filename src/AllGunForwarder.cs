/*
 * Passes a trigger to every GameObject in weapons and their children. Half a second later, it
 * sends weaponDesc up the parent chain.
 */
using UnityEngine;

public class AllGunForwarder : MonoBehaviour {

	public string weaponDesc;
	public GameObject[] weapons;

	void ReplyWithDesc(){
		SendMessageUpwards("UpdateDesc", weaponDesc, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The cannon trigger goes through the same path as the normal trigger.
	/// </summary>
	void TriggerCannon(){
		Trigger ();
	}

	void Trigger(){
		foreach (GameObject weapon in weapons) {
			weapon.BroadcastMessage("Trigger", SendMessageOptions.DontRequireReceiver);
		}
		Invoke ("ReplyWithDesc", 0.5f);
	}
}
