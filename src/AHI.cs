/*
 * Shows an attitude ball driven by this object's own orientation. Start caches the transforms and
 * unparents the gyro so it keeps a world-space level reference. Each Update aims the gyro along
 * this object's flattened forward, derives signed pitch against it, and passes the gyro's rotation
 * through the second gyro to the ball with roll negated.
 */
using UnityEngine;

public class AHI : MonoBehaviour {
	public GameObject ball;
	public GameObject gyro;
	public GameObject gyro2;
	
	public float bank;
	public float pitch;

	private Transform t_b;
	private Transform t_g;
	private Transform t_g2;
	private Transform t;
	
	private float dot;

	// Use this for initialization
	void Start () {
		//get the instrument parts transforms
		t_b = ball.transform;
		t_g = gyro.transform;
		t_g2 = gyro2.transform;
		t = transform;
		
		//detach the reference object
		t_g.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
		t_g.forward = new Vector3(t.forward.x , 0 , t.forward.z);
		// Signed angle between this object's up and the level gyro's up, with the sign taken from
		// this object's right axis.
		pitch = ContAngle(t.up , t_g.up , t.right);
		
		t_g2.eulerAngles = t_g.eulerAngles;
		t_b.localEulerAngles = new Vector3(t_g2.localEulerAngles.x , t_g2.localEulerAngles.y , -t_g2.localEulerAngles.z);
	}
	
	
	/// <summary>
	/// Vector3.Angle is unsigned (0 to 180). The result is negated when AngleDir reports -1, so 10
	/// degrees on the negative side becomes -10.
	/// </summary>
	float ContAngle(Vector3 fwd,Vector3 targetDir, Vector3 upDir) {
		float angle = Vector3.Angle(fwd, targetDir);
		if(AngleDir(fwd, targetDir, upDir) == -1)
		{return -angle;}
		return angle;
	}
	
	float AngleDir(Vector3 fwd,Vector3 targetDir,Vector3 up){
		Vector3 cross = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(cross, up);
		
		if (dir > 0.0f) {
			return 1.0f;
		}
		else if (dir < 0.0f) {
			return -1.0f;
		}
		else{
			return 0.0f;
		}
	}
}
