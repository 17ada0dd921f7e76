/*
 * Holds a player's displayed name text and numeric ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour {
    public Text playerName;
    public int playerId;
}
