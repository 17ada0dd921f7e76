/*
 * Tracks one part's health as a percentage by following the owning SimDamagablePart. Each local
 * hit lowers myHealthPercentage by the drop in the owner's overall health percent. On a remote
 * copy, damage is forwarded to StateSyncRemoteNET under the part's name instead of being applied.
 */
using UnityEngine;
using ForSOLVENOR;

public class PartialDamageController : MonoBehaviour
{
	public SimDamagablePart simDamage;
	public float myHealthPercentage = 100f;
	static float maxExplodeDamage = 25f;
	StateSyncRemoteNET stateSyncRemote;
	public bool isRemote;
	string partName;
	public bool willExplode;
	
	void Start ()
	{
		// The suffix becomes part of the name sent with remote damage and compared with partName
		// in REMOTE_PartialDamage.
		gameObject.name = gameObject.name + "_collider";
		myHealthPercentage = 100f;
	}
	
	void SetStateSyncRemoteRef (StateSyncRemoteNET temp)
	{
		stateSyncRemote = temp;
	}
	
	void Damage (Vector2 vDamage)
	{
		if (isRemote) {
			stateSyncRemote.PartialDamage (transform.name, vDamage);	// transform.name == gameObject.name are the same.
		} else if (vDamage.y != -1f)
		{
			ApplyDamage (vDamage.x);
		}
	}
	
	void REMOTE_PartialDamage (Vector2 vDamage)
	{
		if (partName == gameObject.name) // only for this part!
		{
			SendMessageUpwards ("Damage", vDamage);
		}
	}

	void ApplyDamage (float damage)
	{
		// Checked before this hit is applied, so the explosion needs health already at or below
		// 25% when a hit lands.
		if (willExplode && myHealthPercentage <= maxExplodeDamage && simDamage != null) {
			simDamage.BroadcastMessage ("ExecuteExplode");
		}
		
		if (simDamage) {
			// Example: total 1000, health 800, damage 100, previous percent 80 gives cur_health
			// 70, so this part loses 10 points.
			float cur_health = (simDamage.health - damage) * 100f / simDamage.health_total;
			myHealthPercentage = myHealthPercentage - (simDamage.prev_health_percent - cur_health);
			simDamage.prev_health_percent = cur_health;
		}
	}
	
	void PartialDamage_SetName (string _partName)
	{
		partName = _partName;
	}

	void RePair ()
	{
		myHealthPercentage = 100f;
	}
}
