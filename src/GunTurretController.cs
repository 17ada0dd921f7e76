/*
 * Hands a gun between an AI gunner and the player. Once a second it checks whether the main camera
 * is the aim camera and the autopilot is active, and swaps the enabled gunner and camera mount to
 * match. While the player has it, the gun points each frame at whatever a forward raycast hits.
 */
using UnityEngine;



public class GunTurretController : MonoBehaviour {

	public CameraMountAccelPan cameraMountAccelPan;

    public CameraMountZoomPan cameraMountZoomPan;
	
	public LayerMask hitLayer;
	
	public Transform tGun;
	
	public RaycastHit hit;
	public Vector3 hitPoint;
	
	Transform t;
	
	public AIGunner AIGunnerToDisable;
	
	public SimHeliAutoPilot heliAP;
	
	string cameraName = "cameraAim";
	
	public WeaponsManager wpManager;
	
	// Use this for initialization
	void Start () {
		t = transform;
		InvokeRepeating("SlowUpdate",0,1);
		
	}
	
	public bool isActive;
	
	float range = 5000;
	
	void SlowUpdate(){
		// isActive makes each swap run once per change rather than every second.
		if(Camera.main.name != cameraName || heliAP.activate == false){
			if(isActive){
				AIGunnerToDisable.enabled = true;
				tGun.localEulerAngles = Vector3.zero;
				cameraMountAccelPan.enabled = false;
				cameraMountAccelPan.ResetZoomPan();
				cameraMountZoomPan.enabled = true;
				
				isActive = false;
			}
		}else{
			if(!isActive){
				AIGunnerToDisable.enabled = false;
				AIGunnerToDisable.tGun.localEulerAngles = Vector3.zero;
				cameraMountAccelPan.enabled = true;
                cameraMountZoomPan.ResetZoomPan();
				cameraMountZoomPan.enabled = false;
				
				isActive = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!isActive) return;
		
		wpManager.SetWeapon(0);
		
		// When nothing is hit within 5000 units, the gun and hitPoint keep their last values.
		if(Physics.Raycast(t.position,t.forward,out hit,range,hitLayer)){
			hitPoint = hit.point;
			tGun.LookAt(hit.point);
		}
		
	}
}
