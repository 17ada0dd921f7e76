/*
 * Shifts a gyro gunsight reticle from its starting local position by a lead offset. The offset
 * grows with the aircraft's body turn rate and the target distance, and the shift happens only
 * while the no-outside-view setting is on.
 */
using UnityEngine;

public class GyroGunsight : MonoBehaviour
{
	public SimAircraft aircraft;
	public SimRangeDisplay rangeDisplay;
	public float bulletSpeed;
	public int codeVersion;
	public float targetDistance = 1000f;
	public float limit = 0.2f;
	public Vector2 centerOffset = Vector2.zero;
	private Vector3 orgPos;
	private Transform t;
	private float compuFactor = 0.00275f;
	public float multiply = 1f;
	public float pilotEyeToGunsightDist = 0.65f;
	
	private void Start()
	{
		this.bulletSpeed = Global.bulletVelocity;
		this.t = base.transform;
		this.orgPos = this.t.localPosition;
	}

	private void Update()
	{
		if (!GlobalNetwork.isNoOutsideView)
		{
			return;
		}
		if (this.rangeDisplay)
		{
			// Without a range display, targetDistance keeps its inspector value, 1000 by default.
			this.targetDistance = this.rangeDisplay.distance;
		}
		Vector3 vFuseAngularLocal = this.aircraft.vFuseAngularLocal;
		float offsetX = 0f;
		float offsetY = 0f;
		switch (this.codeVersion)
		{
		case 0:
			// The y turn rate moves the reticle sideways and the x rate moves it vertically. A y
			// of 0.1 at distance 1000 gives -0.275, which is later clamped to -0.2.
			offsetX = -(this.aircraft.vFuseAngularLocal.y * this.compuFactor * this.targetDistance * this.multiply);
			offsetY = this.aircraft.vFuseAngularLocal.x * this.compuFactor * this.targetDistance * this.multiply;
			break;
		case 1:
			// Rate times distance over bullet speed is treated as an angle in radians; its tangent
			// times the eye-to-sight distance gives the offset on the sight. Any other codeVersion
			// leaves both offsets at zero.
			offsetX = -Mathf.Tan(vFuseAngularLocal.y * this.targetDistance / this.bulletSpeed) * this.pilotEyeToGunsightDist;
			offsetY = Mathf.Tan(vFuseAngularLocal.x * this.targetDistance / this.bulletSpeed) * this.pilotEyeToGunsightDist;
			break;
		}
		// Each offset is clamped to ±limit × multiply and shifted by centerOffset × multiply. The
		// reticle then eases toward that point by fixedDeltaTime × 2.5 of the gap per call.
		this.t.localPosition = Vector3.Lerp(this.t.localPosition, new Vector3(this.orgPos.x + Mathf.Min(Mathf.Max(offsetX, -this.limit * this.multiply), this.limit * this.multiply) + this.centerOffset.x * this.multiply, this.orgPos.y + Mathf.Min(Mathf.Max(offsetY, -this.limit * this.multiply), this.limit * this.multiply) + this.centerOffset.y * this.multiply, this.orgPos.z), Time.fixedDeltaTime * 2.5f);
	}
}
