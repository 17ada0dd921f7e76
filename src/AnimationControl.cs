/*
 * Plays a propeller animation at a speed that grows with the linked rigidbody's velocity. On
 * Explode or PropDamaged it freezes the spin and swaps to damaged visuals, and RePair swaps them
 * back.
 */
using UnityEngine;

public class AnimationControl : MonoBehaviour {
	public Animation ani;
	public float speed;
	public AnimationClip clip;
	public Renderer spinPropRenderer;
	public Renderer damagePropRenderer;
	public GameObject[] gameObjectsToDisableAfterDamage;
	public bool isDamaged;
	public Rigidbody mainRig;
	// Use this for initialization
	void Start () {
		// The clip's state is looked up by name, so clip must be one of the clips in ani.
		ani[clip.name].speed = speed;
	}
	void SetRigidbodyRef(Rigidbody rig){
		mainRig = rig;
	}
	void Explode(){
		PropDamaged ();
	}
	void PropDamaged(){
		isDamaged = true;

		// With speed set to 0 and isDamaged set, Update stops changing the speed, so the propeller
		// stays still.
		ani [clip.name].speed = 0;
		if (damagePropRenderer) {
			damagePropRenderer.enabled = true;
		}
		if (spinPropRenderer) {
			spinPropRenderer.enabled = false;
		}
		foreach(GameObject go in gameObjectsToDisableAfterDamage){
			go.SetActive(false);
		}

	}
	// Update is called once per frame
	void Update () {
		if (!isDamaged) {
			// For example, a base speed of 2 at 30 m/s gives a playback speed of 32.
			ani [clip.name].speed = speed + mainRig.velocity.magnitude;
		}
	
	}

	/// <summary>
	/// Speed is not reset here; because isDamaged is cleared, Update sets it again on the next
	/// frame.
	/// </summary>
	void RePair(){
		isDamaged = false;
		if (damagePropRenderer) {
			damagePropRenderer.enabled = false;
		}
		if (spinPropRenderer) {
			spinPropRenderer.enabled = true;
		}
		foreach(GameObject go in gameObjectsToDisableAfterDamage){
			go.SetActive(true);
		}

	}

}
