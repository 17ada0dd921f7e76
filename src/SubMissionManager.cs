/*
 * Runs one sub-mission. Six seconds after enabling, it sends the player side's descriptions to the
 * map and on-screen text, then checks its targets every 5 s after a 10 s wait. CheckResult counts
 * targets whose first SimDamagablePart reports health_percent above 0 and sets currentPercent to
 * (1 - count / total) * 100; 4 targets with 1 counted gives 75. At or above victoryPercent, it
 * announces the result and destroys its own object.
 */
using UnityEngine;

public class SubMissionManager : MonoBehaviour
{
	public string[] missionDescs_side_1;
	public string[] missionDescs_side_2;
	public GameObject[] targetsToDestroy;
	public float currentPercent;
	public float totalTargetCount;
	public float victoryPercent = 100f;
	public int victorySide = 1;

	// Use this for initialization
	void OnEnable ()
	{
		totalTargetCount = targetsToDestroy.Length;
		Invoke ("SlowEnable", 6f);
	}

	void SlowEnable ()
	{
		// Any side other than 1 gets the side 2 texts.
		if (Global.playerSide == 1) {
			SendMessageUpwards ("setMapViewText", missionDescs_side_1);
			SendMessageUpwards ("showTexts", missionDescs_side_1);
		} else {
			SendMessageUpwards ("setMapViewText", missionDescs_side_2);
			SendMessageUpwards ("showTexts", missionDescs_side_2);
		}
		InvokeRepeating ("CheckResult", 10f, 5f);
	}

	void CheckResult ()
	{
		float destroyed = 0f;
		foreach (GameObject singleTarget in targetsToDestroy) {
			SimDamagablePart[] temp = singleTarget.GetComponentsInChildren<SimDamagablePart> ();
			if (temp.Length > 0 && temp [0].health_percent > 0f) {
				destroyed++;
			}
		}
		currentPercent = (1 - destroyed / totalTargetCount) * 100;
		if (currentPercent >= victoryPercent) {
			CancelInvoke ("CheckResult");
			if (victorySide == Global.playerSide) {
				SendMessageUpwards ("showText", "Mission Accomplished!");
			} else {
				SendMessageUpwards ("showText", "Mission Ended!");
			}
			Destroy (gameObject);
		}
	}
}
