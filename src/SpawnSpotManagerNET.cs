/*
 * Hands out spawn spots through a queue processed once per second. RequestToSpawn gathers objects
 * tagged "spawnSpot" and sends the takeoff location and vehicle type to the master client, or
 * handles them locally offline. SlowUpdate takes the oldest request and keeps spots whose names
 * contain both strings. It clears the requester for the first spot with no blocking object within
 * 10 m, and RPC_ClearedToSpawn passes that spot's transform upward.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnSpotManagerNET : Photon.MonoBehaviour
{
    public GameObject[] spawnSpots;

    private void Start()
    {
        InvokeRepeating("SlowUpdate", 1, 1);
    }

    private void RequestToSpawn()
    {
        spawnSpots = GameObject.FindGameObjectsWithTag("spawnSpot");

        if (PhotonNetwork.offlineMode)
        {
            RPC_RequestSpawnSpot(PhotonNetwork.player, Global.TakeoffLocation, Global.PlayerAircraftType);
        }
        else
        {
            photonView.RPC(
                "RPC_RequestSpawnSpot",
                PhotonTargets.MasterClient,
                PhotonNetwork.player,
                Global.TakeoffLocation,
                Global.PlayerAircraftType);
        }
    }

    [RPC]
    private void RPC_RequestSpawnSpot(PhotonPlayer sender, string location, string acfType)
    {
        // The three queues stay index-aligned: each request is added to all three and removed from
        // all three together.
        requestQ.Add(sender);
        locationQ.Add(location);
        acfTypeQ.Add(acfType);
    }

    [RPC]
    private void RPC_ClearedToSpawn(string spawnSpotName)
    {
        // Lookup is by name, so when names repeat, whichever object Find returns is used.
        SendMessageUpwards("ClearedToSpawn", GameObject.Find(spawnSpotName).transform);
    }

    public List<PhotonPlayer> requestQ = new List<PhotonPlayer>();
    public List<string> acfTypeQ = new List<string>();
    public List<string> locationQ = new List<string>();

    public List<GameObject> activeSpawnSpots = new List<GameObject>();

    private void SlowUpdate()
    {
        if (requestQ.Count > 0)
        {
            activeSpawnSpots.Clear();
            for (int i = 0; i < spawnSpots.Length; i++)
            {
                // A spot qualifies when its name contains both strings; "Base1_fighter_01" matches
                // location "Base1" and type "fighter". An empty string matches every spot.
                if (spawnSpots[i].name.Contains(locationQ[0]) && spawnSpots[i].name.Contains(acfTypeQ[0]))
                {
                    activeSpawnSpots.Add(spawnSpots[i]);
                }
            }
            FindSpawSpot(requestQ[0]);
            requestQ.RemoveAt(0);
            locationQ.RemoveAt(0);
            acfTypeQ.RemoveAt(0);
        }
    }

    private void FindSpawSpot(PhotonPlayer sender)
    {
        for (int i = 0; i < activeSpawnSpots.Count; i++)
        {
            GameObject spawnSpotGO = activeSpawnSpots[i];
            bool isSpawnable = true;
            Collider[] colliders = Physics.OverlapSphere(spawnSpotGO.transform.position, 10);
            foreach (Collider c in colliders)
            {
                // Player- or Aircraft-tagged objects block a spot only when they are not on layer
                // 8.
                if (c.gameObject.tag == "Player" || c.gameObject.tag == "Aircraft")
                {
                    if (c.gameObject.layer != 8)
                    {
                        isSpawnable = false;
                    }
                }
            }

            if (isSpawnable)
            {
                if (PhotonNetwork.offlineMode)
                {
                    RPC_ClearedToSpawn(spawnSpotGO.name);
                }
                else
                {
                    photonView.RPC("RPC_ClearedToSpawn", sender, spawnSpotGO.name);
                }
                return;
            }
        }
        // When no candidate is clear, the request gets spawnSpots[0], whatever its location or
        // type.
        Debug.LogWarning("Spawn Failed");
        if (PhotonNetwork.offlineMode)
        {
            RPC_ClearedToSpawn(spawnSpots[0].name);
        }
        else
        {
            photonView.RPC("RPC_ClearedToSpawn", sender, spawnSpots[0].name);
        }
    }
}
