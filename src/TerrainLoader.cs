/*
 * Coroutine that waits two seconds, finds or creates the terrain, and then tells its components to
 * spawn the player. An object tagged Terrain is reused. Otherwise, in online play, the prefab name
 * is read from the room's Terrain property and a scene object with that name is tried. If that
 * fails, the prefab is loaded from Resources under terrainPath and placed at the GameManager's
 * origin.
 */
using UnityEngine;
using System.Collections;

public class TerrainLoader : MonoBehaviour {


    public GameManager gameManager;
    public string terrainPath;
    public GameObject terrain;

    public IEnumerator LoadTerrainNow()
    {
        LoadingPanelController.detailLoadingText = "Loading terrain";

        yield return new WaitForSeconds(2f);

        terrain = GameObject.FindGameObjectWithTag("Terrain");

        if (terrain == null)
        {
            string terrainPrefabName = Global.TerrainPrefabName;

            if (!PhotonNetwork.offlineMode)
            {
                ExitGames.Client.Photon.Hashtable h = PhotonNetwork.room.customProperties;
                Global.TerrainPrefabName = (string)h["Terrain"];
                terrainPrefabName = Global.TerrainPrefabName;

                terrain = GameObject.Find(terrainPrefabName);
            }

            if (terrain == null)
            {
                Debug.Log(terrainPath + terrainPrefabName);
                terrain = (GameObject)Instantiate(Resources.Load(terrainPath + terrainPrefabName));
                terrain.transform.parent = gameManager.transform;

                terrain.transform.localPosition = Vector3.zero;
            }

            Debug.LogWarning("TerrainLoader STEP 1 => Terrain: " + terrainPrefabName + " Loaded");
        }

        // RequireReceiver makes Unity log an error when nothing on this object or its children
        // handles the message.
        BroadcastMessage("SpawnPlayerNow", SendMessageOptions.RequireReceiver);
        BroadcastMessage("OnTerrainLoadCompleted", SendMessageOptions.RequireReceiver);

    }
	
}
