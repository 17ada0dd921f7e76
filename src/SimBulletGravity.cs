/*
 * Gravity-affected projectile. Its velocity is set once on the Rigidbody when SetStartSpeed
 * arrives, and physics carries it from there. Trigger handling matches the straight bullet, except
 * that water and terrain are not excluded from Damage.
 */
using UnityEngine;

public class SimBulletGravity : MonoBehaviour {
	
	public int mySide = 1;
	public float bulletSpeed = 820;
	public bool isExplosive = true;
	public PhotonPlayer ownerPlayer;
	public float damage = 7f;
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
		// This script gives velocity only here. A bullet that never receives SetStartSpeed is not
		// launched by it; for example, 820 + 50 gives 870 along forward.
		GetComponent<Rigidbody>().velocity = transform.forward * (startSPD+bulletSpeed);
	}

	void OnTriggerEnter(Collider other){
		// Ignored layers and aim-spot tags pass through with no effect.
		if(other.gameObject.layer!=16 && other.gameObject.layer!=17
			&& other.gameObject.layer!=5 && other.gameObject.layer!=9
			&& other.tag != "aimSpotUSA" && other.tag != "aimSpotNVA")
		{
			if(ownerPlayer!=null){
				other.SendMessageUpwards("SetLastDamageByPlayer",ownerPlayer , SendMessageOptions.DontRequireReceiver );
			}
			// Every accepted collider, including water and terrain, is sent Damage unless the side
			// is -1.
			if(mySide!=-1){
				other.SendMessageUpwards("Damage",new Vector2(damage, mySide), SendMessageOptions.DontRequireReceiver );
			}
			if(isExplosive){
				Instantiate( splashExplosive, tr.position , Quaternion.identity);
			}else{
				// The metal match relies on the instanced material name. Unmatched layers also use
				// the metal effect.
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

}
