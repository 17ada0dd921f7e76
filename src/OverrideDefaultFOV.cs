/*
 * On the overRideFOV message, replaces the zoom controller's shared default, maximum and minimum
 * field of view with this component's values.
 */
using UnityEngine;

public class OverrideDefaultFOV : MonoBehaviour {
	
	public string cameraName = "cameraAim";
	
	public float overrideFOV = 20;
    public float overrideMaxFOV = 100;
    public float overrideMinFOV = 20;
	
	void Start ()
	{
		
	}
	
	void overRideFOV(){
		CameraZoomController.defaultFOV = overrideFOV;
        CameraZoomController.maxFOV = overrideMaxFOV;
        CameraZoomController.minFOV = overrideMinFOV;
	}
}
