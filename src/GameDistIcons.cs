/*
 * When ApplyDistribution runs and both the distribution and the game mode match, sends this
 * entry's app name and icons upward by message.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GameDistIcons : MonoBehaviour
{
	public GameModeManager gameModeManager;
	public GlobalDist.GameDistribution gameDist;
	public Texture2D[] AppIcons;
	public string AppName;
	public Global.GameMode gameMode = Global.GameMode.FULL;
	
	void ApplyDistribution() {
		if(GlobalDist.gameDist == gameDist && Global.gameMode == gameMode){
			SendMessageUpwards("SetAppName",AppName);
			SendMessageUpwards("SetAppIcons",AppIcons);
		}
	}
}
