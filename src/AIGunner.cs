using UnityEngine;

/// <summary>
/// An AI turret gunner. Every searchInterval seconds it picks the nearest collider on targetLayer
/// within range (not its own aircraft, nor the player's when ignore_player is set) as myTarget,
/// turns tGun toward it and sends fireMessage down tGun while the aim is within fireAngle.
/// </summary>
public class AIGunner : MonoBehaviour
{
	public LayerMask targetLayer;
	public bool ignore_player;
	public float range = 2000f;
	public float searchInterval = 2f;
	public Transform tGun;
	public Transform myTarget;
	public float turnSpeed = 2f;
	public float fireAngle = 5f;
	public float fireInterval = 0.5f;
	public string fireMessage = "Trigger";

	float searchTimer;
	float fireTimer;

	void Update()
	{
		searchTimer -= Time.deltaTime;
		if (searchTimer <= 0f)
		{
			searchTimer = searchInterval;
			SearchTarget();
		}
		if (myTarget == null || tGun == null)
		{
			return;
		}
		Vector3 toTarget = myTarget.position - tGun.position;
		tGun.rotation = Quaternion.Slerp(tGun.rotation, Quaternion.LookRotation(toTarget), Time.deltaTime * turnSpeed);
		fireTimer -= Time.deltaTime;
		if (fireTimer <= 0f && Vector3.Angle(tGun.forward, toTarget) <= fireAngle)
		{
			fireTimer = fireInterval;
			tGun.BroadcastMessage(fireMessage, SendMessageOptions.DontRequireReceiver);
		}
	}

	void SearchTarget()
	{
		Transform root = transform.root;
		float minDist = range;
		myTarget = null;
		foreach (Collider c in Physics.OverlapSphere(transform.position, range, targetLayer.value))
		{
			Transform target = c.transform;
			if (target.root == root || (ignore_player && target.root.CompareTag("Player")))
			{
				continue;
			}
			float dist = Vector3.Distance(transform.position, target.position);
			if (dist <= minDist)
			{
				minDist = dist;
				myTarget = target;
			}
		}
	}
}
