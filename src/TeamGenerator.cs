/*
 * Fills two team lists in a UI with player entries cloned from a prefab, either one at a time with
 * an id and side through TeamDivider or in a batch that alternates sides. Only entries added
 * through TeamDivider go into playerList, so only those can be cleared or removed by id. After
 * each addition the matching scroll bar is moved to the bottom. Exit turns camera movement back on
 * and broadcasts GameStop to the flight environment.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TeamGenerator : MonoBehaviour
{
    public GameObject playerPrefab;
    public Transform teamA;
    public Transform teamB;
    public Scrollbar teamAScrollbar;
    public Scrollbar teamBScrollbar;

    /// <summary>
    /// Number of entries TeamGenerateClicked makes; for example 5 puts players 0, 2 and 4 in team A
    /// and 1 and 3 in team B.
    /// </summary>
    public int playerCount;

    /// <summary>
    /// Filled only by TeamDivider; TeamDividerClear and TeamDividerDelete work from this list.
    /// </summary>
    private List<GameObject> playerList;
    // Use this for initialization
    void Start()
    {
        playerList = new List<GameObject>();
    }

    public void btnExit_OnClick()
    {
        // Clearing the static flag lets DisableCameraMovement turn the camera scripts back on in
        // the next frame, unless a panel still blocks them.
        DisableCameraMovement.disableCameraMovement = false;
        GameObject.Find("FlightEnvironment").BroadcastMessage("GameStop");
    }

    public void TestplayerDividerA()
    {
        // With int arguments Random.Range excludes the upper bound, so ids run from 0 to 99 and
        // can repeat.
        int id = Random.Range(0, 100);
        TeamDivider(id, "player" + id, 0);
    }

    public void TestplayerDividerB()
    {
        int id = Random.Range(0, 100);
        TeamDivider(id, "player" + id, 1);
    }

    public void TeamDivider(int id, string name, int teamSide)
    {
        Transform teamside;
        // Side 0 means team A; any other value goes to team B.
        if (teamSide == 0)
            teamside = teamA;
        else
            teamside = teamB;

        GameObject newPlayer = Instantiate(playerPrefab) as GameObject;
        PlayerInfo playerInfo = newPlayer.GetComponent<PlayerInfo>();
        playerInfo.playerName.text = name;
        playerInfo.playerId = id;
        // Passing false keeps the prefab's local layout under the UI parent instead of keeping its
        // world position.
        newPlayer.transform.SetParent(teamside, false);

        //Keeping ScrollBar at bottom
        KeepScrollBarBottom(teamSide);
        playerList.Add(newPlayer);

    }

    public void TeamDividerClear()
    {

        for (int i = 0; i < playerList.Count; i++)
        {

            Destroy(playerList[i].gameObject);

        }

        // The list is cleared after the loop, so indices stay valid while the objects are
        // destroyed.
        playerList.Clear();

    }

    public void TeamDividerDelete(int id)
    {

        // Only the first entry with a matching id is removed; entries that share a random id with
        // it stay.
        for (int i = 0; i < playerList.Count; i++)
        {
            // if id match, remove from the list.
            if (id == playerList[i].GetComponent<PlayerInfo>().playerId)
            {
                Destroy(playerList[i].gameObject);
                // The loop breaks right after RemoveAt, so it never walks the shifted indices.
                playerList.RemoveAt(i);
                break;
            }
        }

    }

    /// <summary>
    /// Setting 1, forcing a canvas rebuild and then setting 0 makes the layout count the new entry
    /// first, so the bar ends at the real bottom.
    /// </summary>
    void KeepScrollBarBottom(int teamSide)
    {
        if (teamSide == 0)
        {
            //Keeping ScrollBar at bottom
            teamAScrollbar.value = 1f;
            Canvas.ForceUpdateCanvases();
            teamAScrollbar.value = 0f;
        }
        else
        {
            //Keeping ScrollBar at bottom
            teamBScrollbar.value = 1f;
            Canvas.ForceUpdateCanvases();
            teamBScrollbar.value = 0f;
        }
    }



    public void TeamGenerateClicked()
    {
        for (int i = 0; i < playerCount; i++)
        {


            GameObject newPlayer = Instantiate(playerPrefab) as GameObject;
            PlayerInfo playerInfo = newPlayer.GetComponent<PlayerInfo>();
            playerInfo.playerName.text = "Player" + i;

            // Even indices go to team A, odd ones to team B.
            if (i % 2 == 0)
            {
                newPlayer.transform.SetParent(teamA, false);

                //Keeping ScrollBar at bottom
                teamAScrollbar.value = 1f;
                Canvas.ForceUpdateCanvases();
                teamAScrollbar.value = 0f;
            }
            else
            {
                newPlayer.transform.SetParent(teamB, false);

                //Keeping ScrollBar at bottom
                teamBScrollbar.value = 1f;
                Canvas.ForceUpdateCanvases();
                teamBScrollbar.value = 0f;
            }




        }
    }

}
