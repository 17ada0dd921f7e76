/*
 * In Awake, copies the inspector's title, distribution, platform, game mode, version and bundle
 * code into the global static settings.
 */
using UnityEngine;

public class GameDistributionManager : MonoBehaviour {
	public GlobalDist.GameTitle gameTitle;
	public GlobalDist.GameDistribution gameDist;
	public GlobalDist.PlatformDistribution platDist;
	public bool apply = false;
	public Global.GameMode gameMode = Global.GameMode.FULL;
	public string gameVersion = "3.3.0";
	public int gameBundleVersionCode = 25;
	public string companyName = "Valnelin";

	void Awake () {
		Global.gameTitle = gameTitle;
		GlobalDist.gameDist = gameDist;
		GlobalDist.platDist = platDist;
		Global.gameMode = gameMode;
		Global.gameVersion = gameVersion;
		Global.gameBundleVersionCode = gameBundleVersionCode;
	}
}
