using UnityEngine;

/// <summary>
/// Turns the camera around its target with a one-finger drag, keeping its distance.
/// </summary>
public class RotateCamera : MonoBehaviour {

	public Transform target;
	public float degreesPerScreen = 360f;

	void Update () {
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			float yaw = Input.GetTouch (0).deltaPosition.x / Screen.width * degreesPerScreen;
			transform.RotateAround (target.position, Vector3.up, yaw);
		}
	}
}
