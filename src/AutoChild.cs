/*
 * On Awake, moves this object under targetParent and can zero its local rotation.
 */
using UnityEngine;

public class AutoChild : MonoBehaviour
{
	private void Awake()
	{
		if (this.targetParent != null)
		{
			base.transform.parent = this.targetParent;
		}
		if (this.zeroEulerAngles)
		{
			base.transform.localEulerAngles = Vector3.zero;
		}
	}

	public Transform targetParent;

	public bool zeroEulerAngles;
}
