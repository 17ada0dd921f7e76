/*
 * Drives a directional sun light from an in-game clock. A timer started in Start advances hour and
 * minute once per second, and Update turns the clock into a pitch angle, an intensity and an
 * ambient grey.
 */
using UnityEngine;

public class SunController : MonoBehaviour {
	
	public Light sunLight;
	public float hour = 12.0f;
	public float minute = 0.0f;
	public float timeScale = 1.0f;
	public float sunAngle;
	
	Transform tSun;
	
	//-----------------------------------------------
	void Start () {
		// The first tick comes after one second and then one each second; every tick adds
		// timeScale minutes.
		InvokeRepeating("SlowUpdate", 1.0f, 1.0f);
		tSun = sunLight.transform;
	}
	//-----------------------------------------------
	void SlowUpdate () {
		minute += timeScale;
		// Minutes roll over only once they pass 60, and hours wrap from 23 back to 0.
		if (minute > 60.0f) {
			minute = 0.0f;
			hour ++;
			if (hour > 23.0f) {
				hour = 0;
			}
		}
	}
	//-----------------------------------------------
	void Update () {
		
		// The target angle is 15 degrees per hour, with 06:00 at 0, noon at 90 and 18:00 at 180;
		// for example, 09:30 gives (-3 + 0.5) * 15 + 90 = 52.5.
		float targetAngle = (((hour-12.0f) + (minute/60.0f)) * 15.0f) + 90.0f;
		sunAngle = Mathf.Lerp(sunAngle, targetAngle, Time.deltaTime);
		// Outside 0 to 180 degrees (night), none of the light, ambient or rotation values change,
		// so they keep their last daytime values.
		if (sunAngle >= 0.0f && sunAngle <= 180.0f) {
			float strength;
			// Strength rises linearly from 0 at either horizon to 1 at 90 degrees; 52.5 degrees
			// gives about 0.58.
			if (sunAngle > 90.0f) {
				strength = (180.0f - sunAngle) / 90.0f;	
			} else {
				strength = sunAngle / 90.0f;	
			}
			sunLight.intensity = strength;
			
			RenderSettings.ambientLight = new Color(strength, strength, strength);
			
			tSun.localEulerAngles = new Vector3(sunAngle, 0.0f, 0.0f);
		}
		
	}
	//-----------------------------------------------
}
