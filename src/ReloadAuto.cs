/*
 * SlowUpdate restocks this object's hierarchy through ReLoad and, when connected to Photon, also
 * sends ReloadNetwork down and up the hierarchy.
 */
using UnityEngine;

public class ReloadAuto : MonoBehaviour
{
	public float delaytime_ins_s = 120f;

	void Start()
	{
	}

	void SlowUpdate()
	{
		BroadcastMessage("ReLoad", SendMessageOptions.DontRequireReceiver);
		
		if (PhotonNetwork.connected)
		{
			BroadcastMessage("ReloadNetwork", SendMessageOptions.DontRequireReceiver);
			SendMessageUpwards("ReloadNetwork", SendMessageOptions.DontRequireReceiver);
		}
	}
}
