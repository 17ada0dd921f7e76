using System;
using UnityEngine;

/// <summary>
/// Chase camera that trails the target at distance and height, damping heading and height, and
/// looks at lookAtTarget.
/// </summary>
[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollowCSharp : MonoBehaviour {

	public bool useTargetParent = false;
	
	public Transform target;
	public string targetTag;
	public Transform lookAtTarget;
	public string lookAtTargetTag;
	
	private GameObject go;

	public float distance = 10.0f;

	public float height = 5.0f;

	public float heightDamping = 2.0f;

	public float rotationDamping = 3.0f;
	
	/// <summary>
	/// Each missing reference takes one physics step; the camera moves only once target and
	/// lookAtTarget are both set.
	/// </summary>
	void FixedUpdate() {
	
		if (target==null) {
			go = GameObject.FindGameObjectWithTag(targetTag);
			if (go) {
				// If the tagged object has no parent, target stays null and the search repeats
				// next step.
				if (useTargetParent) {
					target = go.transform.parent;
				} else {
					target = go.transform;
				}
			}
			return;	
		} 
		if (lookAtTarget == null) {
			go = GameObject.FindGameObjectWithTag(lookAtTargetTag);
			if (go)	 {
				lookAtTarget = go.transform;
			}
			return;
		}

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Heading 90 degrees with distance 10 puts the camera 10 units along -X from the target.
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

		// Always look at the target
		transform.LookAt (lookAtTarget);
		
	}
}
