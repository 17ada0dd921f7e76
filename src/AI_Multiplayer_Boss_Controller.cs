/*
 * Spawns networked AI units on the master client on a fixed tick, limiting both how many are alive
 * at once and how many may ever spawn. Start clears leftover units and schedules SlowUpdate every
 * delayTime seconds. Each tick takes the next spawn spot in turn, offsets it randomly, creates a
 * random prefab over the network and recounts live units by the first prefab's tag. Reset_AIs
 * restores the spawn budget that Start recorded.
 */
using System;
using UnityEngine;

public class AI_Multiplayer_Boss_Controller : MonoBehaviour
{
    public int DisableIfPlayerSide;
    public bool DisableOnMultiplayer;
    public GameObject[] AI_network_prefab;
    public Transform[] spawnSpots;

    /// <summary>
    /// Recounted by tag at the end of every tick rather than tracked per spawn.
    /// </summary>
    public int currentCount;
    public int maxCurrentCount = 3;
    /// <summary>
    /// Remaining total spawns; each spawn uses one, and spawning stops at zero until Reset_AIs
    /// runs.
    /// </summary>
    public int maxAvailable = 10;
    public Transform tHome;

    public float randomSpawnRadius = 100;

    private Transform spawnSpot;
    private int spawnIndex = 0;

    public bool useInstantiateSceneObject = true;

    private int orgAvail;

    public float delayTime = 0.5f;

    void Reset_AIs()
    {
        maxAvailable = orgAvail;
    }


    void Start()
    {
        // Online with DisableOnMultiplayer set, the tick is never scheduled, so this component
        // spawns nothing.
        if (DisableOnMultiplayer && !PhotonNetwork.offlineMode) return;

        InvokeRepeating("SlowUpdate", delayTime, delayTime);
        orgAvail = maxAvailable;

        if (PhotonNetwork.isMasterClient)
        {
            GameObject[] allAI = GameObject.FindGameObjectsWithTag(AI_network_prefab[0].tag);

            foreach (GameObject ai in allAI)
            {
                PhotonNetwork.Destroy(ai);
            }
        }
    }

    void InitMission()
    {
        GameObject[] allAI = GameObject.FindGameObjectsWithTag(AI_network_prefab[0].tag);

        foreach (GameObject ai in allAI)
        {
            ai.BroadcastMessage("spawnUnit");
        }
    }

    void SlowUpdate()
    {
        //Don't spawn AIs if we're the same side
        if (DisableIfPlayerSide == Global.playerSide) return;

        // At most one unit spawns per tick, so refilling from 0 to 3 takes three ticks, 1.5 s at
        // the 0.5 s default.
        if ((currentCount < maxCurrentCount) && PhotonNetwork.isMasterClient && (maxAvailable > 0))
        {
            // Spawn spots are used in rotation: with three spots the index runs 0, 1, 2, 0.
            spawnSpot = spawnSpots[spawnIndex];
            spawnIndex++;
            if (spawnIndex >= spawnSpots.Length)
            {
                spawnIndex = 0;
            }


            maxAvailable--;


            // The offset is on the ground plane only; a radius of 100 gives each axis a value in
            // -50..50, a square rather than a circle.
            Vector3 randomRadius = new Vector3(UnityEngine.Random.Range(-randomSpawnRadius / 2f, randomSpawnRadius / 2f), 0,
                UnityEngine.Random.Range(-randomSpawnRadius / 2f, randomSpawnRadius / 2f));

            // Instantiation data passes the spawn spot name, the offset and the network time to
            // every copy of the unit.
            object[] data = { (spawnSpot).name, randomRadius, PhotonNetwork.time };

            GameObject spawnAI_FromResource;

            if (useInstantiateSceneObject)
            {
                spawnAI_FromResource = PhotonNetwork.InstantiateSceneObject(
                AI_network_prefab[UnityEngine.Random.Range(0, AI_network_prefab.Length)].name, spawnSpot.position + randomRadius,
                spawnSpot.rotation, 0, data);
            }
            else
            {
                spawnAI_FromResource = PhotonNetwork.Instantiate(
                AI_network_prefab[UnityEngine.Random.Range(0, AI_network_prefab.Length)].name, spawnSpot.position + randomRadius,
                spawnSpot.rotation, 0, data);
            }

            if (tHome)
            {
                spawnAI_FromResource.BroadcastMessage("SetHome", tHome, SendMessageOptions.DontRequireReceiver);
            }
        }

        currentCount = GameObject.FindGameObjectsWithTag(AI_network_prefab[0].tag).Length;
    }
}
