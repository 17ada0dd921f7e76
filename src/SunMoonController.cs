/*
 * Runs the day clock and turns this object's rotation into the sun and moon position. Start picks
 * the start time and clock speed from global difficulty settings, OneSecond advances the clock and
 * publishes it to GlobalDayNight, and Update keeps this object at the player's height while easing
 * its z rotation toward the angle for the current time.
 */
using UnityEngine;

public class SunMoonController : MonoBehaviour {
	
	public float hour = 12.0f;
	public float minute = 0.0f;
	public float timeOfDay;
	
	private float timeScale = 1.0f;
	
	private Transform t, tPlayer;
	private float newSunAngle;
	private float z;
	
	public EnvColorController environmentColorController;
	
	private GameObject player;
	
	void Start () {
		t = transform;
		
		// A start hour above -1 means an explicit start time was set, and it takes priority over
		// the difficulty-mode defaults.
		if (GlobalDifficulty.startHour > -1.0f) {
			
			hour = GlobalDifficulty.startHour;
			minute = GlobalDifficulty.startMin;
			
			// At this rate, a game minute takes 60 real seconds at night and 120 during the day,
			// because daytime runs at half speed.
			GlobalDifficulty.timeScale = 0.01666666f;
			
			InvokeRepeating("OneSecond", 1.0f, 1.0f);
			
		} else {
			
			switch (GlobalGamePlayInterface.gameDiffMode) {
				
			case GlobalGamePlayInterface.GameDiffMode.Easy:
				
				hour = 12.0f;
				minute = 0.0f;
				
				// "disable timer"
				GlobalDifficulty.timeScale = 0.0f;
				// With the global rate at zero, this single call publishes noon to GlobalDayNight
				// without moving the clock.
				OneSecond();
				
				// Ten seconds after start, the environment colour controller's object is turned
				// off in these modes.
				Invoke("DisableEnvColorController", 10);
				
				break;
				
			case GlobalGamePlayInterface.GameDiffMode.Hard:
				
				hour = 12.0f;
				minute = 0.0f;
				
				// "disable timer"
				GlobalDifficulty.timeScale = 0.0f;
				OneSecond();
				
				Invoke("DisableEnvColorController", 10);
				
				break;
				
			case GlobalGamePlayInterface.GameDiffMode.Realistic:
				
				GlobalDifficulty.timeScale = 0.5f;
				hour = 6.0f;
				minute = 0.0f;
				
				// Realistic mode starts at 06:00 with a daytime rate of 0.25 game minutes per real
				// second.
				InvokeRepeating("OneSecond", 1.0f, 1.0f);
				
				break;
				
			}
			
		}
	}
	
	void DisableEnvColorController () {
		environmentColorController.gameObject.SetActive(false);
	}
	
	void OneSecond () {
		// Between 05:00 and 19:00 the clock runs at half the global rate. On the first call
		// timeOfDay is still 0, so the night rate applies.
		if (timeOfDay >= 5.0f && timeOfDay <= 19.0f) {
			timeScale = 0.5f * GlobalDifficulty.timeScale;
		} else {
			timeScale = 1.0f * GlobalDifficulty.timeScale;
		}
		
		minute += timeScale;
		if (minute > 60.0f) {
			minute = 0.0f;
			hour ++;
			if (hour > 23.0f) {
				hour = 0;
			}
		}
		
		// For example, hour 6 and minute 30 give 6.5.
		timeOfDay = hour + (minute / 60.0f);
		
		GlobalDayNight.timeOfDay = timeOfDay;
		GlobalDayNight.timeOfDay_hour = hour;
		GlobalDayNight.timeOfDay_min = minute;
	}
	
	void SetSunMoonTimeHour (int _hour) {
		hour = _hour;
	}
	
	void SetSunMoonTimeMintue (int _minute) {
		minute = _minute;
	}
	
	void Update () {
		
		// The search by the Player tag repeats every frame until a player exists. After that, only
		// the height follows the player.
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
			
			if (player) {
				tPlayer = player.transform;
			}
			
		} else {
			t.position = new Vector3(t.position.x, tPlayer.position.y, t.position.z);
		}
		
		//---------------------
		
		newSunAngle = ((hour - 12) + (minute/60)) * 15.0f - 90;
		// Noon gives z -90, 06:00 gives -180, 18:00 gives 0. LerpAngle takes the short way across
		// the midnight wrap.
		z = Mathf.LerpAngle(z, newSunAngle, Time.deltaTime);
		
		// Only z is driven; the existing x and y rotation is kept.
		t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, z);
		
	}
	
}
