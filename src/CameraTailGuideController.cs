using UnityEngine;

/// <summary>
/// Follows the tagged target and tilts the aim spot with the aircraft's pitch rate.
/// </summary>
public class CameraTailGuideController : MonoBehaviour {
	
	public Transform target;
	
	public string targetTag = "Player";
	
	public Transform tAimSpot;
	
	GameObject go;
	
	Transform t;
	
	public SimAircraft acf;
	
	public float factor = 100;
	public float smooth = 1;
	
	float targetAngle;
	
	
	
	// Use this for initialization
	void Start () {
		
		t = transform;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(target == null){
			
			go = GameObject.FindGameObjectWithTag(targetTag);
			
			if(go){
				target = go.transform;
				// The target needs a child named "FlightSimulation" with a SimAircraft, or this
				// line throws.
				acf = target.Find("FlightSimulation").GetComponent<SimAircraft>();
			}
			
			return;
		} else {
			
			t.position = target.position;
			t.rotation = target.rotation;
			
			// Pitch rate is scaled by factor, 100 by default, and smoothed before it is applied.
			targetAngle = Mathf.Lerp(targetAngle, acf.vFuseAngularLocal.x * factor, Time.deltaTime * smooth);
			
			tAimSpot.localEulerAngles = new Vector3(targetAngle, 0, 0);
			
			
		}
	}
}
