/*
 * Holds flight-control and head-look sensitivities as statics, where a negative value means the
 * axis is inverted, and keeps them in step with sliders, toggles and PlayerPrefs. Enabling the
 * component loads stored values into the controls, and disabling it saves whatever the controls
 * show.
 */
using UnityEngine;
using UnityEngine.UI;


public class GlobalInput : MonoBehaviour {

	/// <summary>
	/// Appended only to the elevator key, whose presence gates loading of all stored values; with 0
	/// the key is inputEleSense0.
	/// </summary>
	public const int versionCode = 0;
	
	public static float	soundInsideDuct = 0.05f;
	
	public static bool	isCanopyOpen = true;
	 
	public static float	heliStabConstant = 1f;
	
	public static float	jetEngineStartTimeFactor = 1f;
	public static float	accelInputSense = 3f;
	public static float	gyroInputSense = -0.025f;
	
	
	public static float	inputAilSense = 1.0f;
	public static float	inputEleSense = 1.0f;
	public static float	inputRudSense = 1.0f;
	public static float	inputThrottleSense = 1.0f;
	public static bool	easyFlightModel = false;
	
	
	
	public static float	inputHeadYawSense = 1.0f;
	public static float	inputHeadPitchSense = 1.0f;
	public static float	inputLookZoomSense = 1f;
	
	
	/// <summary>
	/// Each slider holds a magnitude and its toggle the inversion; throttle and zoom sensitivity
	/// have no control here and pass through save unchanged.
	/// </summary>
	public Slider rollSlider, pitchSlider, yawSlider, lookYawSlider, lookPitchSlider;
	public Toggle rollToggle, pitchToggle,  yawToggle,  lookYawToggle, lookPicthToggle;
		
	void Start () {
		
		LoadSettings();
	}
	
	/// <summary>
	/// OnEnable runs before Start, so the first activation loads twice; both loads give the same
	/// values.
	/// </summary>
	void OnEnable () {
		LoadSettings();
	}
	
	/// <summary>
	/// Disabling always saves, so closing the panel stores the controls' current state.
	/// </summary>
	void OnDisable () {
		SaveSettings();
		
	}
	
	public void SetValue () {
		
		// A toggled axis is stored negated: slider 0.8 with its toggle on gives −0.8.
		inputAilSense = rollToggle.isOn ? -rollSlider.value : rollSlider.value;
		inputEleSense = pitchToggle.isOn ? -pitchSlider.value : pitchSlider.value;
		inputRudSense = yawToggle.isOn ? -yawSlider.value : yawSlider.value;
		inputHeadYawSense = lookYawToggle.isOn ? -lookYawSlider.value : lookYawSlider.value;
		inputHeadPitchSense = lookPicthToggle.isOn ? -lookPitchSlider.value : lookPitchSlider.value;
	}
	
	public void SaveSettings () {
		Debug.Log("Save Input Settings");
		SetValue();
		
		PlayerPrefs.SetFloat ("inputAilSense", inputAilSense); 
		PlayerPrefs.SetFloat ("inputEleSense"+versionCode, inputEleSense); 
		PlayerPrefs.SetFloat ("inputRudSense", inputRudSense); 
		PlayerPrefs.SetFloat ("inputThrottleSense", inputThrottleSense); 
		PlayerPrefs.SetFloat ("inputHeadYawSense", inputHeadYawSense);
		PlayerPrefs.SetFloat ("inputHeadPitchSense", inputHeadPitchSense); 
		PlayerPrefs.SetFloat ("inputLookZoomSense", inputLookZoomSense);
	}
	
	public void LoadSettings () {
		
		_LoadSettings();
		
		SetSliderToggleValue();
	}
	
	public static void _LoadSettings () {
		
		Debug.Log("Load Input Settings");
		if (PlayerPrefs.HasKey ("inputEleSense"+versionCode)) {
		
			inputAilSense = PlayerPrefs.GetFloat ("inputAilSense");
			inputEleSense = PlayerPrefs.GetFloat ("inputEleSense"+versionCode); 
			inputRudSense = PlayerPrefs.GetFloat ("inputRudSense");
			inputThrottleSense = PlayerPrefs.GetFloat ("inputThrottleSense");
			inputHeadYawSense = PlayerPrefs.GetFloat ("inputHeadYawSense");
			inputHeadPitchSense = PlayerPrefs.GetFloat ("inputHeadPitchSense");
			inputLookZoomSense = PlayerPrefs.GetFloat ("inputLookZoomSense");
		}
		else {
		
			_LoadDefault();
		}
	}
	
	public void SetSliderToggleValue () {
		
		// Reverses SetValue: −0.8 becomes slider 0.8 with the toggle on, so a load followed by a
		// save leaves the stored values unchanged.
		rollSlider.value = Mathf.Abs( inputAilSense);
		pitchSlider.value = Mathf.Abs( inputEleSense);
		yawSlider.value = Mathf.Abs(inputRudSense);
		lookYawSlider.value = Mathf.Abs(inputHeadYawSense);
		lookPitchSlider.value = Mathf.Abs(inputHeadPitchSense);
		
		rollToggle.isOn = inputAilSense < 0 ? true : false;
		pitchToggle.isOn = inputEleSense < 0 ? true : false;
		yawToggle.isOn = inputRudSense < 0 ? true : false;
		lookYawToggle.isOn = inputHeadYawSense < 0 ? true : false;
		lookPicthToggle.isOn = inputHeadPitchSense < 0 ? true : false;
	}
	
	/// <summary>
	/// Sets defaults in the statics and controls; they are stored when the component is next
	/// disabled or SaveSettings is called.
	/// </summary>
	public void LoadDefault () {
		
		_LoadDefault();
		
		SetSliderToggleValue();
	}
	
	public static void _LoadDefault () {
		
		inputAilSense = 1f;
		inputEleSense = 1f;
		inputRudSense = 1f;
		// Head-look defaults to half the flight-axis sensitivity, and every axis starts
		// uninverted.
		inputHeadYawSense = 0.5f;
		inputHeadPitchSense = 0.5f;
		inputLookZoomSense = 1f;
		inputThrottleSense = 1f;
	}
}
