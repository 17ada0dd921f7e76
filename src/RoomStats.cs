using UnityEngine;
using System.Collections;

public class RoomStats : Photon.MonoBehaviour {

	public int side_1_count;
	public int side_2_count;


	// Use this for initialization
	void Start () {


	}

	void OnJoinedRoom(){
		UpdatePlayerCount ();
	}

	void OnPhotonPlayerConnected(PhotonPlayer newPlayer){
		// Every client recounts after a join, and each one writes the same room keys.
		Invoke("UpdatePlayerCount",2.0f);
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer player){
		Invoke("UpdatePlayerCount",1.0f);
	}

	//!
	//! Callback with a short delay so values had time to settle after joins and disconnects
	//!
	void UpdatePlayerCount(){
		//!
		//! this should always be set
		//!
		if (PhotonNetwork.room == null)
			return;

		//zeroed
		int count1 = 0;
		int count2 = 0;
		for (int i=0; i< PhotonNetwork.playerList.Length; i++) {
			if(PhotonNetwork.playerList[i]!=null&& PhotonNetwork.playerList[i].customProperties["mySide"]!=null){
				// Any side value other than 1 counts toward side 2. The property must hold a boxed
				// int or the cast throws.
				int side = (int)PhotonNetwork.playerList[i].customProperties["mySide"];
				if(side==1){
					count1++;
				}else{
					count2++;
				}
			}
		}

		side_1_count = count1;
		side_2_count = count2;

		//send out to all
		ExitGames.Client.Photon.Hashtable table = PhotonNetwork.room.customProperties;
		
		// Keys "1" and "2" in the room properties carry the per-side counts to all clients.
		table["1"]=side_1_count;
		table["2"]=side_2_count ;
		
		PhotonNetwork.room.SetCustomProperties(table);

	}

}
