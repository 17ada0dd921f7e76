/*
 * At Start, deactivates every target when the current game difficulty equals the configured mode.
 */
using UnityEngine;

public class DisableOnGameDifficulty : MonoBehaviour {
	public GlobalGamePlayInterface.GameDiffMode gameMode;
	public GameObject[] targets;
	// Use this for initialization
	void Start () {
		if (GlobalGamePlayInterface.gameDiffMode == gameMode)
		{
			foreach (GameObject go in targets)
			{
				go.SetActive(false);
			}
		}
	}
}
