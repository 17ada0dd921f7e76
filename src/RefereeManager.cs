/*
 * Tracks the two sides' strength during a match and decides how it ends. Every three seconds after
 * a 20-second delay, SlowUpdate reads victory points from the room's custom properties, drains the
 * percentage of whichever side trails in kills, and shows both sides on the sliders from the local
 * player's view. On the master client it also pushes both percentages to the other clients by RPC
 * and runs VictoryCheck. A victory or loss is reported once, shows a message, and stops the game
 * five seconds later through QuitGame.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine.UI;

public class RefereeManager : Photon.MonoBehaviour
{
    /// <summary>
    /// Whether no victory is awarded when the other side has no aircraft left.
    /// </summary>
    public bool noVictoryWhenOtherSideQuit = false;
    public MapPanelController mapPanelController;

    public bool roomOpen = true;

    
    public bool showInstructionTexts = true;

    
    public Slider blueSlider;
    public Slider redSlider;

    
    public Text blueKillCount;
    public Text redKillCount;
    
    /// <summary>
    /// Strength lost per tick for each point of kill gap; doubled for tank and naval rooms.
    /// </summary>
    float healthLoseSpeed = 0.0002f;

    public float side1_org;
    public float side2_org;
    public float side1_strength;
    public float side2_strength;
    /// <summary>
    /// Strength starts at 1; VictoryCheck treats 0 or less as defeat, and SlowUpdate closes the
    /// room at 0.5 or less.
    /// </summary>
    public float side1_percent = 1;
    public float side2_percent = 1;
    public int side1_GND_loss_count;
    public int side2_GND_loss_count;
    
    public int side1_kill_count;

    public int side2_kill_count;
    /// <summary>
    /// Static, so every instance shares them and they outlive scene loads; Start resets both to
    /// zero.
    /// </summary>
    public static int side1_kill_count_extra = 0;
    public static int side2_kill_count_extra = 0;

    public RoomStats roomStats;
    public HangarManager hangarManager;

    public AircraftInfo.AircraftType roomType;

    ExitGames.Client.Photon.Hashtable r;
    private int room_total_count;
    private bool showOnce = false;

    void Start()
    {
        
        side1_kill_count_extra = 0;
        side2_kill_count_extra = 0;




        InvokeRepeating("SlowUpdate", 20, 3);
    }

    private void StartRefereeManager()
    {
        
        // Room type comes from the room name, ignoring case; a name containing both words counts
        // as tank because that test runs first.
        if (PhotonNetwork.room.name.ToLower().Contains("tank"))
        {
            roomType = AircraftInfo.AircraftType.tank;

            healthLoseSpeed *= 2;
        }
        else if (PhotonNetwork.room.name.ToLower().Contains("naval"))
        {
            roomType = AircraftInfo.AircraftType.naval;
            healthLoseSpeed *= 2;
        }

        // Offline, both bars are hidden and SlowStart is never scheduled, so no objective text
        // appears.
        if (PhotonNetwork.offlineMode)
        {
            blueSlider.gameObject.SetActive(false);
            redSlider.gameObject.SetActive(false);
        }
        else
        {
            Invoke("SlowStart", 15);
        }


    }

    void SlowStart()
    {
        if (showInstructionTexts)
        {
            string objectiveDesc = GlobalLanguage.get_String(GlobalLanguage.KeyPharses.REFEREE_OBJECTIVE);
            SendMessageUpwards("showText", objectiveDesc);
            mapPanelController.UpdateObjectiveDesc(objectiveDesc);
        }

    }
    void SlowUpdate()
    {
        // Nothing runs until a room exists, the slider update included.
        if (PhotonNetwork.room == null)
        {
            return;
        }

        roomOpen = PhotonNetwork.room.open;
        if (PhotonNetwork.isMasterClient)
        {
            // The master sends the values it held before this tick's drain, so other clients
            // receive the previous tick's percentages and overwrite their own through
            // RPC_RequestUpdateSidePercentage.
            photonView.RPC("RPC_RequestUpdateSidePercentage", PhotonTargets.Others, side1_percent, side2_percent);
            VictoryCheck(side1_percent, side2_percent);

            //remove from lobby list if the victory is solid
            if (PhotonNetwork.room.open && (int)GlobalGamePlayInterface.gameDiffMode == 0)
            {
                // In mode 0 the room leaves the lobby list once either side is at half strength or
                // the room is full; VictoryCheck's rule about an empty opposing side only applies
                // after the room is closed.
                if (side1_percent <= 0.5f || side2_percent <= 0.5f || PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers)
                {
                    PhotonNetwork.room.open = false;
                    PhotonNetwork.room.visible = false;
                }
            }
        }

        r = PhotonNetwork.room.customProperties;
        // Kill totals are the room's victory points, stored under keys such as
        // side_1_victory_point, plus the static extras.
        side1_kill_count = getKillCount(1, "victory_point") + side1_kill_count_extra;
        side2_kill_count = getKillCount(2, "victory_point") + side2_kill_count_extra;

        // Only the side trailing in kills loses strength, in proportion to the gap. Example: side
        // 2 at 10 and side 1 at 4 gives a gap of 6, so side 1 loses 6 × 0.0002 = 0.0012 per tick
        // and side 2 loses nothing.
        side1_percent = side1_percent - Mathf.Max((side2_kill_count - side1_kill_count), 0) * healthLoseSpeed;
        side2_percent = side2_percent - Mathf.Max((side1_kill_count - side2_kill_count), 0) * healthLoseSpeed;

        if ((int)GlobalGamePlayInterface.gameDiffMode == 0)
        {
            int killDifference = Mathf.Abs(side2_kill_count - side1_kill_count);
            // The gap must equal exactly 5 on some tick, so a jump from 4 to 6 between ticks never
            // triggers it, and showOnce limits it to a single time per instance.
            if (killDifference == 5 && !showOnce)
            {
                showOnce = true;
                
                if (roomType == AircraftInfo.AircraftType.naval || roomType == AircraftInfo.AircraftType.tank)
                {
                    // Only a player on the side behind in kills gets the message and access to the
                    // air panel.
                    if (((side2_kill_count > side1_kill_count) && (Global.playerSide == 1))
                        || ((side1_kill_count > side2_kill_count) && (Global.playerSide == 2)))
                    {
                        BroadcastMessage("showText", GlobalLanguage.get_String(GlobalLanguage.KeyPharses.AIRPLANE_AVAILABLE_5_KILL));
                        hangarManager.forceAllowAirPanel = true;
                    }
                }
            }
        }

        UpdateSlider();
    }

    /// <summary>
    /// A missing key counts as zero; a stored value is cast directly to int.
    /// </summary>
    int getKillCount(int side, string type)
    {
        string k = "side_" + side.ToString() + "_" + type;
        if (r.ContainsKey(k))
        {
            return (int)r[k];
        }
        else
        {
            return 0;
        }
    }

    private void UpdateSlider()
    {
        int playerSide = Global.playerSide;

        // Blue always shows the local player's own side: side 1 players see side 1 in blue, and
        // anyone else sees side 2 in blue.
        if (playerSide == 1)
        {
            blueSlider.value = side1_percent;
            blueKillCount.text = side1_kill_count.ToString();
            redSlider.value = side2_percent;
            redKillCount.text = side2_kill_count.ToString();
        }
        else
        {
            blueSlider.value = side2_percent;
            blueKillCount.text = side2_kill_count.ToString();
            redSlider.value = side1_percent;
            redKillCount.text = side1_kill_count.ToString();
        }
    }

    [RPC]
    void RPC_RequestUpdateSidePercentage(float _side_1_percent, float _side_2_percent)
    {
        side1_percent = _side_1_percent;
        side2_percent = _side_2_percent;
    }



    /// <summary>
    /// Latch set by every report; once it is true, VictoryCheck returns at once, so a result is
    /// announced at most once.
    /// </summary>
    bool airSupremeReported;




    public void VictoryCheck(float _side1_percent, float _side2_percent)
    {
        if (airSupremeReported) return;

        // A closed room in mode 0 whose opposing side has no players counts as a win for the local
        // player, unless noVictoryWhenOtherSideQuit is set.
        if (!PhotonNetwork.room.open && (int)GlobalGamePlayInterface.gameDiffMode == 0 && !noVictoryWhenOtherSideQuit)
        {
            if (Global.playerSide == 1)
            {
                if (roomStats.side_2_count == 0)
                {
                    ReportVictory();
                    return;
                }
            }
            else if (Global.playerSide == 2)
            {
                if (roomStats.side_1_count == 0)
                {
                    ReportVictory();
                    return;
                }
            }
        }

        // Once either side reaches 0, the side with the higher percentage wins; if both are equal,
        // the latch is still set but neither report is made.
        if (_side1_percent <= 0 || _side2_percent <= 0)
        {
            airSupremeReported = true;
            if (_side1_percent > _side2_percent)
            {
                
                if (Global.playerSide == 1)
                {

                    ReportVictory();
                }
                else
                {
                    ReportLost();
                }
            }
            else if (_side2_percent > _side1_percent)
            {
                if (Global.playerSide == 2)
                {
                    ReportVictory();
                }
                else
                {
                    ReportLost();
                }
            }
        }
    }

    void ReportVictory()
    {
        airSupremeReported = true;
        // Records one victory for the session before the message is shown and QuitGame is
        // scheduled 5 seconds later.
        GlobalGameSession.my_victories = 1;

        SendMessageUpwards("showText", GlobalLanguage.get_String(GlobalLanguage.KeyPharses.VICTORY_TO_OUR_TEAM));


        Invoke("QuitGame", 5f);
        
    }

    void ReportLost()
    {
        airSupremeReported = true;
        SendMessageUpwards("showText", GlobalLanguage.get_String(GlobalLanguage.KeyPharses.BATTLE_LOST));


        Invoke("QuitGame", 5f);
    }

    void QuitGame()
    {
        GlobalGameSession.displaySummaryPanel = true;
        GlobalGameSession.save();
        SendMessageUpwards("GameStop");
    }
}
