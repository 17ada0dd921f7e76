/*
 * Drives a dropped bomb from arming to detonation. Fire (or JettisonDrop) enables the collider,
 * removes the joints holding the bomb, restores its mass and arms it. OnTriggerEnter then accepts
 * a qualifying contact, removes the Rigidbody and calls BombExplode at once or after one second.
 * BombExplode damages nearby colliders unless in remote mode. It spawns a water or ground effect
 * and an optional crater, chosen by the layer recorded at contact, then destroys the bomb.
 * FixedUpdate turns an armed, non-tumbling bomb toward its velocity.
 */
using UnityEngine;

public class SimBomb : MonoBehaviour {

	public float mySide = 1;
	public float damage = 10000;
	public float damageRadius = 100;
	public PhotonPlayer ownerPlayer;
	
	public GameObject Explosion_prefab;
	public GameObject Water_Explosion_prefab;
	public GameObject bombCrater;
	
	public Collider[] collidersToIgnore;	
	public bool isTumble = false;
	public bool isArmed = false;
	float dropTime;
	
	Transform tr;
	public bool isRemote = false;
	public bool ExplodeOnContact = true;
	public bool isIgnoreWater;
	float saved_mass;
	
	/// <summary>
	/// On Easy the mass drops to 0.1 and the original is saved. Fire restores it only while the
	/// mass still equals exactly 0.1.
	/// </summary>
	void Awake(){
		if(GlobalGamePlayInterface.gameDiffMode==GlobalGamePlayInterface.GameDiffMode.Easy){
			if(GetComponent<Rigidbody>()){
				saved_mass = GetComponent<Rigidbody>().mass;
				GetComponent<Rigidbody>().mass = 0.1f;
			}
		}
	}
	
	void Start () {
		tr = transform;
		if(collidersToIgnore!=null){
			foreach(Collider c in collidersToIgnore){
				Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), c);
			}
		}
		// The collider stays off until Fire, so a carried bomb cannot trigger against anything
		// before release.
		gameObject.GetComponent<Collider>().enabled = false;
	}

	int collideLayer;
	float contactTime;
	Vector3 contactVel;
	void OnTriggerEnter(Collider other){
		
		if(!isArmed){ return; }
		contactTime = Time.time;
		if(GetComponent<Rigidbody>()){
			contactVel = GetComponent<Rigidbody>().velocity;
		}
		// && binds tighter than ||. So layers 8 and 4 qualify at any time once armed, while other
		// layers outside 16, 17, 9 and 5 qualify only 0.5 s after the drop.
		if(Time.time - dropTime > 0.5f && other.gameObject.layer!=16 && other.gameObject.layer!=17 
				&& other.gameObject.layer!=9 && other.gameObject.layer!=5
			|| other.gameObject.layer==8 || other.gameObject.layer==4
		  ){
			collideLayer = other.gameObject.layer;
			if(isIgnoreWater && collideLayer == 4){ return; }
			// The Rigidbody is removed before any explosion so the bomb stops moving. On a delayed
			// detonation it waits at the contact point for one second.
			Destroy(GetComponent<Rigidbody>());
			if(ExplodeOnContact){
				BombExplode();
			}else{
				Invoke("BombExplode",1.0f);
				contactTime = contactTime + 1.0f;
			}
		}
	}
	
	float _damage;
	void BombExplode(){
		// Backs the position off along the contact velocity by 0.0275 s of travel. For example, at
		// 200 units/s that is 5.5 units back. contactVel stays zero if the bomb had no Rigidbody.
		tr.position = tr.position - 0.0275f*contactVel;
		//bomb explosion damage
		if(isRemote==false){
			// Apply damage to surrounding objects
			Collider[] objectInRange = Physics.OverlapSphere(tr.position, damageRadius);
			foreach (Collider c in objectInRange)
			{
				bool bypass = false;
				if(c.tag=="MyAircraftBody" || c.tag=="Player" ){ bypass = true;}
				if(c.GetType()==typeof(WheelCollider)){ bypass = true; }
				
				if(c.gameObject.layer==16){ bypass =true; }
				if(c.gameObject.layer==8){bypass = true;}
				if(c.gameObject.layer==4){bypass = true;}
				
				if( isRemote ){ bypass = true; }
				if( !bypass )
				{
					float dist = Vector3.Distance( c.transform.position, tr.position );
					// Damage falls with the square of distance. With 10000 damage, a collider 50
					// units away gets 10000 - 2500 = 7500, and from 100 units on it gets 0.
					_damage = damage - dist * dist;
					if( _damage <= 0  ){_damage = 0;}
					if(ownerPlayer!=null){
						// The owner is sent both up the hierarchy and down to children before
						// Damage, so receivers can record who caused the hit.
						c.SendMessageUpwards("SetLastDamageByPlayer",ownerPlayer , SendMessageOptions.DontRequireReceiver );
						c.BroadcastMessage("SetLastDamageByPlayer",ownerPlayer, SendMessageOptions.DontRequireReceiver);
					}
					// The payload carries the amount in x and the side in y.
					c.SendMessageUpwards( "Damage", new Vector2( _damage, mySide ), SendMessageOptions.DontRequireReceiver );
				}
			}
		}
		//show splash
		if( collideLayer == 4 ){	// hit Water
			//bomb explosion splash
			if( Water_Explosion_prefab ){
				Instantiate( Water_Explosion_prefab, tr.position, Quaternion.identity);
			}else if( Explosion_prefab ){
				Instantiate( Explosion_prefab, tr.position, Quaternion.identity);
			}
		}else{	// hit Terrain
			if( Explosion_prefab ){
				Instantiate( Explosion_prefab, tr.position, Quaternion.identity);
			}
			// A crater appears only on terrain layer 8. It is aligned to the ground normal found
			// by a downward ray and spun randomly about that normal.
			if( collideLayer == 8 && bombCrater ){
				RaycastHit hit;
				if(Physics.Raycast( tr.position, Vector3.down, out hit )){
					GameObject cache = (GameObject)Instantiate( bombCrater, hit.point, Quaternion.identity );
					cache.transform.up = hit.normal;
					cache.transform.Rotate( Vector3.up, Random.Range(0f, 360f) );
				}
			}
		}
		Destroy(gameObject);
	}
	
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	
	void Fire(){
		gameObject.GetComponent<Collider>().enabled = true;
		Destroy( gameObject.GetComponent<FixedJoint>() );
		Destroy( gameObject.GetComponent<HingeJoint>() );
		if( GetComponent<Rigidbody>() ){
			GetComponent<Rigidbody>().drag = 0;
			if(GetComponent<Rigidbody>().mass == 0.1f){
				GetComponent<Rigidbody>().mass = saved_mass;
			}
		}
		if( GetComponent<AudioSource>() ){
			GetComponent<AudioSource>().Play();
		}
		isArmed = true;
		dropTime = Time.time;
		if( isTumble ){
			GetComponent<Rigidbody>().AddRelativeTorque( new Vector3( Random.Range(0,20f), Random.Range(0,100f),0 ) );
		}
		// After one second the bomb is unparented, so it no longer follows the aircraft's
		// transform.
		Invoke( "BreakFree", 1 );
	}
	
	void JettisonDrop(){
		Fire();
	}
	
	void FixedUpdate () { 
		if(!isTumble && isArmed && Time.time - dropTime > 0.5f){ 
		 	if(GetComponent<Rigidbody>()){
				// Slowly eases the nose toward the flight direction, at a rate of 0.1 times
				// deltaTime per step.
				tr.forward = Vector3.Lerp( tr.forward, GetComponent<Rigidbody>().velocity, Time.deltaTime * 0.1f ); 
			}
		}
	}
	
	void BreakFree(){
		tr.parent = null;
	}
	
	void SetRemoteMode(){
		isRemote = true;
	}
	
	void SetObserverMode(){
		mySide = -1;
	}
	
	void SetSide(int side){
		mySide = side;
	}
	
	void SetStartSpeedV3(Vector3 v){
		GetComponent<Rigidbody>().velocity = v;
	}
	
}
