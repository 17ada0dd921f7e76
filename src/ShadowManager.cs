/*
 * Turns a projector-based fake shadow for the aircraft on and off. It checks twice a second
 * against the realtime-shadow setting and the aircraft's height above ground. Messages can force
 * the shadow off or back on, or hide the whole object.
 */
using UnityEngine;

public class ShadowManager : MonoBehaviour {
		
	public SimAircraft simAircraft;
	public Projector shadowProjector;
		
	public float maxShadowAGL = 10.0f;
		
	Transform t;
	
	/// <summary>
	/// Once TurnOffFakeShadow clears this, SlowUpdate can still turn the projector off but never
	/// back on.
	/// </summary>
	bool act = true;

	// Use this for initialization
	void Start () 
	    {
	        InvokeRepeating("SlowUpdate", 0, 0.5f);
	        
	        // The mask sets bits 4 and 8, and inverting it makes every other layer ignored, so the
	        // shadow lands only on those two layers.
	        shadowProjector.ignoreLayers = ~((1<<4)|(1<<8));
	    }
	
	void SlowUpdate()
	{ 
		if (GlobalGraphics.realtimeShadow == 1) {
			shadowProjector.enabled = false;

		} else {
			// For example, at the default limit of 10, an altitude of 12 above ground hides the
			// shadow.
			if (simAircraft.altitudeAGL > maxShadowAGL) {
				shadowProjector.enabled = false;
			
			} else if (act)
				shadowProjector.enabled = true;
		}
	}
	
	void Explode()
	{
		gameObject.SetActive(false);
	}
	
	void TurnOffFakeShadow()
	{
		act = false;
		shadowProjector.enabled = false;

	}

	void TurnOnFakeShadow()
	{
		act = true;
		// This turns the shadow on at once even when realtime shadows are on or the aircraft is
		// high; the next SlowUpdate, within half a second, applies those checks again.
		shadowProjector.enabled = true;

	}
		
}
