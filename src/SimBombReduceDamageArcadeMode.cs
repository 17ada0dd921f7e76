/*
 * On Easy difficulty, scales the linked bomb's damage to 62.5% once at start.
 */
using UnityEngine;

public class SimBombReduceDamageArcadeMode : MonoBehaviour {

	public SimBomb simBomb;
	
	void Start () {
		if(GlobalGamePlayInterface.gameDiffMode==GlobalGamePlayInterface.GameDiffMode.Easy){
			simBomb.damage *= 0.625f;
		}
	}
}
