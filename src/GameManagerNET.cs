/*
 * Relays two events to this object and its children: RestartGameNow sends RequestToSpawn, and a
 * room list update sends RefreshRoomList, which this class's own handler also receives.
 */
using UnityEngine;

public class GameManagerNET : MonoBehaviour {

    RoomInfo[] roomList;

    public GameManagerNET() {
    }

    public void Start() {

    }

    public void GameConnect() {

    }

    public void GameDisconnect() {

    }

    public void RestartGameNow() {
        BroadcastMessage("RequestToSpawn");
    }

    public void OnReceivedRoomListUpdate() {
        BroadcastMessage("RefreshRoomList");
    }

    void RefreshRoomList() {

    }

    public void JoinRoom(int roomID) {


    }

    public void CreateNewRoom() {

    }

    public void OnJoinedRoom() {
    }
}
