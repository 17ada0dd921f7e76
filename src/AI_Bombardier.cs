using UnityEngine;

/// <summary>
/// The bombardier computer of PlayerBombardierComputer (distToDrop) with a target: targetDist2D is
/// the level distance from the aircraft to myTarget, so the drop comes when it falls to distToDrop.
/// </summary>
public class AI_Bombardier : PlayerBombardierComputer
{
	public Transform myTarget;

	void LateUpdate()
	{
		if (myTarget)
		{
			Vector3 d = myTarget.position - transform.position;
			targetDist2D = new Vector2(d.x, d.z).magnitude;
		}
	}
}
