/*
 * Moves a straight-flying projectile each physics step and resolves its first qualifying trigger
 * contact. On that contact it reports the owner, applies damage where allowed, spawns an impact
 * effect and destroys itself. Its speed is the bullet speed plus a start speed set by message.
 */
using UnityEngine;

public class SimBullet : MonoBehaviour {

	public int mySide = 1;
	public float bulletSpeed = 820;
	public bool isExplosive = true;
	public PhotonPlayer ownerPlayer;
	public float damage = 7f;
	public float recoil_Force;
	public GameObject splashOnTerrain;
	public GameObject splashOnMetal;
	public GameObject splashOnWater;
	public GameObject splashExplosive;
	public GameObject tracerSmoke;
	
	Transform tr;
	float startSPD;
	
	void OnEnable () {
		tr = transform;
		if(GlobalGraphics.simplifyGraphic==1 && tracerSmoke)
			tracerSmoke.SetActive( false );
	}

	void SetSide(int side){
		mySide = side;
	}
	
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	
	void SetStartSpeed( float startSpeed ){
		startSPD = startSpeed;
	}

	void OnTriggerEnter(Collider other){
		// Contacts on layers 16, 17, 5 and 9, or with the two aim-spot tags, pass through with no
		// effect.
		if(other.gameObject.layer!=16 && other.gameObject.layer!=17
			&& other.gameObject.layer!=5 && other.gameObject.layer!=9
			&& other.tag != "aimSpotUSA" && other.tag != "aimSpotNVA")
		{
			if(ownerPlayer!=null){
				other.SendMessageUpwards("SetLastDamageByPlayer",ownerPlayer , SendMessageOptions.DontRequireReceiver );
			}
			// Side -1 deals no damage, and the water (4) and terrain (8) layers are not sent
			// Damage.
			if(mySide!=-1 && other.gameObject.layer!=4 && other.gameObject.layer!=8){
				other.SendMessageUpwards("Damage",new Vector2(damage, mySide), SendMessageOptions.DontRequireReceiver );
			}
			if(isExplosive){
				Instantiate( splashExplosive, tr.position , Quaternion.identity);
			}else{
				// Metal is detected by the instanced material name. Layers other than water or
				// terrain also fall back to the metal effect.
				if( other.material.name=="Metal (Instance)" ){
					Instantiate( splashOnMetal, tr.position , Quaternion.identity);
				}else if(other.gameObject.layer == 4){
					Instantiate( splashOnWater, tr.position , Quaternion.identity);
				}else if(other.gameObject.layer == 8){
					Instantiate( splashOnTerrain, tr.position , Quaternion.identity);
				}else{
					Instantiate( splashOnMetal, tr.position , Quaternion.identity);
				}
			}	
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate () {
		// Moved by transform rather than physics, so there is no gravity or drag. For example, 820
		// plus a start speed of 100 gives 920 units per second.
		tr.Translate(Vector3.forward * (bulletSpeed+startSPD)* Time.deltaTime);
	}

}
