// The start: builds the gameplay scene as the editor holds it, lets the game's own code join the
// offline room, load the terrain and spawn the player's aircraft, holds full throttle on the touch
// throttle slider, and prints what the game computes every few seconds.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Start
{
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 60f;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.Reset();
		Host.LogToConsole = Array.IndexOf(args, "-v") >= 0;
		Host.RegisterScene("Gameplay", Prefabs.GameplayScene);
		Application.LoadLevel("Gameplay");

		// The pilot's thumb holds the throttle slider at full.
		UISliderLock throttle = GameObject.FindObjectOfType<BasicTouchControlManager>().advTouchControl.sldThrottle.GetComponent<UISliderLock>();
		throttle.OnPointerDown(new PointerEventData(null));
		throttle.targetSlider.value = 1f;

		Console.WriteLine("  time |  alt ASL |  alt AGL | airspeed | pitch |  bank | heading | engine RPM | throttle |  fuel");
		for (float t = 0; t < seconds; )
		{
			float step = Math.Min(5f, seconds - t);
			Host.Run(step);
			t += step;
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			SimAircraft acf = player ? player.GetComponent<SimAircraft>() : null;
			if (acf == null)
			{
				Console.WriteLine("{0,5:0}s | waiting for the spawn", t);
				continue;
			}
			SimTurbineEngine engine = player.GetComponentInChildren<SimTurbineEngine>();
			SimFuelConsumption fuel = player.GetComponent<SimFuelConsumption>();
			Console.WriteLine("{0,5:0}s | {1,6:0} m | {2,6:0} m | {3,4:0} km/h | {4,5:0.0} | {5,5:0.0} | {6,7:0} | {7,10:0} | {8,7:0}% | {9,4:0.0}%",
				t, acf.altitude, acf.altitudeAGL, acf.fwdAirspeed * 3.6f, acf.pitchAngle, acf.bankAngle,
				Mathf.Repeat(Mathf.Round(player.transform.eulerAngles.y), 360f), engine.engineRPM, AdvancedTouchControlController.throttleControl * 100f, fuel.fuelPercent);
		}
	}
}
