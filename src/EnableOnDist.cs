/*
 * Hides the target in Awake. 0.1 seconds after Start, it shows the target only if both the global
 * distribution and the game mode match this component's settings.
 */
using UnityEngine;

public class EnableOnDist : MonoBehaviour {
	public GlobalDist.GameDistribution distribution;
	public GameObject targetObject;
	public Global.GameMode gameMode = Global.GameMode.FULL;
	
	// Use this for initialization
	void Awake () {
		targetObject.SetActive(false);
	}
	void Start () {
		Invoke("LateStart",0.1f);
	}
	void LateStart(){
		if(GlobalDist.gameDist == distribution && gameMode == Global.gameMode){
			targetObject.SetActive(true);
		}
	}
}
