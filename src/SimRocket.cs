/*
 * Flies a rocket straight ahead and deals splash damage when it touches a qualifying collider. The
 * launcher sets its start speed, side, owner and target by messages. FixedUpdate moves it forward
 * at speed plus the inherited start speed. A trigger contact after the first half second on any
 * layer or tag not excluded damages everything within damageRadius, spawns an explosion and
 * destroys the rocket.
 */
using UnityEngine;

public class SimRocket : MonoBehaviour {
	public float damage = 32.0f;
	public float damageRadius = 50.0f;
	public float mySide = 1.0f;
	public float speed = 340;
	public PhotonPlayer ownerPlayer;
	public GameObject ExplosionPrefab;
	public Transform myTarget;
	public float startSPD;
	
	private Transform tr;
	private float startTime;
	
	void OnEnable()
	{
		tr = transform;
		startTime = Time.time;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Enter is routed to the same handler as exit, so a hit is caught whether the contact
		// starts or ends inside the trigger.
		OnTriggerExit( other );
	}
	
	void OnTriggerExit(Collider other)
	{
		// Contacts in the first 0.5 seconds are ignored, so the rocket does not burst on colliders
		// it overlaps at launch.
		if( Time.time-startTime <= 0.5f ) return;
		if(other.gameObject.layer != 16 
			&& other.gameObject.layer != 17 
			&& other.gameObject.layer != 9 
			&& other.gameObject.layer != 5 
			&& other.tag != "aimSpotUSA" && other.tag != "aimSpotNVA")
		{
			// Every collider in the sphere gets the messages, so an object with several colliders
			// in range receives Damage once per collider.
			Collider[] hitColliders = Physics.OverlapSphere(tr.position, damageRadius);
			foreach(Collider hit in hitColliders)
			{
				if (ownerPlayer != null)
				{
					hit.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
					hit.BroadcastMessage("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
				}
				// The damage amount and the firing side are packed as x and y of a Vector2.
				hit.SendMessageUpwards("Damage", new Vector2(damage, mySide), SendMessageOptions.DontRequireReceiver);
			}
			
			Instantiate(ExplosionPrefab, tr.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate()
	{
		// The launcher passes the aircraft's ground speed as startSPD, so the rocket's world speed
		// is 340 plus the aircraft's speed.
		tr.Translate(Vector3.forward * (speed + startSPD) * Time.deltaTime);
	}
	
	void SetStartSpeed(float startSpeed)
	{
		startSPD = startSpeed;
	}
	
	void SetTarget(Transform newTarget)
	{
		myTarget = newTarget;
	}
	
	void SetSide(float side)
	{
		mySide = side;
	}
	
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer)
	{
		ownerPlayer = _ownerPlayer;
	}
}
