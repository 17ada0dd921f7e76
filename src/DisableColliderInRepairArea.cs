/*
 * On the SetObserverMode message it disables its collider and records its position. Every half
 * second it checks whether it has moved more than 30 units, and if so re-enables the collider and
 * stops checking.
 */
using UnityEngine;

public class DisableColliderInRepairArea : MonoBehaviour {
	Vector3 orgPos;

	void SetObserverMode () {
		if (GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled = false;
		}
		orgPos = transform.position;
		InvokeRepeating ("CheckPosition", 0.5f, 0.5f);
	}
	
	void CheckPosition()
	{
		if (Vector3.Distance(orgPos, transform.position) > 30f)
		{
			if (GetComponent<Collider>())
			{
				GetComponent<Collider>().enabled = true;
			}
			CancelInvoke("CheckPosition");
		}
	}
}
