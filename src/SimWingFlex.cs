/*
 * Bends a wing joint about one local axis by an angle proportional to the airfoil's lift, smoothed
 * each physics step.
 */
using UnityEngine;

public class SimWingFlex: MonoBehaviour
{
	public SimAirfoil airfoil;
	public Transform wingJoint;
	public float bendFactor = 1;
	float bendFactorMore = 0.004f;
	float angle;
	public string rotateAxis = "Z";
	public bool reverse;

	// Use this for initialization
	void Start()
	{
		if (wingJoint)
		{
			// Start from the rest pose so the bend is measured from zero.
			wingJoint.localEulerAngles = Vector3.zero;
		}
	}

	void FixedUpdate()
	{
		if (wingJoint)
		{
			// Lift 1000 with bendFactor 1 gives 1000 × 0.004 = 4 degrees.
			var val = (airfoil.lift * bendFactor) * bendFactorMore;


			angle = Mathf.Lerp(angle, reverse ? -val : val, Time.deltaTime * 10f);

			// Any axis string other than "X", "Y" or "Z" leaves the joint unrotated.
			switch (rotateAxis)
			{
				case "X":
					wingJoint.localEulerAngles = new Vector3(angle, wingJoint.localEulerAngles.y, wingJoint.localEulerAngles.z);
					break;
				case "Y":
					wingJoint.localEulerAngles = new Vector3(wingJoint.localEulerAngles.x, angle, wingJoint.localEulerAngles.z);
					break;
				case "Z":
					wingJoint.localEulerAngles = new Vector3(wingJoint.localEulerAngles.x, wingJoint.localEulerAngles.y, angle);
					break;
			}
		}
	}
}
