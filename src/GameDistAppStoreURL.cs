/*
 * Also runs in edit mode. When ApplyDistribution runs and the global distribution, platform and
 * game mode all match this entry, it sends the bundle ID, full URL and store URL upward by message
 * to matching setters such as GameModeManager's.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GameDistAppStoreURL : MonoBehaviour
{
	public GlobalDist.GameDistribution gameDist;
	public GlobalDist.PlatformDistribution platDist;
	public string APPSTORE_BUNDLE_ID;
	public string APPSTORE_URL;
	public string APPSTORE_FULL_URL;
	public Global.GameMode gameMode = Global.GameMode.FULL;

	void ApplyDistribution() {
		if(GlobalDist.gameDist == gameDist && GlobalDist.platDist == platDist && Global.gameMode == gameMode){
			SendMessageUpwards("SetAppStore_BUNDLE_ID",APPSTORE_BUNDLE_ID);
			SendMessageUpwards("SetAppStore_FULL_URL",APPSTORE_FULL_URL);
			SendMessageUpwards("SetAppStoreURL",APPSTORE_URL);
		}
	}
}
