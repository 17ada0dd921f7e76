/*
 * Forwards damage of at least 1000 to every base as a capture message tagged with this object's
 * base id.
 */
using System;
using UnityEngine;

public class BaseCaptureByDamage : MonoBehaviour
{
	private void Start()
	{
		this.baseCaptureRef = UnityEngine.Object.FindObjectOfType<BaseCaptureReferee>();
	}

	private void Damage(Vector2 _damage)
	{
		if (_damage.x < 1000f)
		{
			return;
		}
		for (int i = 0; i < this.baseCaptureRef.new_bases.Length; i++)
		{
			// x is the base id, y the damage and z the second damage component; each base acts
			// only on its own id.
			this.baseCaptureRef.new_bases[i].BroadcastMessage("CaptureByDamage", new Vector3(this.baseID, _damage.x, _damage.y));
		}
	}

	public int baseID = 1;

	private BaseCaptureReferee baseCaptureRef;
}
