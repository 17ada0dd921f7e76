using UnityEngine;
using System.Collections;

/// <summary>
/// Scans for colliders on targetLayer within radarRange every scanInterval seconds, skipping those
/// of its own aircraft. targetList (Transforms) and targetDist (floats) are index-matched, nearest
/// first, and are new lists after each scan. Then RadarUpdate goes to this object and its children.
/// </summary>
public class SimRadar : MonoBehaviour
{
	public LayerMask targetLayer;
	public float radarRange = 5000f;
	public float scanInterval = 1f;

	public ArrayList targetList = new ArrayList();
	public ArrayList targetDist = new ArrayList();
	public int targetListCount;
	public Transform closestTarget;

	float scanTimer;

	void Update()
	{
		scanTimer -= Time.deltaTime;
		if (scanTimer > 0f)
		{
			return;
		}
		scanTimer = scanInterval;
		Scan();
		BroadcastMessage("RadarUpdate", SendMessageOptions.DontRequireReceiver);
	}

	void Scan()
	{
		Transform root = transform.root;
		Vector3 pos = transform.position;
		ArrayList list = new ArrayList();
		ArrayList dists = new ArrayList();
		foreach (Collider c in Physics.OverlapSphere(pos, radarRange, targetLayer.value))
		{
			if (c.transform.root == root)
			{
				continue;
			}
			float dist = Vector3.Distance(pos, c.transform.position);
			int i = 0;
			while (i < dists.Count && (float)dists[i] <= dist)
			{
				i++;
			}
			list.Insert(i, c.transform);
			dists.Insert(i, dist);
		}
		targetList = list;
		targetDist = dists;
		targetListCount = list.Count;
		closestTarget = targetListCount > 0 ? (Transform)list[0] : null;
	}
}
