/*
 * Simulates engine RPM each frame from throttle input, on/off state and damage, then drives sound
 * pitch and volume, exhaust glow and afterburner effects from the result. Piston engines also
 * scale target RPM by a manifold pressure factor taken from the atmosphere's pressure. Messages
 * such as EngineFailed, EngineOff, RePair and ReFuel only change flags, which Update reads on the
 * next frame. Afterburner changes are sent upward as messages only when the state flips.
 */
using UnityEngine;

public class SimTurbineEngine: MonoBehaviour
{
	public SimAircraftControl aircraftControl;
	public SimAtmosphere simAtmosphere_piston_only;
	public float engineMaxRPM = 6000f;
	public float engineMinRPM = 1000f;
	public float engineRPM;
	public float enginePercent;
	public float engineUPResponse = 0.25f;
	public float engineDNResponse = 0.15f;
	public float targetRPM;
	public float engineSoundPitchMin = 0.75f;
	public float engineSoundPitchMax = 3f;
	public float engineSoundPitchFactor = 0.0002f;
	public float engineSoundVolumeMin = 0.2f;
	public float engineSoundVolumeFactor = 0.0001f;
	public bool engineFAILED;
	public bool engineON;
	public bool engineDestroyed;
	public bool afterBurner;
	public AudioSource engineSound;
	public AudioSource afterburnerSound;
	public Material engineExhaust;
	public Renderer afterBurnerRenderer;
	public Renderer afterBurnerRenderer2;
	public Material afterBurnerMaterial;
	public bool useThrottle;

	public bool isAI;
	public bool isPistonEngine;

	public float pistonEngine_min_manifold_pressure_inHg = 15.5f;

	public float pistonEngine_max_manifold_pressure_inHg = 29.9f;

	public float pistonEngine_manifold_pressure = 29.9f;
	public float manifold_pressure_factor = 1f;
	public float PistonEngineBoostFactor = 2f;

	/// <summary>
	/// Message receiver that marks the engine as AI-driven.
	/// </summary>
	void SetAIAircraft()
	{
		isAI = true;
	}

	void Start()
	{
		afterBurner = false;
		if (isPistonEngine)
		{
			// Piston engines respond twice as fast: 0.25 becomes 0.5 and 0.15 becomes 0.3.
			engineUPResponse = engineUPResponse * 2;
			engineDNResponse = engineDNResponse * 2;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// At 6000 RPM the pitch is 0.75 + 6000 × 0.0002 = 1.95, under the cap of 3.
		var pitch = engineSoundPitchMin + engineRPM * engineSoundPitchFactor;
		if (engineSound) engineSound.pitch = Mathf.Min(pitch, engineSoundPitchMax);
		if (engineON && !engineDestroyed)
		{
			// At 6000 RPM the volume is 0.2 + 6000 × 0.0001 = 0.8.
			if (engineSound) engineSound.volume = engineSoundVolumeMin + engineRPM * engineSoundVolumeFactor;
		}
		else
		{
			// When the engine is off or destroyed, sound fades out gradually and manifold pressure
			// drifts toward ambient pressure.
			if (engineSound) engineSound.volume = Mathf.Lerp(engineSound.volume, 0f, Time.deltaTime * 0.5f);
			if (simAtmosphere_piston_only) pistonEngine_manifold_pressure = Mathf.Lerp(pistonEngine_manifold_pressure, simAtmosphere_piston_only.pressure_inHg, Time.deltaTime * 0.5f);
		}

		if (useThrottle)
		{
			if (!engineON || engineDestroyed)//Core Performance MP drop 
			{
				targetRPM = 0f;
				if (engineDestroyed && engineSound) engineSound.volume = 0f;
			}
			else//Core Performance MP drop end
			{
				if (simAtmosphere_piston_only)
				{
					var f = (pistonEngine_max_manifold_pressure_inHg - pistonEngine_min_manifold_pressure_inHg);
					// With 15.5–29.9 inHg, f = 14.4. At ambient 20 inHg or more, boosted pressure
					// reaches the 29.9 cap and the factor is 1. At 10 inHg: (20 − 29.9 + 14.4) /
					// 14.4 = 0.3125. The factor is floored at 0.
					manifold_pressure_factor = Mathf.Max(((Mathf.Min(simAtmosphere_piston_only.pressure_inHg * PistonEngineBoostFactor, 29.9f) - 29.9f) + pistonEngine_max_manifold_pressure_inHg - pistonEngine_min_manifold_pressure_inHg) / f, 0);
					// The same 10 inHg example at full throttle gives 10 + 1 × 0.3125 × 14.4 =
					// 14.5 inHg.
					pistonEngine_manifold_pressure = Mathf.Min(pistonEngine_min_manifold_pressure_inHg, simAtmosphere_piston_only.pressure_inHg) + aircraftControl.inputThrottle * manifold_pressure_factor * f;
				}
				// Without an atmosphere reference the factor keeps its last value, 1 by default.
				// Half throttle then gives 1000 + 5000 × 0.5 = 3500 RPM.
				targetRPM = engineMinRPM + (engineMaxRPM - engineMinRPM) * aircraftControl.inputThrottle * manifold_pressure_factor;
			}

			float engineStartTimeFactor = 1.0f;
			// Below idle, a running jet targets maximum RPM at a tenth of the normal rate, times
			// the global start factor, so it spools up slowly until it passes engineMinRPM.
			if ((engineRPM < engineMinRPM) && (!isPistonEngine))
			{
				engineStartTimeFactor = 0.1f * GlobalInput.jetEngineStartTimeFactor;
				if (engineON)
				{
					targetRPM = engineMaxRPM;
				}
			}

			if (targetRPM > engineRPM)
			{
				// Lerp closes a fraction of the remaining gap each frame, so RPM approaches the
				// target exponentially and never overshoots it.
				engineRPM = Mathf.Lerp(engineRPM, targetRPM, Time.deltaTime * engineUPResponse * engineStartTimeFactor);
			}
			else
			{
				engineRPM = Mathf.Lerp(engineRPM, targetRPM, Time.deltaTime * engineDNResponse * engineStartTimeFactor);
			}
		}
		else
		{
			// Without throttle control the engine simply heads toward maximum RPM when on and
			// toward zero when off.
			if (engineON)
			{
				engineRPM = Mathf.Lerp(engineRPM, engineMaxRPM, Time.fixedDeltaTime * engineUPResponse);
			}
			else
			{
				engineRPM = Mathf.Lerp(engineRPM, 0, Time.fixedDeltaTime * engineDNResponse);
			}
		}


		// The idle-to-max range maps to 0–1 and anything below idle clamps to 0, so 3500 RPM gives
		// 0.5.
		enginePercent = Mathf.Max((engineRPM - engineMinRPM) / (engineMaxRPM - engineMinRPM), 0);


		float glow = enginePercent + Random.Range(0, 0.01f);
		// A floor of 0.2 keeps the exhaust faintly lit at idle; the random term adds a slight
		// flicker.
		glow = Mathf.Max(glow, 0.2f);

		if (engineExhaust != null)
		{
			engineExhaust.SetColor("_Color", new Color(glow, glow, glow, 1f));
		}

		// With the defaults, afterburner needs throttle above 0.9, the engine on, and RPM above
		// 5500.
		if ((aircraftControl.inputThrottle > 0.9f) && (engineON) && (enginePercent > 0.9f))
		{
			// Messages go out only when the state changes, not on every frame.
			if (!afterBurner)
			{
				afterBurner = true;
				SendMessageUpwards("AfterburnON", SendMessageOptions.DontRequireReceiver);
				SendMessageUpwards("MaxPowerON", SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			if (afterBurner)
			{
				afterBurner = false;
				SendMessageUpwards("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
			}
		}

		if (afterBurner)
		{
			if (afterBurnerRenderer) afterBurnerRenderer.gameObject.SetActive(true);
			if (afterBurnerRenderer2) afterBurnerRenderer2.gameObject.SetActive(true);

			if (afterBurnerMaterial) afterBurnerMaterial.SetColor("_TintColor", new Color(glow, glow, glow, 1f));
			if (afterburnerSound) afterburnerSound.volume = 1;
		}
		else
		{
			if (afterBurnerRenderer) afterBurnerRenderer.gameObject.SetActive(false);
			if (afterBurnerRenderer2) afterBurnerRenderer2.gameObject.SetActive(false);
			if (afterburnerSound) afterburnerSound.volume = 0f;
		}

	}

	/// <summary>
	/// Resends the current afterburner state so receivers can match it without waiting for a
	/// change.
	/// </summary>
	void InitialStateSync()
	{
		if (afterBurner)
		{
			SendMessageUpwards("AfterburnON", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessageUpwards("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Marks the engine failed and destroyed; only RePair clears this, and ReFuel cannot restart
	/// it.
	/// </summary>
	void EngineFailed()
	{
		engineFAILED = true;
		engineON = false;
		afterBurner = false;
		SendMessageUpwards("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
		engineDestroyed = true;
	}

	void EngineFailedDisrupt()
	{
		engineFAILED = true;
		engineON = false;
		afterBurner = false;
		SendMessageUpwards("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
		engineDestroyed = true;
	}


	void EngineOff()
	{
		engineON = false;
		afterBurner = false;
		SendMessageUpwards("AfterburnOFF", SendMessageOptions.DontRequireReceiver);
	}

	void RePair()
	{
		engineON = true;
		engineFAILED = false;
		engineDestroyed = false;
	}

	/// <summary>
	/// Refuelling restarts the engine only if it has not failed.
	/// </summary>
	void ReFuel()
	{
		if (!engineFAILED) engineON = true;
	}
}
