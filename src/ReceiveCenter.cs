/*
 * Trigger zone that, on the master client only, accepts objects on receiveLayer carrying
 * receiveTag, waits waitTime seconds, then broadcasts flightEnvCallbackFunctionName with that
 * object to the FlightEnvironment object found at Start.
 */
using UnityEngine;
using System.Collections;

public class ReceiveCenter : MonoBehaviour
{
    public int receiveLayer = 21; //Downed pilot layer
    public string receiveTag = "DownedPilot";
    private float waitTime = 5f;
    public string flightEnvCallbackFunctionName = "PilotRescued";

    GameObject flightEnv;
    void Start()
    {
        flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
    }
	
	void OnTriggerEnter(Collider other)
	{
        if (other.gameObject.layer == receiveLayer && PhotonNetwork.isMasterClient && other.gameObject.tag == receiveTag)
        {

            BroadcastMessage("ReceiveObject", other.gameObject);
        }
	}

    private IEnumerator ReceiveObject(GameObject obj)
    {
        yield return new WaitForSeconds(waitTime);
        flightEnv.BroadcastMessage(flightEnvCallbackFunctionName, obj);
    }
}
