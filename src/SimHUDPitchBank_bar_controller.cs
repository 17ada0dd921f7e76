/*
 * Each frame, places the HUD pitch and bank bars from the plane autopilot's outputs while it is
 * active, and hides them otherwise.
 */
using UnityEngine;

public class SimHUDPitchBank_bar_controller : MonoBehaviour {

	public SimPlaneAutoPilot planeAutoPilot;
	public Transform tPitchBar;
	public Transform tBankBar;

	private float pitch_move_factor = 0.03f;
	private float bank_move_factor = -0.03f;

	void Update () {
	
		if (planeAutoPilot.activate_auto_pilot){
		
			tPitchBar.GetComponent<Renderer>().enabled = true;
		
			// Moves 0.03 local units per unit of outPitch; outPitch 10 raises the bar by 0.3.
			tPitchBar.transform.localPosition = new Vector3( 0,planeAutoPilot.outPitch * pitch_move_factor, 0 );
		
			// The bank bar is optional, and returning here skips only its handling.
			if ( tBankBar == null )	return;
		
			tBankBar.GetComponent<Renderer>().enabled = true;
			
			// The negative factor moves the bar left for positive outRoll.
			tBankBar.transform.localPosition = new Vector3( planeAutoPilot.outRoll * bank_move_factor, 0 ,0 );
		}else{
		
			tPitchBar.GetComponent<Renderer>().enabled = false;
		
			if ( tBankBar == null )	return;
		
			tBankBar.GetComponent<Renderer>().enabled = false;
		}
	
	}
}
