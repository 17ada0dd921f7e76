/*
 * Holds graphics settings as statics, maps them to and from UI sliders and toggles, and keeps them
 * in PlayerPrefs. _LoadSettings reads stored values or defaults, scales every draw and terrain LOD
 * distance by visibility, asks each CameraLayerCulling in the scene to reapply its distances and
 * sets the Unity quality level. SaveSettings reads the controls through SetValue, stores them and
 * then reapplies them through _LoadSettings.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GlobalGraphics : MonoBehaviour {
	/// <summary>
	/// Appended only to the visibility key, but that key's presence decides whether any stored
	/// value is read, so changing it sends every setting back to defaults.
	/// </summary>
	public static string settingRev = "_2";
	
	public static bool isLowMemoryDevice = false;
	
	public static int chatTextSize = 20;
	public static int realtimeShadow = 1;
	public static int isRenderCloud = 0;
	public static int qualityLevel = 0;
	public static int simplifyGraphic = 0;
	
	public static float visibility = 0.5f;
	public static float fieldOfView = 0.5f;
	
	/// <summary>
	/// Base distances; _LoadSettings overwrites each with its base times visibility, so the default
	/// 0.75 gives 11250 for the background and 198.75 for super close. ThermalVisualDistance is not
	/// scaled.
	/// </summary>
	public static float BackgroundMaxDistance = 15000f;
	public static float FarMaxDistance = 7500f;
	public static float MiddleMaxDistance = 2500f;
	public static float CloseMaxDistance = 1000f;
	public static float VeryCloseMaxDistance = 500f;
	public static float SuperCloseMaxDistance = 265f;
	
	public static float TerrainLOD0MaxDistance = 10000f;
	public static float TerrainLOD1MaxDistance = 20000f;
	public static float TerrainLOD2MaxDistance = 60000f;
	public static float TerrainLOD3MaxDistance = 80000f;
	public static float ThermalVisualDistance = 10000f;
	
	public Slider visibilitySlider, fovSlider, qualitySlider;
	public Toggle realtimeShadowToggle, volumetricCloudToggle, simplifyGraphicsToggle;
	
	void Start () {
		// systemMemorySize is in megabytes, so 512 MB or less counts as low memory.
		if (SystemInfo.systemMemorySize <= 512) {
			isLowMemoryDevice = true;
		}
		else {
			isLowMemoryDevice = false;
		}
		
		LoadSettings();
	}
	
	public void SetValue () {
		// The lower bounds keep visibility at 0.25 or more and field of view at 0.1 or more,
		// whatever the slider allows.
		visibility = Mathf.Max(visibilitySlider.value, 0.25f);
		fieldOfView = Mathf.Max(fovSlider.value, 0.1f);
		qualityLevel = Mathf.RoundToInt(qualitySlider.value);
		realtimeShadow = realtimeShadowToggle.isOn ? 1 : 0;
		isRenderCloud = volumetricCloudToggle.isOn ? 1 : 0;
		simplifyGraphic = simplifyGraphicsToggle.isOn ? 1 : 0;
	}
	
	public void SaveSettings () {
		SetValue();
		PlayerPrefs.SetFloat ("visibility"+settingRev, visibility); 
		PlayerPrefs.SetFloat ("fieldOfView", fieldOfView);
		PlayerPrefs.SetInt ("realtimeShadow", realtimeShadow);
		PlayerPrefs.SetInt ("isRenderCloud", isRenderCloud);
		PlayerPrefs.SetInt ("qualityLevel", qualityLevel);
		PlayerPrefs.SetInt ("simplifyGraphic", simplifyGraphic);
		
		// Field of view is kept as a fraction; 0.65 becomes 65 for the camera zoom default.
		CameraZoomController.defaultFOV = fieldOfView*100f; 
		
		// Reloading from PlayerPrefs applies the new distances and quality level right away.
		_LoadSettings();
	}
		
	public void LoadSettings () {
		_LoadSettings();
		SetSliderToggleValue();
	}
	
	public static void _LoadSettings () {
		if (PlayerPrefs.HasKey ("visibility"+settingRev)) {
			visibility = PlayerPrefs.GetFloat ("visibility"+settingRev);
			fieldOfView = PlayerPrefs.GetFloat ("fieldOfView");
			realtimeShadow = PlayerPrefs.GetInt ("realtimeShadow");
			isRenderCloud = PlayerPrefs.GetInt ("isRenderCloud");
			qualityLevel = PlayerPrefs.GetInt ("qualityLevel");
			simplifyGraphic = PlayerPrefs.GetInt ("simplifyGraphic");
		}
		else {
			_LoadDefault();
		}
		
		BackgroundMaxDistance = 15000f * visibility;
		FarMaxDistance = 7500f * visibility;
		MiddleMaxDistance = 2500f * visibility;
		CloseMaxDistance = 1000f * visibility;
		VeryCloseMaxDistance = 500f * visibility;
		SuperCloseMaxDistance = 265f * visibility;
		
		TerrainLOD0MaxDistance = 10000f * visibility;
		TerrainLOD1MaxDistance = 20000f * visibility; 
		TerrainLOD2MaxDistance = 60000f * visibility; 
		TerrainLOD3MaxDistance = 80000f * visibility; 
		
		// Cameras already in the scene pick up the rescaled distances only through this call.
		CameraLayerCulling[] allCameras =  GameObject.FindObjectsOfType<CameraLayerCulling>();
		foreach (CameraLayerCulling cam in allCameras) {
			cam.ApplyDistSettings();
		}
		
		//GraphicSettings 
		QualitySettings.SetQualityLevel(qualityLevel, true);
	}
	
	public void SetSliderToggleValue () {
		visibilitySlider.value = visibility;
		fovSlider.value = fieldOfView;
		qualitySlider.value = qualityLevel;
		
		realtimeShadowToggle.isOn = realtimeShadow > 0 ? true : false;
		volumetricCloudToggle.isOn = isRenderCloud > 0 ? true : false;
		simplifyGraphicsToggle.isOn = simplifyGraphic > 0 ? true : false;
	}
	
	/// <summary>
	/// Puts defaults into the statics and the controls only; nothing is stored or applied to
	/// distances until SaveSettings runs.
	/// </summary>
	public void LoadDefault () {
		_LoadDefault();
		SetSliderToggleValue();
	}
	
	public void DisplayRequireToQuitGamePlay () {
		// Only the gameplay scene gets the notice; elsewhere the call does nothing.
		if (Application.loadedLevelName.Contains("MainGamePlay")) {
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "This option is only affected on the next gameplay!");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
		}
	}
	
	public static void _LoadDefault (){
		visibility = 0.75f; 
		fieldOfView = 0.65f;
		realtimeShadow = 0;
		isRenderCloud = 1;
		qualityLevel = 2;
		simplifyGraphic = 0;
	}
}
