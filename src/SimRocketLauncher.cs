/*
 * Fires rocket prefabs from this transform with a fixed-tick reload. FireWithTarget stores a
 * target and broadcasts Fire. Fire spawns a rocket, gives it the aircraft's velocity or start
 * speed, ignores the listed colliders, applies the launch force and passes on side, owner and
 * target. FixedUpdate sets the reloaded flag once per cycle of reLoadTime ticks.
 */
using UnityEngine;

public class SimRocketLauncher : MonoBehaviour {
	public PhotonPlayer ownerPlayer;
	public GameObject ownerGO;
	public float mySide = 1.0f;
	public float reLoadTime = 100.0f;
	public float launchForce = 75000;
	public SimAircraft simAircraft;
	public Rigidbody aircraftRig;
	public GameObject goRocket;
	public GameObject muzzleFlash;
	public Collider[] collidersToIgnore;
	
	private Transform t;
	/// <summary>
	/// Counted in physics ticks, not seconds. With reLoadTime 100 and a 0.02 s step, a cycle lasts
	/// about 2 seconds.
	/// </summary>
	private float reLoadCounter=0;
	private bool reLoaded = true;
	
	void Start () 
	{
		t = transform;
		if (muzzleFlash) 
		{
			muzzleFlash.SetActive(false);
		}
	}
	
	void FixedUpdate()
	{
		// The counter runs whether or not a shot was fired, so the wait after a shot can be
		// anything from 0 to a full cycle.
		reLoadCounter+=1;
		if (reLoadCounter > reLoadTime) {
			reLoaded = true;
			reLoadCounter = 0;
		}	
	}
	
	void SetSide(int side)
	{
		mySide = side;
	}
	
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer)
	{
		ownerPlayer = _ownerPlayer;
	}
	
	private Transform myTarget;
	public void FireWithTarget(Transform target)
	{
		if (target != null)
		{
			// Aim-spot markers stand for their parent vehicle, so the parent is used as the
			// target.
			if (target.tag == "aimSpotUSA"||target.tag == "aimSpotNVA") myTarget = target.parent; else myTarget = target;
		}
		// Broadcast, so the Fire method here and any Fire on child objects run.
		BroadcastMessage("Fire");
	}
	
	void Fire()
	{
		if (reLoaded)
		{
			reLoaded = false;
			if( GetComponent<AudioSource>() ) GetComponent<AudioSource>().Play();
			if (muzzleFlash) 
			{
				muzzleFlash.SetActive(true);
			}
			
			GameObject rocket =(GameObject) Instantiate (goRocket, t.position, t.rotation);
			rocket.BroadcastMessage("Fire", SendMessageOptions.DontRequireReceiver);
			
			if (simAircraft)
			{
				// A non-kinematic body takes the full velocity vector. Otherwise only its
				// magnitude is sent, and SimRocket adds it to its own speed.
				if (rocket.GetComponent<Rigidbody>() != null && !rocket.GetComponent<Rigidbody>().isKinematic)
				{
					rocket.GetComponent<Rigidbody>().velocity = simAircraft.vFuseGndSpeed;
				}
				else
				{
					rocket.BroadcastMessage("SetStartSpeed", simAircraft.vFuseGndSpeed.magnitude, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// Runs after the simAircraft block. If both are set, the rigidbody's velocity replaces
			// the one set above.
			if (aircraftRig)
			{
				if (rocket.GetComponent<Rigidbody>())
				{
					rocket.GetComponent<Rigidbody>().velocity = aircraftRig.velocity;	
				}
				else
				{
					rocket.BroadcastMessage("SetStartSpeed", aircraftRig.velocity.magnitude, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			foreach (Collider col in collidersToIgnore) 
			{
				Physics.IgnoreCollision(rocket.GetComponent<Collider>(), col);
			}
			
			rocket.BroadcastMessage("SetSide", mySide, SendMessageOptions.DontRequireReceiver);

			if (launchForce > 0)
				rocket.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * launchForce);
			
			if (ownerPlayer != null) 
			{
				rocket.BroadcastMessage("SetOwnerPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver );
			}
			
			if (myTarget != null) 
			{
				rocket.BroadcastMessage("SetTarget", myTarget, SendMessageOptions.DontRequireReceiver );
				// Cleared after one rocket, so later shots fly with no target until FireWithTarget
				// is called again.
				myTarget = null;
			}

			if (muzzleFlash) 
			{
				muzzleFlash.SetActive(false);
			}
		}
	}
}
