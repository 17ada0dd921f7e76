/*
 * Sends radar warning messages from a radar or missile to its target's hierarchy. Fire,
 * FireWithTarget, SetSemiActiveTarget and RadarUpdate set target and call one of the Send methods.
 * Each Send method passes its own position relative to the SeaLevel object, which SimRWRReceiver
 * turns back into world space. Only the master client or a player radar sends, and forceLock
 * upgrades launch and search warnings to lock warnings.
 */
using UnityEngine;

public class SimRWRTrans : MonoBehaviour {
	public bool forceLock;
	public bool isPlayerRadar;
	
	public SimHeatSeekMissile simHeatSeek;
	public SimRadar simRadar;
	
	private Transform target;
	private Transform tSeaLevel;
	
	void Start()
	{
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}
	
	void SetObserverMode()
	{
		// Removes only this component. Observers then stop sending warnings, while the GameObject
		// is kept.
		Destroy(gameObject.GetComponent<SimRWRTrans>());
	}
	
	void Fire()
	{
		if (simHeatSeek)
		{
			target = simHeatSeek.myTarget;
			Send_Launch();
		}
	}
	
	void FireWithTarget(Transform myTarget)
	{
		target = myTarget;
		Send_Lock();
	}
	
	void RadarUpdate()
	{
		if (simRadar)
		{
			// Each non-null radar contact gets a search warning. Target is overwritten on each
			// pass, so after the loop it holds the last contact.
			for(int i=0; i < simRadar.targetList.Count; i++)
			{
				Transform possibleTarget = (Transform)simRadar.targetList[i];
				if (possibleTarget != null )
				{
					// Contacts tagged under a Player parent are replaced by that parent, so the
					// receiver anywhere in the player's hierarchy gets the broadcast.
					if( possibleTarget.parent != null && possibleTarget.parent.tag == "Player")
					{
						target = possibleTarget.parent;
					}
					else
					{
						target = possibleTarget;
					}
					
					Send_Search();
				}
			}
		}
	}
	
	void SetSemiActiveTarget(Transform _target)
	{
		target = _target;
		Send_Lock();
	}
	
	void Send_Lock()
	{
		Vector3 relativePos = transform.position - tSeaLevel.position;
		// Only the master client, or a radar flagged as the player's own, sends. This stops other
		// clients from sending a second copy of each warning.
		if (!PhotonNetwork.isMasterClient && !isPlayerRadar) return;
		
		if (target == null) return;
		if( target.parent != null && target.parent.tag == "Player") target.parent.BroadcastMessage("RWR_Vector_LOCK", relativePos, SendMessageOptions.DontRequireReceiver);
		else target.BroadcastMessage("RWR_Vector_LOCK", relativePos, SendMessageOptions.DontRequireReceiver);
	}
	
	void Send_Launch()
	{
		// forceLock sends a lock warning in place of the launch warning.
		if (forceLock) 
		{
			Send_Lock();
			return;
		}
		Vector3 relativePos = transform.position - tSeaLevel.position;
		if (!PhotonNetwork.isMasterClient && !isPlayerRadar) return;
		
		if (target == null) return;
		if( target.parent != null && target.parent.tag == "Player") target.parent.BroadcastMessage("RWR_Vector_LAUNCH", relativePos, SendMessageOptions.DontRequireReceiver);
		else target.BroadcastMessage("RWR_Vector_LAUNCH", relativePos, SendMessageOptions.DontRequireReceiver);
	}
	
	void Send_Search()
	{
		if (forceLock) 
		{
			Send_Lock();
			return;
		}
		Vector3 relativePos = transform.position - tSeaLevel.position;
		if (!PhotonNetwork.isMasterClient && !isPlayerRadar) return;
		
		if (target == null) return;
		if( target.parent != null && target.parent.tag == "Player") target.parent.BroadcastMessage("RWR_Vector_SEARCH", relativePos, SendMessageOptions.DontRequireReceiver);
		else target.BroadcastMessage("RWR_Vector_SEARCH", relativePos, SendMessageOptions.DontRequireReceiver);
	}
}
