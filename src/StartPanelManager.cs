/*
 * When enabled on a device with 512 MB or less of system memory, asks the network stats object and
 * its children to run QueryStats with 0.
 */
using UnityEngine;

public class StartPanelManager : MonoBehaviour {
	public NetworkStats initialNetStats;
	// Use this for initialization
	void OnEnable () {
		if(SystemInfo.systemMemorySize<=512)
		initialNetStats.BroadcastMessage("QueryStats", 0.0f, SendMessageOptions.DontRequireReceiver);
	}
}
