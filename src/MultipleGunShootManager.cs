/*
 * Drives a group of guns from one trigger. Each Trigger message fires at most once per interval
 * derived from fireRatePerMinute, either one gun in turn or every gun at once, and then reports
 * the remaining count upward. Ammo is spent only for a shooter that is neither AI nor remote.
 * Update advances the shared rateCounter that TriggerCannon checks and resets, and mutes a looping
 * sound once the interval passes without a new shot. When GlobalNetwork.isUnlimitedCannon is set
 * and the load runs dry, a one-second repeating ReloadGun countdown refills it.
 */
using UnityEngine;

public class MultipleGunShootManager: MonoBehaviour
{
	public string weaponDesc;
	public int fullLoad = 19;
	public int count = 19;
	public GameObject[] Weapons;
	public float fireRatePerMinute = 500f;
	public bool alternateWeapon;
	public bool continous_sound;
	private float rateCounter;
	private float fireRateCounter;
	private int j;
	public bool isAI, isRemote;
	int reloadCount;
	GameObject FlightENV;
	
	void SetAIAircraft ()
	{
		isAI = true;
	}

	void SetRemoteMode ()
	{
		isRemote = true;
	}
	
	void Start ()
	{
		FlightENV = GameObject.FindGameObjectWithTag ("FlightEnvironment");
		if (GetComponent<AudioSource>() != null && continous_sound) {
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().mute = true;
			GetComponent<AudioSource>().Play ();
		}
		
		// Seconds between shots; for example, 500 per minute gives 60 / 500 = 0.12 s.
		fireRateCounter = 60 / fireRatePerMinute;
		count = fullLoad;

	}

	void Update ()
	{
		if (rateCounter < fireRateCounter) {
			rateCounter = rateCounter + Time.deltaTime;
		} else {
			StopSoundEffect ();
		}
		SlowUpdate2 ();
	}
	
	void SlowUpdate2 ()
	{
		// Starts at most one countdown: 30 ReloadGun ticks one second apart, so the load returns
		// about 30 seconds after running dry.
		if (GlobalNetwork.isUnlimitedCannon && !IsInvoking ("ReloadGun") && count == 0 && !isRemote) {
			reloadCount = 30;
			InvokeRepeating ("ReloadGun", 1f, 1f);
			FlightENV.BroadcastMessage ("showText", "Weapon reloading, wait 30 seconds!");
		}
		if (GetComponent<AudioSource>() == null) {
			return;
		}
	}

	void ReloadGun ()
	{
		reloadCount--;
		if (reloadCount == 0) {
			CancelInvoke ("ReloadGun");
			count = fullLoad;
			FlightENV.BroadcastMessage ("showText", "Weapon Reloaded!");
		}
	}
	
	void PlaySoundEffect ()
	{
		if (GetComponent<AudioSource>() != null) {
			if (continous_sound) {
				GetComponent<AudioSource>().mute = false;
			} else {
				GetComponent<AudioSource>().Play ();
			}
		}
	}
	
	void StopSoundEffect ()
	{
		if (GetComponent<AudioSource>() != null && continous_sound) {
			GetComponent<AudioSource>().mute = true;
		}
	}

	void Trigger ()
	{
		TriggerCannon ();
		ReplyWithDesc ();
	}
	
	void TriggerCannon ()
	{
		// The interval is reset even when the load is empty, so an empty trigger still waits a
		// full interval before the next try.
		if (rateCounter >= fireRateCounter) {
			rateCounter = 0f;
			if (count > 0) {
				PlaySoundEffect ();
			} else {
				StopSoundEffect ();
				return;
			}
		
			if (alternateWeapon) {
				Weapons [j].BroadcastMessage ("Fire");
				// Round-robin index; it wraps to 0 after the last weapon.
				j++; 
				if (j >= Weapons.Length) {
					j = 0;
				}
				if (!isAI && !isRemote) {
					count--;
				}
			} else {
				BroadcastMessage ("Fire", SendMessageOptions.DontRequireReceiver);
				if (!isAI && !isRemote) {
					// Every gun fires together, so one trigger spends one round per gun: 19 rounds
					// with 4 guns goes 15, 11, 7, 3, then -1, which is clamped to 0 below.
					count -= Weapons.Length;
				}
			}
		}
		if (count < 0) {
			count = 0;
		}
	}
	
	void ReplyWithDesc ()
	{
		if (isAI) {
			return;
		}
		if (!IsInvoking ("ReloadGun"))
			SendMessageUpwards ("UpdateDesc", weaponDesc + " x " + count.ToString (), SendMessageOptions.DontRequireReceiver);
		else {
			SendMessageUpwards ("UpdateDesc", "Reloading...", SendMessageOptions.DontRequireReceiver);
		}
	}

	void ReLoad ()
	{
		count = fullLoad;
		ReplyWithDesc ();
	}
	
	void NetworkFire (int weaponIndex)
	{
		if (count > 0) {
			SendMessageUpwards ("FireWeapon", weaponIndex, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void NetworkFireCannon ()
	{
		if (count > 0) {
			SendMessageUpwards ("FireWeaponCannon", SendMessageOptions.DontRequireReceiver);
		}
	}
}
