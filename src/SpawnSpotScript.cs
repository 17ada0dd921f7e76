/*
 * Carries a single public isBusy flag for the object it sits on.
 */
using UnityEngine;

public class SpawnSpotScript : MonoBehaviour {

	public bool isBusy;
	
}
