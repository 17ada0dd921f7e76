/*
 * Photon RPC endpoints that find and cache the scene's SubMissionLoader and hand each call to it;
 * calls are dropped while none exists.
 */
using UnityEngine;

public class SubMissionManagerNET : Photon.MonoBehaviour
{
	SubMissionLoader subMissionLoader;

	[RPC]
	public void RPC_RequestMasterSync (PhotonPlayer sender)
	{
		if (subMissionLoader == null) {
			subMissionLoader = FindObjectOfType<SubMissionLoader> ();
		}
		if (subMissionLoader) {
			subMissionLoader.RPC_RequestMasterSync (sender);
		}
	}

	[RPC]
	public void RPC_LoadSubMission (int i)
	{
		if (subMissionLoader == null) {
			subMissionLoader = FindObjectOfType<SubMissionLoader> ();
		}
		if (subMissionLoader) {
			subMissionLoader.RPC_LoadSubMission (i);
		}
	}
}
