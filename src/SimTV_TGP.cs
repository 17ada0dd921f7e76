/*
 * Drives a targeting pod's camera and TV screen and designates ground points for the guided
 * weapons on a rack. Update turns the camera on while the pod's weapon is selected, the camera is
 * active and stores remain. Trigger raycasts forward, gives the rack a marker at the hit point and
 * puts the camera on hold. ActivateCamera, sent when a guided weapon is destroyed, ends the hold.
 */
using UnityEngine;

public class SimTV_TGP : MonoBehaviour {
	public LayerMask targetLayers;
	public Camera guideCamera;
	public GameObject goWeaponRack;
	public int selectWeaponIndex;
	public Renderer tvScreen;
	public Material TVoff_material;
	public Material TVon_material;
	public WeaponDrop weaponDropManager;
	
	private Transform t;
	/// <summary>
	/// The raycast reaches 200,000 units.
	/// </summary>
	private float range = 200e3f;
	private float prevTime;
	
	
	void Start () {
		t = transform;
		// The rack is told who its controller is 10 seconds after start. Trigger sends the same
		// message again before each target.
		Invoke("SlowStart", 10.0f);
		if ( guideCamera ) guideCamera.enabled = false;
	}
	
	void SlowStart()
	{
		goWeaponRack.BroadcastMessage("SetTGPController", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	public WeaponsManager weaponManager;
	/// <summary>
	/// False while a fired weapon is still guiding. The camera is off then, but the screen can keep
	/// its on material.
	/// </summary>
	private bool act = true;
	
	void Update () 
    {
        if ( guideCamera == null ) return;
        
		if ( weaponDropManager.count == 0 && act ) {

			guideCamera.enabled = false;
			tvScreen.material = TVoff_material;
			return;
		}
		if ( weaponManager.currentWeaponIndex == selectWeaponIndex  && act && !guideCamera.enabled)
		{
			guideCamera.enabled = true;
			tvScreen.material = TVon_material;
		}
		else if (guideCamera.enabled)
		{
			// If the camera is held but the weapon is still selected, the screen keeps the on
			// material. It shows the off material only when another weapon is selected.
			if (!act || weaponManager.currentWeaponIndex != selectWeaponIndex)
			{
				guideCamera.enabled = false;
				
				if (weaponManager.currentWeaponIndex != selectWeaponIndex)
				{
					tvScreen.material = TVoff_material;
				}
				else
				{
					tvScreen.material = TVon_material;
				}
			}
		}
	}
	
	void Trigger()
	{
		// A trigger within 0.2 s of the last one is ignored, and it also restarts the wait, so
		// holding the trigger rapidly never fires.
		if ( Time.time - prevTime < 0.2f ) {
			prevTime = Time.time;
			return;
		}
		prevTime = Time.time;
		RaycastHit hit;
		if (Physics.Raycast(t.position, t.forward, out hit, range, targetLayers.value))
		{
			goWeaponRack.BroadcastMessage("SetTGPController", gameObject, SendMessageOptions.DontRequireReceiver);
			
			// A new empty GameObject marks the hit point. SimTV_TGP does not destroy it;
			// SimTVGuided destroys it when the weapon is destroyed.
			Transform target = new GameObject().transform;
			target.position = hit.point;
			
			goWeaponRack.BroadcastMessage("SetTGPTarget", target, SendMessageOptions.DontRequireReceiver);
		}
		
		// Runs whether or not the ray hit, so every accepted trigger puts the camera on hold until
		// ActivateCamera.
		DeActivateCamera();
	}
	
	void DeActivateCamera()
	{
		act = false;
	}
	
	void ActivateCamera()
	{
		act = true;
	}
}
