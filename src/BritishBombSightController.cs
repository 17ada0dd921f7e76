/*
 * Puts a sight marker on the bombardier computer's aim spot, turns it toward the player and scales
 * it with distance so its on-screen size stays about the same; it is hidden within 20 units.
 */
using UnityEngine;



public class BritishBombSightController : MonoBehaviour {
	
	public PlayerBombardierComputer bombardierComputer;
	
	public Transform tPlayer;
	
	Transform t;
	Transform tAimSpot;
	
	public Renderer render;
	
	float scale;
	private float gunsightScale = 150f;
	float distance;
	
	// Use this for initialization
	void Start () {
		t = transform;
		tAimSpot = bombardierComputer.tAimSpot;
		render.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		t.position = tAimSpot.position;
		
		distance = Vector3.Distance(t.position, tPlayer.position);
		
		if(distance < 20){
			render.enabled = false;
			return;
		} else {
			render.enabled = true;	
		}
		
		// For example, at 1000 units the scale is 1000 / 500 * 150 = 300.
		scale = distance/500f * gunsightScale;
		
		
		t.localScale = new Vector3(scale, scale, scale);
		t.LookAt(tPlayer);
	}
}
