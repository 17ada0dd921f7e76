using UnityEngine;

/// <summary>
/// Gear leg compression for AnimationMixer: a ray down from this point (the wheel hub with the leg
/// fully extended) finds the ground; suspensionOutput is 0 when extended, 1 when fully compressed.
/// </summary>
public class SuspensionAnimator : MonoBehaviour
{
	public float wheelRadius = 0.4f;
	public float suspensionTravel = 0.3f;
	public float suspensionOutput;

	RaycastHit hit;

	void Update()
	{
		suspensionOutput = 0f;
		// 272 is the ground layers (4 and 8), as SimAircraft uses.
		if (Physics.Raycast(transform.position, -transform.up, out hit, wheelRadius + suspensionTravel, 272))
		{
			suspensionOutput = Mathf.Clamp01(1f - (hit.distance - wheelRadius) / suspensionTravel);
		}
	}
}
