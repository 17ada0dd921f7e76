/*
 * Every 21 seconds, after an initial 21-second wait, turns the runway lights on when the time of
 * day is at least one below night start or at most one above noon start, and off otherwise.
 */
using UnityEngine;

public class RunwayLightController : MonoBehaviour {
	public GameObject goRunwayLight;
	public GameObject goRunwayLight2;

	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate",21.0f,21.0f);
	}

	void SlowUpdate(){
		if (GlobalDayNight.timeOfDay >= GlobalDayNight.timeNight_start-1.0f || 
					GlobalDayNight.timeOfDay <= GlobalDayNight.timeNoon_start+1.0f) {
			goRunwayLight.SetActive(true);
			if(goRunwayLight2){
				goRunwayLight2.SetActive(true);
			}
		} else {
			goRunwayLight.SetActive(false);
			if(goRunwayLight2){
				goRunwayLight2.SetActive(false);
			}
		}
	}
}
