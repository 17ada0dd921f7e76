using UnityEngine;

/// <summary>
/// Copies the position and rotation of the first object tagged mountPointTag onto this object, in
/// FixedUpdate when delayMode is set and in Update otherwise.
/// </summary>
public class CameraMountScript : MonoBehaviour {
	
	public string mountPointTag = "CamMount1";
	
	public bool delayMode = true;
	
	public GameObject mountPoint;
	
	public Transform t;
	public Transform t_end;
    public Transform t_end_pivot;



    // Use this for initialization
    void Start () {
		t = transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!delayMode){
			mount_pos();
		}
		
	}
	
	void FixedUpdate(){
		
		
		
		if(delayMode){
			mount_pos();
		}
		
	}
	
	void mount_pos(){
		
		if(mountPoint == null){
			
			// The search repeats on every call until an object is found.
			mountPoint = GameObject.FindGameObjectWithTag(mountPointTag);
			
			if(mountPoint == null){
				return;
			}
		
			
			t_end = mountPoint.transform;
			
			// The call that finds the mount only stores it; copying starts on the next call.
			return;
			
		}
		
		t.position = t_end.position;
		t.rotation = t_end.rotation;
	}
	
	void mount_rot(){
		t.rotation = t_end.rotation;
	}
}
