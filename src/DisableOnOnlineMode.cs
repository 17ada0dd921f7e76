/*
 * At Start, keeps this object active only when the global online mode equals the selected mode.
 */
using UnityEngine;

public class DisableOnOnlineMode : MonoBehaviour {
	public Global.OnlineMode enable_online_mode = Global.OnlineMode.Unlimited;

	void Start () {
		if(enable_online_mode != Global.onlineMode){
			gameObject.SetActive(false);
		}else{
			gameObject.SetActive(true);
		}
	}
}
