/*
 * Sets the friendly and enemy highlight layer masks from the player's global side. Both highlights
 * are destroyed when HUD is disabled.
 */
using UnityEngine;

public class HUDSideSwitcher : MonoBehaviour {

	public int playerSide = 0;
	
	public HUDHightLightScript friendlyHiLight;
	public HUDHightLightScript enemyHiLight;
	
	public LayerMask USAlayer;
	public LayerMask NVAlayer;
	
	void Start () {
		if (GlobalNetwork.isNoHUD) {
			Destroy(friendlyHiLight);
			Destroy(enemyHiLight);
			return;
		}
		
		// The first check runs after 5 seconds, then every 3 seconds. Side values other than 1 or
		// 2 leave the masks unchanged.
		InvokeRepeating("SlowUpdate", 5, 3);
	}
	
	void SlowUpdate () {

		playerSide = Global.playerSide;
		
		
		if (Global.playerSide == 1) {
			friendlyHiLight.layerMask = USAlayer;
			enemyHiLight.layerMask = NVAlayer;
		} else if (Global.playerSide == 2) {
			friendlyHiLight.layerMask = NVAlayer;
			enemyHiLight.layerMask = USAlayer;
		}
	}
	
}
