/*
 * Shows an under-attack message naming this base's owner when a collider on a layer tied to the
 * local side enters the trigger.
 */
using UnityEngine;

public class BaseAttackNotification : MonoBehaviour
{
	private void Start()
	{
		this.ownerInfo = base.GetComponent<OwnerInfo>();
	}

	private void OnTriggerEnter(Collider other)
	{
		Debug.Log(other.name);
		Debug.Log(other.gameObject.layer);
		// Layer 13 counts only for side 2 players and layer 15 only for side 1 players.
		if (other.gameObject.layer == 13 && Global.playerSide == 2)
		{
			base.SendMessageUpwards("showText", "We are under attack at " + this.ownerInfo.ownerName);
			return;
		}
		if (other.gameObject.layer == 15 && Global.playerSide == 1)
		{
			base.SendMessageUpwards("showText", "We are under attack at " + this.ownerInfo.ownerName);
			return;
		}
	}

	private OwnerInfo ownerInfo;

	public int team_id = 1;
}
