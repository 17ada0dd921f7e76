/*
 * Turns contact between the propeller's trigger collider and solid objects into a one-time prop
 * strike. A strike swaps in a damaged mesh, sets isEngineFailed on the shared engineDamageManager,
 * and sends messages up the hierarchy, to the rigidbody's children and to the engine object.
 * Contacts are ignored until LateStart runs 20 seconds after Start. A layer-0 contact while the
 * engine turns above 5 RPM also sends Damage to the struck object through the deferred LateDamage.
 * RePair restores the mesh captured in Start.
 */
using UnityEngine;

public class SimEnginePropDamage : MonoBehaviour {

	// Components
	public SimEngineDamageManager engineDamageManager;
	
	// Status
	public int mySide;
	public PhotonPlayer ownerPlayer;
	public MeshFilter meshPropDamaged;
	public MeshFilter meshProp;
	/// <summary>
	/// Captured in Start so RePair can put the undamaged mesh back after ExecutePropDamage replaces
	/// meshProp.mesh.
	/// </summary>
	private Mesh meshPropNormal;
	private Rigidbody mainRig;
	private SimTurbineEngine engine; 
	
	/// <summary>
	/// Stays false until LateStart runs, so OnTriggerStay returns at once for the first 20 seconds.
	/// </summary>
	private bool act = false;
	/// <summary>
	/// Lets the argument-free LateDamage know whom to damage; a later contact overwrites it before
	/// the invoke runs.
	/// </summary>
	private GameObject otherGO;
	
	public bool isDamaged = false;
	
	void Start () {
	
		meshPropNormal = meshProp.sharedMesh;
		
		if (engineDamageManager && engineDamageManager.goEngine)
		engine = engineDamageManager.goEngine.GetComponent<SimTurbineEngine>();
		
		Invoke("LateStart", 20f);
	}
	
	void LateStart(){
		act = true;
	}
	
	/// <summary>
	/// While mainRig is null, ExecutePropDamage skips the PropDamaged broadcast.
	/// </summary>
	void SetRigidbodyRef(Rigidbody rig){
		mainRig = rig;
	}
	
	void SetSide(int side){
		mySide = side;
	}
	
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	
	void OnTriggerStay(Collider other) {
		
		if (!act)
		return;
		
		if (other.isTrigger)
		return;
		
		// Remote player damage
		if (engineDamageManager.simDamage == null)
		return;
		
		// Satisfy Damage conditions
		if (other.gameObject.layer == 0 && engine.engineRPM > 5f){
			
			// This runs before the isDamaged and isEngineFailed checks, so Damage is sent again on
			// every physics step the contact lasts, even though ExecutePropDamage itself only acts
			// once.
			ExecutePropDamage();
		
			otherGO = other.gameObject;
			Invoke("LateDamage", 0f);
		}
		
		if (isDamaged)
		return;
		
		// Not execute damage
		if (engineDamageManager.isEngineFailed)
		return;
		
		// Missilte	
		if (other.gameObject.layer == 8 || other.gameObject.layer == 0){
			
			// Layers 8 and 0 cause a strike only while the prop is intact and the engine has not
			// already failed.
			ExecutePropDamage();
		}		
	}
	
	void LateDamage(){
		// mySide travels as the y component of the Vector2, with 10 in x; it reaches the struck
		// object and its parents without needing a receiver.
		otherGO.SendMessageUpwards("Damage", new Vector2(10f, mySide), SendMessageOptions.DontRequireReceiver);
	}
	
	private void ExecutePropDamage(){
		
		// Makes the strike one-shot until RePair clears isDamaged.
		if (isDamaged)
		return;
		isDamaged = true;
	
		base.SendMessageUpwards("ExecutePropDamage_REMOTE", SendMessageOptions.DontRequireReceiver);
	
		if (mainRig)
		mainRig.BroadcastMessage("PropDamaged", SendMessageOptions.DontRequireReceiver);
	
		if (GetComponent<AudioSource>()){
			GetComponent<AudioSource>().Play();
		}
		
		// OnTriggerStay reads this shared flag and stops further layer-8/0 strikes.
		engineDamageManager.isEngineFailed = true;
		
		if (engineDamageManager.goEngine)
		engineDamageManager.goEngine.BroadcastMessage("EngineFailedDisrupt", SendMessageOptions.DontRequireReceiver);
	
		if (meshProp){
			meshProp.mesh = meshPropDamaged.sharedMesh;
		}
	}
	
	
	private void RePair(){
		
		isDamaged = false;
		
		if (meshPropNormal && meshProp)
		meshProp.mesh = meshPropNormal;
	}
}
