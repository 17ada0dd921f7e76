/*
 * Keeps this mount aimed at tLookAt and pulls it back along local z by 0.1 each frame, up to 25.
 * When the mount is destroyed, it also destroys the follow camera's target.
 */
using UnityEngine;

public class EjectCameraMount : MonoBehaviour {
	public SmoothFollowCS smoothFollow;
	public Transform tLookAt;
	private Transform t;
	private float height = 0f;
	private float far = 2f;



	void Start () {
		t = transform;
	}
	

	void Update () {
		t.LookAt(tLookAt);
		t.localPosition = new Vector3(0f,height,far);
		far = Mathf.Min(far+0.1f,25f);
	}

	void OnDestroy(){
		if(smoothFollow.target){
			Destroy(smoothFollow.target.gameObject);
		}
	}
}
