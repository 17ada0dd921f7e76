/*
 * Time-fused flak shell. After timer seconds it spawns an explosion once, damages every collider
 * within damageRadius and destroys itself. SetTimer clamps the fuse to 1–4 seconds.
 */
using UnityEngine;

public class SimBulletFlak : MonoBehaviour {

	public GameObject flakExplosion;
	
	public float mySide = 1;
	public float damageRadius = 50;
	public float timer = 3;
	public float damage = 300;
	PhotonPlayer ownerPlayer;
	
	Transform t;
	float startTime;
	bool isExploded;
	
	void Start () {
		t = transform;
		startTime = Time.time;
	}
	
	void Update () {
		// isExploded keeps the burst from repeating in frames before Destroy takes effect.
		if( Time.time - startTime > timer && !isExploded ){
			isExploded = true;
			Instantiate(flakExplosion, t.position, Quaternion.identity);
			Collider[] objectInRange = Physics.OverlapSphere(t.position, damageRadius);
			foreach (Collider c in objectInRange)
			{
				// Damage falls linearly: 300 at the centre and 300 - 30 = 270 at 30 units, never
				// below zero.
				float _damage = Mathf.Max( damage-Vector3.Distance(c.transform.position, t.position ), 0);
				if(ownerPlayer!=null){
					c.SendMessageUpwards("SetLastDamageByPlayer",ownerPlayer , SendMessageOptions.DontRequireReceiver );
					c.BroadcastMessage("SetLastDamageByPlayer",ownerPlayer, SendMessageOptions.DontRequireReceiver );
				}
				Debug.Log(gameObject.name);
				// There is no tag, layer or side filter here. Every collider in range is messaged
				// upward.
				c.SendMessageUpwards("Damage", new Vector2(_damage,mySide), SendMessageOptions.DontRequireReceiver );
			}
			Destroy(gameObject);
		}	
	}
	
	void SetOwnerPlayer(PhotonPlayer _ownerPlayer){
		ownerPlayer = _ownerPlayer;
	}
	
	void SetSide(int side){
		mySide = side;
	}

	void SetTarget(Transform target){
	}
	
	void SetTimer(float _timer){
		// For example, 0.5 becomes 1 and 6 becomes 4.
		timer = Mathf.Clamp( _timer, 1, 4);
	}

	
}
