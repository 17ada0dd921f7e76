/*
 * Grays out its child buttons on enable, then after one second enables them if this button's
 * terrain is in the compatible terrain list that AircraftInfo stores.
 */
using UnityEngine;

public class TerrainButtonManager : MonoBehaviour {

	public GlobalGamePlayInterface.TerrainID terrainID;

	void OnEnable()
	{
		BroadcastMessage("ButtonGrayed");
		Invoke ("SlowEnable", 1);
	}


	void SlowEnable()
	{
		// Each entry that does not match grays the buttons again until a match enables them and
		// returns; an empty list leaves them grayed.
		foreach (GlobalGamePlayInterface.TerrainID tid in GlobalGamePlayInterface.compatibleTerrains) {
			if (tid == terrainID) {
				BroadcastMessage("ButtonEnabled");
				return;
			} else {
				BroadcastMessage("ButtonGrayed");
			}
		}
	}
}
