/*
 * Chooses which gauges appear. Awake hides the G-meter when blackout is off and isNoGMeterGauge is
 * set, and in Realistic mode moves the ASI and ALT under the cockpit-only group. Update shows that
 * group only while the main camera's object is on layer 10.
 */
using UnityEngine;

public class InstrumentManager : MonoBehaviour {
	public GameObject enableInCockpitOnly;
	public GameObject GMeter;
	public GameObject ASI;
	public GameObject ALT;

	public bool isNoGMeterGauge=true;
	void Awake(){
		if ((GlobalNetwork.isNoBlackOut) && (isNoGMeterGauge)) {
			GMeter.SetActive(false);
		}
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic) {
			ASI.transform.parent=enableInCockpitOnly.transform;
			ALT.transform.parent=enableInCockpitOnly.transform;
		}
	}

    // Update is called once per frame
    void Update () {
		if (Camera.main.gameObject.layer == 10) {
			enableInCockpitOnly.SetActive (true);
		} else {
			enableInCockpitOnly.SetActive (false);
		}
	}
}
