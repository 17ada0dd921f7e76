/*
 * Holds references to a followed player's button, remove button and name label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowedPlayerInfo : MonoBehaviour {

	public Button playerButton;
	public Button removePlayer;
	public Text playerName;


}
