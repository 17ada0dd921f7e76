/*
 * Flap deflection is kept as one 0..1 value that changes in quarter steps or jumps fully down or
 * up. That value feeds the airfoil flap constants, elevator trim, the animation mixer and a
 * network message. Every change, including values arriving through REMOTE_ApplyFlapsSetting, goes
 * through AppleFlapsSetting, which clamps it and applies it. At or above maxFlapsSpeed a request
 * past flapsMaxDeploy is cut back with a "Flaps jammed!" notice. For the player's aircraft, Start
 * wires the touch controller's flaps button and label and starts at 0%.
 */
using UnityEngine;

public class SimFlaps : MonoBehaviour {
	
	public SimAircraft aircraft;
	public AnimationMixer animationMixer;
	public float flapsPercentage = 1.0f ;
	public float flapsConstant = 0.05f ;
	public SimAirfoil[] airfoils;
	public SimAirfoil elevator;
	public  bool  isAI  =  false;
	public bool flapsDown = true;
	/// <summary>
	/// Speed threshold in aircraft.fwdAirspeed units; at or above it deployment is limited by
	/// flapsMaxDeploy.
	/// </summary>
	private float  maxFlapsSpeed  =  75;
	public float TakeOffTrim = 3.0f;

	private StatTextManager statsText;
	public bool  isRetractFlapsOnRunway  =  false;
	
	public AudioSource flapsSoundSource;
	public AudioClip flapsDownClip;
	
	void SetAIAircraft(){	
		isAI = true;
	}
	
	private UnityEngine.UI.Text textFlaps;
	/// <summary>
	/// FlapsDn sets this to 0.5 or 1 and FlapsUp resets it to 1; AppleFlapsSetting only checks it
	/// at or above maxFlapsSpeed.
	/// </summary>
	private float flapsMaxDeploy = 1.0f;
	
	void Start(){
		statsText = FindObjectOfType<StatTextManager>();
	
		if (!isAI && transform.parent != null && transform.parent.tag == "Player"){
			FindObjectOfType<AdvancedTouchControlController>().goFlaps = gameObject;
			FindObjectOfType<AdvancedTouchControlController>().EnableTapFlaps(true);
			
			textFlaps = FindObjectOfType<AdvancedTouchControlController>().textFLAPS;
		
			flapsPercentage = 0;
			textFlaps.text = "0%";
			textFlaps.color = Color.red;
		}
	}
	
	void InitFlapDeployLimit(){
		if (animationMixer.aircraft.fwdAirspeed >= maxFlapsSpeed){
			flapsMaxDeploy = 0.5f;
		}
		else{
			flapsMaxDeploy = 1f;
		}
	}
	
	void FlapsDn () {
		InitFlapDeployLimit();
		
		// Each tap adds 0.25, giving 0, 0.25, 0.5, 0.75, 1; any overshoot is clamped in
		// AppleFlapsSetting.
		flapsPercentage = flapsPercentage + 0.25f;
		AppleFlapsSetting();
	}
	
	void FlapsUp () {
		flapsMaxDeploy = 1f;	// retracting never jams
		
		flapsPercentage = flapsPercentage - 0.25f;
		AppleFlapsSetting();
	}
	
	// When Landing Gear is deployed
	void LandingGearDown () {
		if (GlobalInput.easyFlightModel)
		DeployFlaps();
	}
	
	// When Landing Gear is uploaded
	void LandingGearUp () {
		if (GlobalInput.easyFlightModel)
		RetractFlaps();
	}
	
	void DeployFlaps(){
		// flapsDown starts true, so the first LandingGearDown does nothing until a retraction has
		// run.
		if (!flapsDown){
			flapsPercentage = 1f;
			AppleFlapsSetting();
			flapsDown = true;
		}
	}
	
	void RetractFlaps(){
		if (flapsDown){
			flapsPercentage = 0f;
			AppleFlapsSetting();
			flapsDown = false;
		}
	}
	
	private  void  AppleFlapsSetting () {
		
		// Max Min apply
		flapsPercentage = Mathf.Min(Mathf.Max(flapsPercentage, 0f), 1f);
		
		if (animationMixer.aircraft){
			// Example: at fwdAirspeed 80 with flaps at 0.5, FlapsDn asks for 0.75, which exceeds
			// 0.5. The value is cut back to 0.5 and the method returns before touching airfoils,
			// sound or the network.
			if (animationMixer.aircraft.fwdAirspeed >= maxFlapsSpeed && flapsPercentage > flapsMaxDeploy){
				flapsPercentage = flapsMaxDeploy;
				statsText.AddText ("Flaps jammed!");
				return;
			}
			else{
				statsText.AddText ("Flaps " + (flapsPercentage * 100).ToString() + "%");
			}
		}
			
		
		if (textFlaps)			
		textFlaps.text = (flapsPercentage*100).ToString()+"%";
		
		if (flapsDownClip)
		flapsSoundSource.PlayOneShot(flapsDownClip); 

		if (elevator)
		elevator.alpha_trim = TakeOffTrim * flapsPercentage;

		foreach (SimAirfoil airfoil in airfoils)
		{
			airfoil.flap_constant = flapsConstant * flapsPercentage;
		}
		
		animationMixer.inputFlapsSetting = flapsPercentage;

		// Values received through REMOTE_ApplyFlapsSetting also reach this line and are sent
		// upward again.
		base.SendMessageUpwards("AppleFlapsSetting_NET", flapsPercentage, SendMessageOptions.DontRequireReceiver);
	}
	
	private  void  REMOTE_ApplyFlapsSetting ( float  flaps ) {
		flapsPercentage = flaps;		
		AppleFlapsSetting();
	}
	
	
}
