/*
 * Queues the notification text one firing interval after each Fire call, with the delay taken from
 * the gun manager's rounds per minute; copies marked remote remove themselves.
 */
using UnityEngine;

public class ReloadNotificationEachBulletFire : MonoBehaviour {
	public MultipleGunShootManager multipleGunShoot;
	private float reloadDuration;
	private StatTextManager statsTextMan;
	public string notificationString = "Main Gun Reloaded";
	// Use this for initialization
	void Start () {
		// At 600 rounds per minute the delay is 60 / 600 = 0.1 seconds.
		reloadDuration = 60f / multipleGunShoot.fireRatePerMinute;
		statsTextMan = FindObjectOfType (typeof(StatTextManager)) as StatTextManager;
		if (multipleGunShoot.isRemote) {
			Destroy (GetComponent<ReloadNotificationEachBulletFire>());
		}
	}

	private void Fire(){
		if (multipleGunShoot.isRemote) return;
		Invoke ("SendNotification", reloadDuration);
	}

	private void SendNotification(){
		statsTextMan.AddText (notificationString);
	}
}
