/*
 * Sends the local autopilot targets (airspeed, altitude and heading vector) to the other room
 * members every five seconds and applies the same values when they arrive from a peer.
 */
using UnityEngine;

public class SyncAutoPilot : Photon.MonoBehaviour {
	
	public StaticObjectManagerNET objMan;
	public SimPlaneAutoPilot autoPilot;
	
	private float updatePeriode = 5.0f;
	
	void Start () {
		// The first send happens five seconds after start.
		InvokeRepeating("SlowUpdate", updatePeriode, updatePeriode);
	}
	
	/// <summary>
	/// The autopilot can be assigned at runtime through a message that carries the object holding
	/// it.
	/// </summary>
	void SetAutoPilotSync (GameObject AP) {
		autoPilot = AP.GetComponent<SimPlaneAutoPilot>();
	}
	
	void SlowUpdate () {
		// In offline mode there are no peers, so nothing is sent.
		if (PhotonNetwork.offlineMode == true) {
			return;
		}
		
		if (autoPilot) {
			photonView.RPC(
				"RPC_UpdateAutoPilot",
				PhotonTargets.Others,
				new object[] {
							autoPilot.setAirSpeed,
							autoPilot.setASL,
							autoPilot.setHeadingVector
				}
			);
		}
	}
	
	[RPC]
	void RPC_UpdateAutoPilot (
			float setAirSpeed,
			float setASL,
			Vector3 vHead
	) {
		// Values that arrive before an autopilot is assigned are dropped.
		if (autoPilot) {
			autoPilot.setAirSpeed = setAirSpeed;
			autoPilot.setASL = setASL;
			autoPilot.setHeadingVector = vHead;
		}
	}
	
}
