/*
 * Finds the object tagged FlightEnvironment at start, then turns the new-room, exit and refresh
 * button handlers into messages broadcast to it and its children.
 */
using UnityEngine;

public class SelectRoomToJoinController : MonoBehaviour {

	private GameObject flightEnv;

	// Use this for initialization
	void Start () {
		flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}
	
	void btnNewRoom()
	{
		flightEnv.BroadcastMessage("CreateNewRoom");
	}
	
	void btnExit()
	{
		flightEnv.BroadcastMessage("GameStop");
	}

	void btnRefresh()
	{
		flightEnv.BroadcastMessage("RefreshRoomList");
	}

}
