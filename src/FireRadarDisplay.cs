using UnityEngine;

/// <summary>
/// The fire-control radar screen. LockTarget locks the nearest radar target within displayRange and
/// lockAngle of the nose, and tells the aircraft (semi-active missiles, RWR transmitter) when the
/// lock changes.
/// </summary>
public class FireRadarDisplay : MonoBehaviour
{
	public SimRadar simRadar;
	public float displayRange = 5000f;
	public float lockAngle = 30f;
	public Transform lockedTarget;

	public void LockTarget()
	{
		Transform newTarget = null;
		if (simRadar)
		{
			for (int i = 0; i < simRadar.targetList.Count; i++)
			{
				Transform target = (Transform)simRadar.targetList[i];
				// The list is nearest first, so the first one past displayRange ends the search.
				if ((float)simRadar.targetDist[i] > displayRange)
				{
					break;
				}
				if (target != null && Vector3.Angle(transform.forward, target.position - transform.position) <= lockAngle)
				{
					newTarget = target;
					break;
				}
			}
		}
		if (newTarget == lockedTarget)
		{
			return;
		}
		lockedTarget = newTarget;
		if (lockedTarget)
		{
			transform.root.BroadcastMessage("SetSemiActiveTarget", lockedTarget, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			transform.root.BroadcastMessage("ClearSemiActiveTarget", SendMessageOptions.DontRequireReceiver);
		}
	}
}
