/*
 * Every five seconds, starting at once, it sets cockpit lighting from the global time of day. At
 * night the cockpit light is on and the panel material is white. The taxi light follows the gear:
 * SimLandingGear.gearDown if present, otherwise the inverse of StateObserverController.gearUp,
 * otherwise always on. By day both lights are off and the panel is grey.
 */
using UnityEngine;

public class CockpitLightController : MonoBehaviour {
	public Light cockpitLight;
	public Light taxLight;
	public SimLandingGear simLandingGear;
	public StateObserverController stateObseverController;
	public Material panelMaterial;
	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate", 0, 5f);	
	}

	void SlowUpdate()
	{
		// Night is taken as any time at or after night start, or at or before noon start, so the
		// range wraps past midnight.
		if (GlobalDayNight.timeOfDay >= GlobalDayNight.timeNight_start || 
		    GlobalDayNight.timeOfDay <= GlobalDayNight.timeNoon_start)
		{
			if (cockpitLight)
			{
				cockpitLight.gameObject.SetActive(true);
				if (panelMaterial)
				{
					panelMaterial.SetColor("_Color", Color.white);
				}
			}
			if (simLandingGear)
			{
				if (simLandingGear.gearDown)
				{
					if (taxLight) {taxLight.gameObject.SetActive(true);}
				} else
				{
					if (taxLight) {taxLight.gameObject.SetActive(false);}
				}
			} else
			if (stateObseverController)
			{
				if(stateObseverController.gearUp)
				{
					if (taxLight) {taxLight.gameObject.SetActive(false);}
				}else
				{
					if (taxLight) {taxLight.gameObject.SetActive(true);}
				}
			} else
			{
				if (taxLight) {taxLight.gameObject.SetActive(true);}
			}

		}else
		{

			if (cockpitLight)
			{
				cockpitLight.gameObject.SetActive(false);
				if (panelMaterial)
				{
					// The panel is dimmed only when a cockpit light is assigned.
					panelMaterial.SetColor("_Color", new Color(.5f, .5f, .5f, 1f));
				}
			}
			if (taxLight) {taxLight.gameObject.SetActive(false);}
		}
	}
}
