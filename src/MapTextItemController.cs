/*
 * Scales a map label with the map camera's orthographic size, so it keeps its on-screen size at
 * any zoom.
 */
using UnityEngine;

public class MapTextItemController : MonoBehaviour {
	
	public Renderer icon_Renderer;
	private Vector3 orgScale;
	public float textSize = 0.04f;
	
		
	void Awake () {
		orgScale = transform.localScale;
	}
	
	void Update () {
		// With ortho size 1000 and textSize 0.04 the factor is 40. The y axis gets the factor
		// alone, without the original y scale.
		transform.localScale = new Vector3(orgScale.x*MapUIController.mapCameraOrthoSize*textSize,
											MapUIController.mapCameraOrthoSize*textSize,
											orgScale.z*MapUIController.mapCameraOrthoSize*textSize);
	}

}
