using UnityEngine;

/// <summary>
/// Moves the map camera: a one-finger drag pans it, and TranslateToPosition glides it to a spot.
/// translateSpeed is the distance a drag across the whole screen height moves it.
/// </summary>
public class TranslateCamera : MonoBehaviour {

	public float translateSpeed = 1000f;
	public float glideTime = 0.5f;

	private Vector3 targetPos;
	private bool isGliding = false;
	private Vector3 velocity;

	public void TranslateToPosition (Vector3 pos) {
		targetPos = pos;
		isGliding = true;
	}

	void Update () {
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			isGliding = false;
			Vector2 delta = Input.GetTouch (0).deltaPosition / Screen.height;
			transform.position -= new Vector3 (delta.x, 0f, delta.y) * translateSpeed;
		}

		if (isGliding) {
			transform.position = Vector3.SmoothDamp (transform.position, targetPos, ref velocity, glideTime);
			if (Vector3.Distance (transform.position, targetPos) < 0.1f) {
				transform.position = targetPos;
				isGliding = false;
			}
		}
	}
}
