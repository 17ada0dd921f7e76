/*
 * Each frame, copies the day-night controller's current color onto the sun light and onto the tint
 * of the sun glow material.
 */
using UnityEngine;

public class SunColorController : MonoBehaviour {

	public Light sunLight;
	public LensFlare lensFlare;
	public Material sunGlowMaterial;
	
	public GenericDayNightColorController colorController;


	
	// Update is called once per frame
	void Update () {
		sunLight.color = colorController.color;
		sunGlowMaterial.SetColor("_TintColor",colorController.color);
	}
}
