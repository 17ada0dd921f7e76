/*
 * Sets this camera's per-layer culling distances from the global graphics settings, so objects on
 * layers 26 to 31 stop rendering beyond their band's distance.
 */
using UnityEngine;

public class CameraLayerCulling : MonoBehaviour {
	private float BackgroundMaxDistance;
	private float FarMaxDistance;
	private float MiddleMaxDistance;
	private float CloseMaxDistance;
	private float VeryCloseMaxDistance;
	private float SuperCloseMaxDistance;
	/// <summary>
	/// Unity takes one entry per layer, 32 in all; a zero entry, as for layers 0 to 25 here, falls
	/// back to the camera's far clip plane.
	/// </summary>
	float[] distances = new float[32];


	// Use this for initialization
	void Start () {
		ApplyDistSettings();
	}
	
	/// <summary>
	/// Call this again after the global distances change; the array is reassigned so the camera
	/// takes the new values.
	/// </summary>
	public void ApplyDistSettings(){
		SuperCloseMaxDistance = GlobalGraphics.SuperCloseMaxDistance;
		VeryCloseMaxDistance = GlobalGraphics.VeryCloseMaxDistance;
		CloseMaxDistance = GlobalGraphics.CloseMaxDistance;
		MiddleMaxDistance = GlobalGraphics.MiddleMaxDistance;
		FarMaxDistance =  GlobalGraphics.FarMaxDistance;
		BackgroundMaxDistance =GlobalGraphics.BackgroundMaxDistance;

		distances [26] = SuperCloseMaxDistance;
		distances [27] = VeryCloseMaxDistance;
		distances [28] = CloseMaxDistance;
		distances [29] = MiddleMaxDistance;
		distances [30] = FarMaxDistance;
		distances [31] = BackgroundMaxDistance;
		GetComponent<Camera>().layerCullDistances = distances;
	}
}
