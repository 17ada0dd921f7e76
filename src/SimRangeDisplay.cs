using UnityEngine;

/// <summary>
/// Gunsight ranging: locks the radar's closest target and gives its distance. Without a target the
/// distance is the radar's range (the gun convergence distance on a gunsight radar).
/// </summary>
public class SimRangeDisplay : MonoBehaviour
{
	public SimRadar radar;
	public float radarRange;
	public float distance;
	public Transform tLockedTarget;

	void Update()
	{
		if (radar == null)
		{
			return;
		}
		radarRange = radar.radarRange;
		tLockedTarget = radar.closestTarget;
		distance = tLockedTarget ? Vector3.Distance(transform.position, tLockedTarget.position) : radarRange;
	}
}
