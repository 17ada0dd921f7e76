/*
 * Each frame sets smoke trail emission from engine state, or from rigidbody speed without an
 * engine. Emission is switched off while the afterburner object is active.
 */
using UnityEngine;

public class EngineSmokeTrailController : MonoBehaviour {
	public Rigidbody obsRig;
	public SimTurbineEngine turbineEngine;
	public ParticleEmitter particle_Emitter;
	public GameObject afterBurner;
	public float localVelocity = -10f;
	public float eMission;
	public float min_smokeDensity = 10;
	public float smokeDensityFactor = 1;

	void Update()
	{

		if (particle_Emitter == null) return;

		if (afterBurner)
		{
			particle_Emitter.emit = !afterBurner.activeSelf;
		}

		if (turbineEngine)
		{
			// For example, enginePercent 0.5 and RPM equal to minimum RPM give 50 + 10 = 60.
			eMission = (100f * turbineEngine.enginePercent) + (min_smokeDensity * turbineEngine.engineRPM / (turbineEngine.engineMinRPM));
		} else
		{
			// Without an engine, the rate is speed in units per second capped at 100, so 50 gives
			// 50.
			eMission = Mathf.Min(100f * (obsRig.velocity.magnitude / 100f), 100f);
		}
		GetComponent<ParticleEmitter>().localVelocity = new Vector3(0, 0, localVelocity);
		GetComponent<ParticleEmitter>().minEmission = eMission * smokeDensityFactor;
		GetComponent<ParticleEmitter>().maxEmission = particle_Emitter.minEmission;
	}
}
