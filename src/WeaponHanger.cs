/*
 * Manages one ordnance mount. One second after start, it creates an ordnance instance as its
 * child; Fire releases that instance carrying the aircraft's motion. With attachGO set, the hanger
 * is parented to that object, and the ordnance's Rigidbody is removed at load with its settings
 * saved, then rebuilt at release. Without attachGO, the ordnance stays held to playerRigid by its
 * FixedJoint. The loaded flag and the child count together stop a second load.
 */
using UnityEngine;

public class WeaponHanger : MonoBehaviour {
	public PhotonPlayer ownerPlayer;
	public int mySide = 1;
	public Rigidbody playerRigid;
	public GameObject ordnance_prefab;
	public GameObject attachGO;

	GameObject ordnance;
	public bool loaded = false;
	/// <summary>
	/// These fields keep the Rigidbody settings from RealReLoad until Fire recreates the body in
	/// attachGO mode.
	/// </summary>
	float save_mass = -1.0f;
	float save_drag;
	float save_angular_drag;
	bool save_use_gravity;
	bool save_is_kinematic;
	bool isRemote = false;

	void SetSide( int side ){
		mySide = side;
	}

	void SetOwnerPlayer( PhotonPlayer _ownerPlayer ){
		ownerPlayer = _ownerPlayer;
	}

	void Awake(){
		if(attachGO)
			transform.parent = attachGO.transform;
	}

	void Start () {
		Invoke ("ReLoad", 1.0f );
	}
	void SetRemoteMode(){
		isRemote = true;
	}
	void Fire(){
		if(ordnance){
			// In attachGO mode the body is rebuilt from the saved settings and given the
			// aircraft's linear and angular velocity, so the ordnance leaves moving with the
			// aircraft.
			if(attachGO!=null){
				Rigidbody rig = ordnance.AddComponent<Rigidbody>();
				if(playerRigid){
					rig.velocity = playerRigid.velocity;
					rig.angularVelocity = playerRigid.angularVelocity;
					rig.mass = save_mass;
					rig.drag = save_drag;
					rig.angularDrag = save_angular_drag;
					rig.useGravity = save_use_gravity;
					rig.isKinematic = save_is_kinematic;
				}
			}else{
				if(playerRigid && ordnance.GetComponent<Rigidbody>()){
					ordnance.GetComponent<Rigidbody>().velocity = playerRigid.velocity;
				}
			}
			if(GetComponent<AudioSource>()) GetComponent<AudioSource>().Play();
			// Clearing the flag lets the next ReLoad create a new instance.
			loaded = false;
		}
	}

	void JettisonDrop(){
		loaded = false;
	}

	void ReLoad(){
		if(loaded)
			return;
		// With unlimited fuel, a prefab whose name contains "fueltank" is never loaded.
		if( GlobalNetwork.isUnlimitedFuel && ordnance_prefab.name.Contains("fueltank") )
			return;
		loaded = true;
		RealReLoad ();
	}
	void RealReLoad () {
		// Any existing child blocks a new instance, even though ReLoad has already set loaded.
		if(transform.childCount > 0)
			return;
		ordnance = (GameObject)Instantiate( ordnance_prefab, transform.position, transform.rotation );
		ordnance.SetActive(false);
		ordnance.transform.parent = transform;

		ordnance.transform.localPosition = Vector3.zero;
        FixedJoint joint = ordnance.GetComponent<FixedJoint>();
        Rigidbody rig = ordnance.GetComponent<Rigidbody>();
        if (attachGO != null) {
			Destroy(joint);
			save_mass = rig.mass;
			save_drag = rig.drag;
			save_angular_drag = rig.angularDrag;
			save_use_gravity = rig.useGravity;
			save_is_kinematic = rig.isKinematic;
			Destroy(rig);
		} else {
			joint.connectedBody = playerRigid;
		}
		ordnance.SetActive(true);

		if ( isRemote ) {
			ordnance.BroadcastMessage("SetRemoteMode", SendMessageOptions.DontRequireReceiver );
			ordnance.BroadcastMessage("SetSide", -1, SendMessageOptions.DontRequireReceiver ); 	// -1 to prevent from being able to be hit.
		} else {
			ordnance.BroadcastMessage("SetSide", mySide );
			if ( ownerPlayer != null ) ordnance.BroadcastMessage("SetOwnerPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver ); 
		}
	}
}
