/*
 * Every physics step, keeps the target active only while this client is the Photon master client.
 */
using UnityEngine;

public class DisableIfNotMasterClient : MonoBehaviour {
	public GameObject target;

	void FixedUpdate () {
		if(PhotonNetwork.isMasterClient){
			target.SetActive(true);
		}else{
			target.SetActive(false);
		}
	}
}
