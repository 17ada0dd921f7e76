/*
 * Trigger zone that services a slow Player-tagged vehicle. It opens the canopy while the vehicle
 * stays inside and closes it on exit. Once per entry, if the local player is on mySide and not
 * flying an aa type, it sends reload, repair and refuel messages, their network versions when
 * connected, and a confirmation text.
 */
using UnityEngine;

public class Reload : MonoBehaviour
{
    public bool isReloaded;

    private GameObject FlightEnv;

    public int mySide = 1;
    
    float maxReloadSpeed = 1;

    void Start()
    {
        FlightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
    }

    void OnTriggerEnter(Collider other)
    {
        // Entering re-arms the zone; isReloaded is a single flag for the whole zone, so any Player
        // entry allows servicing again.
        if (other.tag == "Player")
            isReloaded = false;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
            other.BroadcastMessage("CloseCanopy", SendMessageOptions.DontRequireReceiver);
    }
	
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            other.BroadcastMessage("OpenCanopy", SendMessageOptions.DontRequireReceiver);

            if (Global.PlayerAircraftType == AircraftInfo.AircraftType.aa.ToString())
            {
                return;
            }

            if (Global.playerSide != mySide)
                return;

            // The vehicle must be moving slower than maxReloadSpeed, 1 unit per second.
            if (other.GetComponent<Rigidbody>().velocity.magnitude < maxReloadSpeed)
            {
                if (!isReloaded)
                {
                    isReloaded = true;
                    // ReLoad and RePair require a receiver, so Unity logs an error if the vehicle
                    // has none; ReFuel is optional.
                    other.BroadcastMessage("ReLoad");
                    other.BroadcastMessage("RePair");

                    other.BroadcastMessage("ReFuel", SendMessageOptions.DontRequireReceiver);

                    if (PhotonNetwork.connected)
                    {
                        other.SendMessageUpwards("ReloadNetwork");
                        other.SendMessageUpwards("RepairNetwork");
                    }

                    FlightEnv.BroadcastMessage("showText", "Reloaded & Repaired");
                }
            }

        }
    }
}
