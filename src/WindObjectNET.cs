/*
 * On network creation, a copy owned by another client parents itself under the object tagged
 * "WindManager". It copies the direction and the maximum and minimum wind speeds from the
 * instantiation data, then reports the direction upward as WindGenerated. Every copy appends its
 * view ID to its name.
 */
using UnityEngine;

public class WindObjectNET : Photon.MonoBehaviour {
	public SimWind simWind;

	public bool isRemote = false;
	void OnPhotonInstantiate( PhotonMessageInfo info ){
		isRemote = !photonView.isMine;
		if ( isRemote ) {
			GameObject goManagerHook = GameObject.FindGameObjectWithTag("WindManager");
			gameObject.transform.parent = goManagerHook.transform;

			object[] instanceData = photonView.instantiationData;
			// The instantiation data must hold direction, maximum and minimum in that order, with
			// matching types, or these casts throw.
			simWind.windDir = (SimWind.WindDirection) instanceData[0];
			simWind.vWindMax = (float) instanceData[1];
			simWind.vWindMin = (float) instanceData[2];
			SendMessageUpwards("WindGenerated", simWind.windDir );
		}
		gameObject.name = gameObject.name + photonView.viewID;
	}
}
