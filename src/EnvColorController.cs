/*
 * Every frame, copies the colors of a set of day-night color controllers onto the sun light and
 * flare, the sun glow, the moon, sky, horizon and smoke materials, the particle and HUD materials,
 * and the scene fog and ambient light. Only each controller's color is read, so the scene's look
 * follows those controllers.
 */
using UnityEngine;

public class EnvColorController : MonoBehaviour {
	public GenericDayNightColorController moonColorController;
	public GenericDayNightColorController sunColorController;
	public GenericDayNightColorController sunGlowColorController;
	public GenericDayNightColorController sunFlareColorController;
	public GenericDayNightColorController skyColorController;
	public GenericDayNightColorController fogColorController;
	public GenericDayNightColorController ceilingColorController;
	public GenericDayNightColorController horizonColorController;
	public GenericDayNightColorController ambientColorController;
	public GenericDayNightColorController waterColorController;
	public GenericDayNightColorController whiteSmokeColorController;
	public GenericDayNightColorController hudController;
	public Light sunLight;
	public float sunInstensity = 2.0f;
	public Renderer sunGlow;
	public LensFlare sunFlare;
	public Renderer sky;
	public Material skyBox;
	public Material whiteSmokeMaterial;
	public Renderer Horizon;
	public Material moonMaterial;
	public Material[] particle_materials;
	public Material[] hud_materials;
	
	// Update is called once per frame
	void Update () {
		// Materials assigned in the inspector are shared assets, so every renderer using them
		// shows the change.
		moonMaterial.SetColor("_Color",moonColorController.color);
		
		sunLight.color = sunColorController.color;
		// The sun color's alpha scales the light: an alpha of 0.5 with sunInstensity 2 gives an
		// intensity of 1.
		sunLight.intensity = sunColorController.color.a * sunInstensity;
		sunFlare.color = sunColorController.color;
		// Only the flare controller's alpha is used here, as the flare's brightness.
		sunFlare.brightness = sunFlareColorController.color.a;
		sunGlow.material.SetColor("_TintColor",sunGlowColorController.color);
		
		sky.GetComponent<Renderer>().material.SetColor("_Color",skyColorController.color);
		Horizon.GetComponent<Renderer>().material.SetColor("_Color",horizonColorController.color);
		
		RenderSettings.fogColor = fogColorController.color;
		RenderSettings.ambientLight = ambientColorController.color;
		whiteSmokeMaterial.SetColor("_Color",whiteSmokeColorController.color);
		
		foreach(Material mat in particle_materials){
			// Particles get half the ambient color, alpha included: ambient (0.8,0.6,0.4,1) gives
			// (0.4,0.3,0.2,0.5).
			mat.SetColor("_TintColor",ambientColorController.color/2f);
		}
		
		foreach(Material mat in hud_materials){
			mat.SetColor("_TintColor",hudController.color);
		}
	}
}
