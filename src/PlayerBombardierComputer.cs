/*
 * Estimates where a bomb dropped now would land and places a marker there. Awake builds a
 * ground-spot transform with an aim-spot child. Each frame, Update puts the ground spot directly
 * below the aircraft, facing the aircraft's yaw, and moves the aim spot forward by the predicted
 * drop distance. Drag is ignored.
 */
using UnityEngine;

public class PlayerBombardierComputer : MonoBehaviour {

	//----------------------------
	//爆撃コンピュータ
	//----------------------------

	
	public	SimAircraft acf;
	public float height;

	public float myV;
	public	float 	distToDrop;
	
	public float targetDist2D;

	float g = 9.80665f;
	
	public bool bombSightEquipped;
	// Use this for initialization
	void Awake () {
		// Returning here leaves tAimSpot null, so Update and the enable and disable handlers do
		// nothing.
		if(GlobalNetwork.isNoOutsideView && !bombSightEquipped) { return; }
		
		t = transform;
		
		tGNDspot = new GameObject().transform;
		tGNDspot.transform.parent = null;
		tGNDspot.transform.name = "Player Bombardier GNDSpot";
		
		tAimSpot = new GameObject().transform;
		tAimSpot.transform.parent = tGNDspot;
		tAimSpot.transform.name = "Player Bombardier AimSpot";
		tAimSpot.gameObject.layer = 9;
	
		if( !GlobalNetwork.isNoOutsideView ) {
			// The trigger collider and the "AimSpot" tag are added only when outside views are
			// allowed.
			tAimSpot.gameObject.AddComponent<SphereCollider>();
			tAimSpot.transform.GetComponent<Collider>().isTrigger = true;
			tAimSpot.transform.tag = "AimSpot";
		}
	}

	void OnEnable () { if(tAimSpot) { tAimSpot.gameObject.SetActive(true); } }
	void OnDisable () { if(tAimSpot) { tAimSpot.gameObject.SetActive(false); } }
	
	public Transform tGNDspot;
	public Transform tAimSpot;
	private Transform t;
	
	private float myAngle;
	Vector3 v;
	Vector3 temp;
	// Update is called once per frame
	void Update () {
		
		if(tAimSpot)
		{
			// Simple bomb trajectory estimation
			
			// 速度
	 		v = acf.myRigid.velocity;
			myV = v.magnitude;
			
			
			// 水平面とのなす角
		 	myAngle = (90- Vector3.Angle(Vector3.up, v) ) * (Mathf.PI/180f);
			// 機体の高度
	 		height = acf.altitudeAGL;
			
			// This is the projectile range from height h, v cosθ (v sinθ + √(v² sin²θ + 2gh)) / g.
			// In level flight at 100 m/s and 490.33 m, the fall takes 10 s, so the result is 1000
			// m.
			distToDrop = myV * Mathf.Cos(myAngle) *  (myV*Mathf.Sin(myAngle)
			+ Mathf.Sqrt(myV*myV*Mathf.Pow(Mathf.Sin(myAngle) ,2) +2*g*height) ) / g;
			

			
			// 着弾予測位置
			tGNDspot.position = new Vector3( t.position.x, t.position.y - height, t.position.z );
			// The drop distance is applied along the aircraft's heading, not along its velocity
			// direction.
			tGNDspot.eulerAngles = new Vector3(0,t.eulerAngles.y,0);
			tAimSpot.localPosition = new Vector3(0,0,distToDrop);
		}
	}
}
