/*
 * Slides the pilot's head with the aircraft's acceleration.
 */
using UnityEngine;

public class PilotHeadEffects : MonoBehaviour
{
	public SimAircraft acf;
	private Transform t;
	public Vector3 orgPos;
	public Vector3 orgAng;
	public Vector3 pos;
	public Vector3 ang;

	private Vector3 prevSpeed;
	private Vector3 accel;

	private float side_move_gain = 0.01f;
	private float side_move_limit = 0.001f;

	public float forward_move_gain = 0.2f;
	public float forward_move_limit = 1f;

	public bool useHeadRot = true;
	public bool useBodySlide = true;

	void Start()
	{
		t = this.transform;
		orgPos = t.localPosition;
		orgAng = t.localEulerAngles;
		
		this.enabled = true;
	}

	void FixedUpdate()
	{
		// Acceleration is the change in local ground speed since the previous step, and inside
		// FixedUpdate Time.deltaTime is the fixed step. prevSpeed starts at zero, so the first
		// step treats the whole speed as acceleration, and the clamps below bound the resulting
		// offset.
		accel = (acf.vFuseGndSpeedLocal - prevSpeed)/Time.deltaTime;
		prevSpeed = acf.vFuseGndSpeedLocal;

		if(useBodySlide)
		{
			pos.x = Mathf.Min( Mathf.Max(accel.x * side_move_gain * 0.25f, -side_move_limit), side_move_limit);
			// The z term is negated, so forward acceleration moves the head backward, limited to
			// plus or minus forward_move_limit. Sideways movement is limited to plus or minus
			// 0.001, and y stays 0.
			pos.z = Mathf.Min( Mathf.Max(-accel.z * forward_move_gain, -forward_move_limit), forward_move_limit);

			t.localPosition = Vector3.Lerp(t.localPosition, pos + orgPos, Time.deltaTime*4);
		}
	}
}
