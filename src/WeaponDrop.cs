/*
 * Fires a rack of loads one at a time on Trigger messages. Shots are limited by a counter of
 * physics steps, and the remaining count is reported through UpdateDesc messages. Each shot moves
 * guidance to the current load, fires it and advances a wrapping index. JettisonNow instead drops
 * every load in sequence. On Easy difficulty, an empty rack reloads itself after 60 seconds.
 */
using UnityEngine;

public class WeaponDrop : MonoBehaviour {
	public AnimationMixer  animationMixer;
	public bool autoOpenBombBay;
	
	public GameObject[] loads ;
	public string weaponDesc = "Mk7 Napalms";
	public int fullLoad = 4;
	public int count = 4;
	private int rateCounter;
	public float dropRate = 500f;
	public bool willJettison;
	int i;
	
	public float unitWeight;
	public float unitDrag;
	int j;
	
	void Start () {
		count = fullLoad;
		// The cooldown counts FixedUpdate steps, so the default 500 becomes 750 steps, or 15
		// seconds at a 0.02 s step.
		dropRate = dropRate*1.5f;
	}
	
	void SetRemoteMode () {
	}
	
	void WeaponAct() {
		if (animationMixer && autoOpenBombBay) {
			animationMixer.BombBayOpen(true, 2f);
		}
	}
	
	void WeaponDeAct() {
		if (animationMixer && autoOpenBombBay) {
			animationMixer.BombBayOpen(false, 2f);
		}
	}
	
	void activeLoad(int j) {
		if (loads != null) {
			for(int x = 0; x < loads.Length; x++) {
				if(loads[x]) {
					// Guidance is cleared on every load first, so only the load about to fire is
					// guided.
					loads[x].BroadcastMessage("DeActivateGuide", SendMessageOptions.DontRequireReceiver);  
				}
			}
			if(loads[j]) {
			loads[j].BroadcastMessage("ActivateGuide", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void FixedUpdate() {
		if (rateCounter < dropRate) {
			rateCounter++;
		}
	}
	
	void JettisonNow() {
		if (willJettison && loads != null) {
			// Drops begin immediately, one every 2.4/fullLoad seconds; with 4 loads, that is every
			// 0.6 s.
			InvokeRepeating ("JetRepeat", 0, 2.4f/fullLoad);
			count = 0;
			// j counts down from the end of the array, so loads are jettisoned last to first.
			j = loads.Length;
		}
	}
	
	void JetRepeat() {
		if (j > 0) { 
			j--;
			loads[j].BroadcastMessage("JettisonDrop", SendMessageOptions.DontRequireReceiver);
			ReplyWithDesc();
		} else {
			CancelInvoke("JetRepeat");
		}
	}
	
	void Trigger () {	
		// A shot requested before the cooldown ends is ignored. An empty rack still resets the
		// counter.
		if ( rateCounter < dropRate ) {
			return;
		}
		rateCounter = 0 ; 
		if( count <= 0 ) {
			return;
		}
		
		activeLoad(i);
		if (loads[i]) {
			loads[i].BroadcastMessage("Fire");
		}
		i++;
		count--;
		
		// The index wraps, so firing after a reload continues from the start of the array.
		if(i >= loads.Length) {
			i = 0;
		}
		ReplyWithDesc();
		// Reaching zero on Easy schedules a reload and shows the countdown text right away.
		if (Global.gameDifficultySelector == "Easy" && count == 0) {
			Invoke ("AutoReLoad", 60f);
			SendMessageUpwards("UpdateDesc", "Reloading 60s...", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void ReplyWithDesc() {
		if (GlobalNetwork.isUnlimitedFuel && weaponDesc.Contains ("Drop Tanks")) {
			SendMessageUpwards("UpdateDesc", "OFF", SendMessageOptions.DontRequireReceiver);   	
		} else if (count == 0 && Global.gameDifficultySelector == "Easy") {	
			SendMessageUpwards("UpdateDesc", "Reloading 60s...", SendMessageOptions.DontRequireReceiver);
		} else {
			SendMessageUpwards("UpdateDesc", weaponDesc + " x " + count, SendMessageOptions.DontRequireReceiver); 
		}
	}
	
	void AutoReLoad () {
		// Broadcasting refills every ReLoad receiver on this object and its children, not only
		// this component.
		BroadcastMessage ("ReLoad", SendMessageOptions.DontRequireReceiver);
	}
	
	void ReLoad() {
		count = fullLoad;
	}
	
	void NetworkFire(int weaponIndex) {
		// Only a rack with rounds left forwards the network fire request upward.
		if (count > 0) {
			SendMessageUpwards("FireWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
}
