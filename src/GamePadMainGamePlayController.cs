/*
 * Turns analog gamepad values into the touch messages that on-screen buttons send, but only while
 * GamePadMainController reports a pad. Each button's TouchReceiver is found by tag the first time
 * it is needed. The frame in which it is found only caches it, and input is handled from the next
 * frame on. Fire uses hold and release with hysteresis, the other buttons send one tap per press,
 * and zoom sets the main camera's field of view.
 */
using UnityEngine;

public class GamePadMainGamePlayController : MonoBehaviour {
	
	TouchReceiver btnFire;
	TouchReceiver btnChangeWeapon;
	TouchReceiver btnGear;
	TouchReceiver btnFlaps;
	TouchReceiver btnJettison;
	TouchReceiver btnAuto;
	TouchReceiver btnView;
	
	public bool fireTriggerHold=false;
	public float fireTrigger;
	public bool changeWeaponDown = false;
	public float changeWeapon;
	public bool gearDown = false;
	public float gear;
	public bool flapDown = false;
	public float flap;
	public bool viewDown = false;
	public float view;
	public bool autoDown = false;
	public float auto;
	public bool jettisonDown = false;
	public float jettison;
	
	public float zoom;
	
	void Update () {
		if(GamePadMainController.gamePadAvailable==false)return;
		
		if(btnFire==null){
			GameObject gObj=GameObject.FindGameObjectWithTag("uiControlFire");
			if(gObj)btnFire=gObj.GetComponent<TouchReceiver>();
		}else{
			// A hold starts only above 0.9 and ends only below 0.1, so a trigger resting at 0.5
			// keeps whatever state it is in.
			if(fireTrigger>0.9f && fireTriggerHold==false){
				fireTriggerHold=true;
				btnFire.touchEventTarget.BroadcastMessage("TouchHold",btnFire.name);
			}
			if(fireTrigger<0.1f && fireTriggerHold==true){
				fireTriggerHold=false;
				btnFire.touchEventTarget.BroadcastMessage("TouchRelease",btnFire.name);
			}
		}
		
		if(btnChangeWeapon==null){
			GameObject gObj=GameObject.FindGameObjectWithTag("uiControlWeapon");
			if(gObj)btnChangeWeapon=gObj.GetComponent<TouchReceiver>();
		}else{
			// One tap per press: the flag blocks repeats until the value drops below 0.1, and a
			// value of exactly 0.1 changes nothing.
			if(changeWeapon>0.1f && changeWeaponDown==false){
				changeWeaponDown=true;
				btnChangeWeapon.touchEventTarget.BroadcastMessage("TouchTap",btnChangeWeapon.name);
			}
			if(changeWeapon<0.1f && changeWeaponDown==true){
				changeWeaponDown=false;
			}
		}
		
		if(btnFlaps==null){
			GameObject gObj=GameObject.FindGameObjectWithTag("uiControlFlaps");
			if(gObj)btnFlaps=gObj.GetComponent<TouchReceiver>();
		}else{
			if(flap>0.1f && flapDown==false){
				flapDown=true;
				btnFlaps.touchEventTarget.BroadcastMessage("TouchTap",btnFlaps.name);
			}
			if(flap<0.1f && flapDown==true){
				flapDown=false;
			}
		}
		
		if(btnGear==null){
			GameObject gObj=GameObject.FindGameObjectWithTag("uiControlGear");
			if(gObj)btnGear=gObj.GetComponent<TouchReceiver>();
		}else{
			if(gear>0.1f && gearDown==false){
				gearDown=true;
				btnGear.touchEventTarget.BroadcastMessage("TouchTap",btnGear.name);
			}
			if(gear<0.1f && gearDown==true){
				gearDown=false;
			}
		}
		
		if(btnView==null){
			GameObject gObj=GameObject.FindGameObjectWithTag("uiControlView");
			if(gObj)btnView=gObj.GetComponent<TouchReceiver>();
		}else{
			if(view>0.1f && viewDown==false){
				viewDown=true;
				btnView.touchEventTarget.BroadcastMessage("TouchTap",btnView.name);
			}
			if(view<0.1f && viewDown==true){
				viewDown=false;
			}
		}
		
		// Zoom 0 gives 60 degrees, 1 gives 25 and 0.5 gives 42.5; no receiver is required.
		Camera.main.BroadcastMessage("SetFOV",(60-(zoom*35)),SendMessageOptions.DontRequireReceiver);
	}
}
