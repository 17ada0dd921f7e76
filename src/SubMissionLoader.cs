/*
 * Keeps one randomly chosen sub-mission running in a networked room. Every 10 s the master client
 * starts a new one if none exists, sending its index by RPC to every player through
 * SubMissionManagerNET, which calls back into RPC_LoadSubMission here. Non-master clients ask the
 * master on Start, and the master answers only that sender. Loading replaces the current mission
 * with the chosen prefab, placed as a child at local origin, plus a support element under it.
 */
using UnityEngine;

public class SubMissionLoader : MonoBehaviour
{
	private SubMissionManagerNET managerNET;
	public GameObject[] subMissionPrefabs;
	public GameObject supportElementPrefab;

	public GameObject currentMission;
	public int currentMissionID;
	Transform tSeaLevel;
	// Use this for initialization
	void Awake ()
	{
		// Awake runs before any Start, so the referee's instruction texts are off from the
		// beginning.
		FindObjectOfType<RefereeManager>().showInstructionTexts = false;
	}

	void Start ()
	{
		InvokeRepeating ("SlowUpdate", 5f, 10f);
		managerNET = FindObjectOfType<SubMissionManagerNET> ();

		if (!PhotonNetwork.isMasterClient) {
			managerNET.photonView.RPC ("RPC_RequestMasterSync", PhotonNetwork.masterClient, PhotonNetwork.player);
		}
	}

	void SlowUpdate ()
	{
		// A destroyed mission object compares equal to null, so the master starts a new one once
		// it is gone.
		if (currentMission == null && PhotonNetwork.isMasterClient) {
			InitiateNewMission ();
		}
	}

	public void InitiateNewMission ()
	{
		SendMessageUpwards ("ClearAllData", SendMessageOptions.DontRequireReceiver);
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
		// come up, including the current one again.
		currentMissionID = Random.Range (0, subMissionPrefabs.Length);
		managerNET.photonView.RPC ("RPC_LoadSubMission", PhotonTargets.All, currentMissionID);
	}

	public void RPC_RequestMasterSync (PhotonPlayer sender)
	{
		if (currentMission != null) {
			managerNET.photonView.RPC ("RPC_LoadSubMission", sender, currentMissionID);
		}
	}

	public void RPC_LoadSubMission (int i)
	{
		currentMissionID = i;
		Destroy (currentMission);
		currentMission = Instantiate (subMissionPrefabs [i]);
		currentMission.transform.parent = transform;
		currentMission.transform.localPosition = Vector3.zero;
		currentMission.SetActive (true);

		GameObject supportElement = (GameObject)Instantiate (supportElementPrefab);
		supportElement.transform.parent = currentMission.transform;
		supportElement.transform.localPosition = Vector3.zero;
		supportElement.SetActive (true);
	}
}
