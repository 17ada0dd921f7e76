/*
 * Places this object in a GUI camera's view using coordinates relative to the view size, once in
 * Awake.
 */
using UnityEngine;

public class TouchObjectEditor : MonoBehaviour {
	
	public GameObject guiCam;
	
	public Vector2 position = Vector2.zero;
	
	private Camera guiCamera;
	
	public bool autoUpdatePosition;
	
	private Transform t;
	
	//-----------------------------------
	void Awake () {
		
		// Without a GUI camera nothing is placed, and the transform field stays unset.
		if (guiCam) {
			
			guiCamera = guiCam.GetComponent<Camera>();
			
			t = transform;
			t.localPosition = transformer(position.x, position.y, t.localPosition.z);
			
		}
		
	}
	//-----------------------------------
	void Update () {
		
	}
	//-----------------------------------
	public Vector3 transformer (float x, float y, float z) {
		
		// Maps -1..1 to the edges of an orthographic view. For example, with orthographicSize 5
		// and aspect 1.6, x = 1 gives 8 and y = 1 gives 5.
		return new Vector3(x * guiCamera.aspect * guiCamera.orthographicSize, y * guiCamera.orthographicSize, z);
		
	}
	//-----------------------------------
}
