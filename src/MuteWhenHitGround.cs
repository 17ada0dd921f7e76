/*
 * Mutes this object's audio when its first contact point is with a collider on layer 8.
 */
using UnityEngine;

public class MuteWhenHitGround : MonoBehaviour {
	
	void OnCollisionEnter(Collision collision) {
		if(collision.contacts[0].otherCollider.gameObject.layer == 8) {
			GetComponent<AudioSource>().mute = true;
		}
	}
}
