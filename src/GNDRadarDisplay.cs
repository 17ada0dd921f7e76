using UnityEngine;

/// <summary>
/// The ground-mapping radar screen. Every fixInterval seconds the nearest ground target of its radar
/// becomes fixTarget; the bombardier computer takes the fix and clears it.
/// </summary>
public class GNDRadarDisplay : MonoBehaviour
{
	public SimRadar groundRadar;
	public float fixInterval = 1f;
	public Transform fixTarget;

	void Start()
	{
		InvokeRepeating("FixUpdate", fixInterval, fixInterval);
	}

	void FixUpdate()
	{
		if (groundRadar && groundRadar.closestTarget)
		{
			fixTarget = groundRadar.closestTarget;
		}
	}
}
