using UnityEngine;

/// <summary>
/// Zooms an orthographic camera: a two-finger pinch scales its size, and ZoomToOrthoSize sets it.
/// </summary>
public class PinchZoom : MonoBehaviour {

	public Camera zoomCamera;
	public float minOrthoSize = 500f;
	public float maxOrthoSize = 50000f;

	public void ZoomToOrthoSize (float size) {
		zoomCamera.orthographicSize = Mathf.Clamp (size, minOrthoSize, maxOrthoSize);
	}

	void Update () {
		if (Input.touchCount == 2) {
			Touch t0 = Input.GetTouch (0);
			Touch t1 = Input.GetTouch (1);
			float prevDist = ((t0.position - t0.deltaPosition) - (t1.position - t1.deltaPosition)).magnitude;
			float dist = (t0.position - t1.position).magnitude;
			if (prevDist > 0f && dist > 0f) {
				ZoomToOrthoSize (zoomCamera.orthographicSize * prevDist / dist);
			}
		}
	}
}
