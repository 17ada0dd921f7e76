/*
 * Places a vehicle at start either in flight or on the ground, depending on its height above
 * layers 4 and 8. Above 50 m it gets forward velocity, and a player gets half throttle, with gear
 * and flaps retracted after 1 s. Otherwise it is snapped onto the layer-8 surface: a player at
 * once with zero throttle, other objects after 4 s. GameStart and GameRestart messages snap it
 * again.
 */
using UnityEngine;

public class SnapOnTerrain : MonoBehaviour {
	public Vector3 offset;
	public float startForwardSpeed = 100;
	
	// Use this for initialization
	void Start () {
		
		RaycastHit hit;
		float levelMag = 0;
		
		// With no hit, levelMag stays 0 and the object is treated as being on the ground.
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 50000, (1<<4) | (1<<8))){
			levelMag = hit.distance;
		}
		
		if (levelMag > 50){
			if (GetComponent<Rigidbody>()){
				GetComponent<Rigidbody>().velocity = transform.forward*startForwardSpeed;
			}
			
			if (gameObject.tag=="Player"){
				GameObject.FindObjectOfType<BasicTouchControlManager>().advTouchControl.sldThrottle.BroadcastMessage("SetSliderValue", 0.5F, SendMessageOptions.DontRequireReceiver);
			}
			
			Invoke("LateGearUp", 1);
			
			return;
		} else{
			if (gameObject.tag=="Player"){
				GameObject.FindObjectOfType<BasicTouchControlManager>().advTouchControl.sldThrottle.BroadcastMessage("SetSliderValue", 0.0F, SendMessageOptions.DontRequireReceiver);
				SnapOn();
			} else{
				Invoke("SnapOn", 4);
			}
		}
	
	}
	
	void LateGearUp(){
		BroadcastMessage("ToggleGear", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("RetractFlaps", SendMessageOptions.DontRequireReceiver);
	}
	
	void GameStart(){
		SnapOn();
	}
	
	void GameRestart(){
		SnapOn();
	}	
	
	void SnapOn(){
		
		RaycastHit hit;
		
		if (Physics.Raycast(this.transform.position, Vector3.down, out hit, 100000, 1<<8)){
			
			// Only offset.y counts; with offset.y 0 the object lands 2 m above the hit point.
			transform.position = hit.point - new Vector3(0, offset.y-2, 0);
			
			
			float storeY = transform.eulerAngles.y;
			// Aligning up with the surface normal drops the heading; only a Player gets its stored
			// yaw back.
			transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			
			if (gameObject.tag =="Player"){
				transform.eulerAngles = new Vector3(transform.eulerAngles.x, storeY, transform.eulerAngles.z);
				
				RigidCrossRef crossRef = hit.collider.gameObject.GetComponent<RigidCrossRef>();
				
			
				// A Player that lands on a collider with a RigidCrossRef takes on that body's
				// velocity and moves with it.
				if (crossRef != null && GetComponent<Rigidbody>() != null){
					if (crossRef.targetRigid != null){
						GetComponent<Rigidbody>().velocity = crossRef.targetRigid.velocity;
					}
				}
			}
		}
	}

}
