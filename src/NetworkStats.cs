/*
 * Counts the players in rooms for one lobby by connecting to Photon with a game version built from
 * title, version, network code, online mode, terrain and difficulty. Instances form a chain
 * through nextNetworkStats: each one queries, reads the count a few times, then sends QueryStats
 * to the next. The static busyFlag lets only one instance hold the connection at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NetworkStats : MonoBehaviour {
	
	
	
	/// <summary>
	/// Shared by all instances: it is set while one owns the Photon connection and cleared when
	/// that one finishes or is disabled.
	/// </summary>
	public static bool busyFlag = false;	

	public bool _busyFlag = false;

	public GlobalGamePlayInterface.TerrainID terrainID;

	public GlobalGamePlayInterface.GameDiffMode gameMode;
	
	public Text txtText;

	void OnEnable(){
		if(txtText){
			txtText.text = "Updating...";
		}
		
		// Only the head of the chain starts it; each later instance is triggered by its
		// predecessor.
		if(isMainQuerier){
			BroadcastMessage("QueryStats",0f,SendMessageOptions.DontRequireReceiver);
		}
		
	}
	
	void OnDisable(){
		busyFlag = false;
	}
	
	
	void OnDestroy() {
		PhotonNetwork.Disconnect();
	}
	
	public NetworkStats nextNetworkStats;
	
	string connectionVersion;
	
	public int playerCount = -1;
	
	public string playerCountStr;
	
	public bool isMainQuerier = true;
	
	public bool isSUm;
	
	int count = 0;
	
	/// <summary>
	/// BroadcastMessage starts these IEnumerator methods as coroutines. This one rechecks every
	/// second until the compatible terrains are known, and queries only if this terrain is among
	/// them or terrainID is 0. Otherwise it reports 0 players and hands on to the next instance.
	/// </summary>
	IEnumerator QueryStats(float delay){
        while (GlobalGamePlayInterface.compatibleTerrains == null)
        {
            yield return new WaitForSeconds(1.0f);
        }

        foreach(GlobalGamePlayInterface.TerrainID thisTID in GlobalGamePlayInterface.compatibleTerrains)
        {
            if (thisTID == this.terrainID || (int)this.terrainID == 0)
            {
                BroadcastMessage("_QueryStats", delay);
                yield break;
            }
        }
            playerCount = 0;
            if(!!txtText){
                txtText.text = string.Empty;
            }

            if(nextNetworkStats){
                yield return new WaitForSeconds(0.1f);
                nextNetworkStats.BroadcastMessage("QueryStats",Random.Range(0.0f, 0.5f),SendMessageOptions.DontRequireReceiver);
            }
		
	}
	
	IEnumerator _QueryStats(float delay){
		yield return new WaitForSeconds(delay);
		
		
		if(isSUm){
			if(nextNetworkStats){
				nextNetworkStats.BroadcastMessage("QueryStats",0.0f,SendMessageOptions.DontRequireReceiver);
			}
			yield break;
		}else{
			string terrainName;
			string gameModeName;
			
			
			// None follows the player's current difficulty and All drops the terrain. For example,
			// Hard on a set terrain gives the terrain name, an underscore, then Hard.
			if(gameMode==GlobalGamePlayInterface.GameDiffMode.None){
				terrainName = terrainID.ToString()+"_";
                gameModeName = GlobalGamePlayInterface.gameDiffMode.ToString();
			}else if(gameMode==GlobalGamePlayInterface.GameDiffMode.All){
				terrainName = string.Empty;
				gameModeName = gameMode.ToString();
			}else{
				terrainName = terrainID.ToString()+"_";
				gameModeName = gameMode.ToString();
			}
			
			
			// Substring(0,3) needs a version of at least three characters; 1.25 contributes 1.2.
			connectionVersion = 			Global.gameTitle+ "_" +
													Global.gameVersion.Substring(0,3)+
													"_"+GlobalNetwork.NetworkCode.ToLower()+
													"_"+Global.onlineMode.ToString()+
													"_"+(gameModeName=="Easy" ? string.Empty : terrainName)+ // Easy lobbies carry no terrain (Global.composeGameVersion)
													gameModeName;
			
			// No yield separates this check from setting the flag, so only one waiting instance
			// gets through.
			while(busyFlag) { yield return new WaitForSeconds(0.1f); }
		}
		
		busyFlag = true;
		
		while(PhotonNetwork.connected){
			PhotonNetwork.Disconnect();
			yield return new WaitForSeconds(0.2f);
		}
		
		BroadcastMessage("DelayConnect",0.25f);
	}
	
	IEnumerator DelayConnect(float delayTime){
		
		Debug.Log("Request Stats For: "+connectionVersion);
		
		yield return new WaitForSeconds(delayTime);
		PhotonNetwork.ConnectUsingSettings(connectionVersion);
		InvokeRepeating("SlowUpdate",0,0.5f);
		count = 0;
	}
	
	void SlowUpdate(){
		if(PhotonNetwork.connected){
			// Skips polls until the connection uses this instance's version, so a count from the
			// previous lobby is never shown.
			if(PhotonNetwork.gameVersion != connectionVersion){
				return;
			}
				
				playerCountStr = "("+ PhotonNetwork.countOfPlayersInRooms.ToString()+ " playing)";
				playerCount = PhotonNetwork.countOfPlayersInRooms;
				
				if(txtText){
					txtText.text = playerCountStr;
				}
				
				count++;
				
				// After three matching polls half a second apart, it hands on with a random 0 to
				// 0.5 s delay, stops polling and frees the connection.
				if(count >= 3){
					count = 0;
					if(nextNetworkStats){
						nextNetworkStats.BroadcastMessage("QueryStats",Random.Range(0.0f, 0.5f),SendMessageOptions.DontRequireReceiver);
					}
					CancelInvoke("SlowUpdate");
					busyFlag = false;
				}
		}else{
			
		}
	}
	void Update() {
		this._busyFlag = busyFlag;
	}
}
