/*
 * Shows altitude above the SeaLevel-tagged object in feet, airspeed in knots and heading as red
 * labels, and draws nothing until that object is found.
 */
using UnityEngine;

//!
//! It's for debug only
//!
public class ShowFlightData : MonoBehaviour {

	public SimAircraft aircraft;
	public Transform seaLevel;

	void OnGUI(){
		if (seaLevel == null) {
			GameObject goSea = GameObject.FindGameObjectWithTag("SeaLevel");
			if(goSea){
				seaLevel = goSea.transform;
			}
			return;
		}
		//m/s kts knots or knotes
		float spd = aircraft.fwdAirspeed;
		//km/hr
		float spdInKM = spd * 3.6f;
		float alt = transform.position.y - seaLevel.position.y;

		GUI.color = Color.red;
		GUI.Label (new Rect (0, 50, 200, 100), Mathf.Round(alt*3.28084f) + " ft");
		// Metres per second times 3.6 gives km/h, then miles, then knots: 100 m/s becomes 360,
		// then 194 kts.
		GUI.Label (new Rect (0, 200, 200, 100), Mathf.Round(spdInKM*0.6213712f*0.86897624f)+" kts");
		GUI.Label (new Rect (0, 250, 200, 100), Mathf.Round(transform.eulerAngles.y)+" degree");
	}
}
