using UnityEngine;

/// <summary>
/// Propeller speed from the piston engine's power against the prop's air drag: the shaft torque
/// (power / spin rate) less dragTorqueFactor * spin rate squared turns the prop's inertia. It
/// settles where power = dragTorqueFactor * spin rate cubed, capped at the engine's max RPM.
/// </summary>
public class SimPropV2 : MonoBehaviour
{
	public SimPistonEngine engine;
	public float propInertia = 20f;
	public float dragTorqueFactor = 0.55f;
	public float propRPS;

	void FixedUpdate()
	{
		float omega = Mathf.Max(propRPS * 2f * Mathf.PI, 1f);
		float torque = engine.enginePower_HP * 745.7f / omega - dragTorqueFactor * omega * omega;
		omega += torque / propInertia * Time.fixedDeltaTime;
		float maxRPS = engine.max_RPM / engine.gearRatio / 60f;
		propRPS = Mathf.Clamp(omega / (2f * Mathf.PI), 0f, maxRPS);
	}
}
