/*
 * Controls a carrier's legacy Animation: a wave clip blended from start, plus optional blast-door
 * clips parked at speed 0 that PlayAnimationToggle runs forward or back. Each physics step clamps
 * the door clips to their length, so they stop at either end. When a player connects, the master
 * client sends the wave time upward, and remoteSyncWaveNow applies a received time.
 */
using UnityEngine;

public class SimCarrierAniMixer : MonoBehaviour {

	public bool hasBlastDoors = true;
	
	// Use this for initialization
	void Start () {
		if(hasBlastDoors){
			prepareAnimation( "blast_door_3", AnimationBlendMode.Blend );
			prepareAnimation( "blast_door_4", AnimationBlendMode.Blend );
		}
		GetComponent<Animation>().Blend("wave");
	}
	
	// sync wave time when other clients enter game
	void OnPhotonPlayerConnected ()
	{
		if (PhotonNetwork.isMasterClient)
		{
			SendMessageUpwards("SyncWaveNow", GetComponent<Animation>()["wave"].time );
		}
	}
	
	void remoteSyncWaveNow( float waveTime ){
		GetComponent<Animation>()["wave"].time = waveTime;
	}
	
	void FixedUpdate () {
		if(hasBlastDoors){
			animationLimitControl( "blast_door_3" );
			animationLimitControl( "blast_door_4" );
		}
	}
	
	public void PlayAnimationToggle( string clipName, float speed, bool reverse){
		// Reverse negates the speed, so the time runs back toward 0, where animationLimitControl
		// stops it.
		if(reverse){ speed = -speed; }
		GetComponent<Animation>()[clipName].speed = speed;
		GetComponent<Animation>().Blend(clipName);
	}
	
	void prepareAnimation( string animationName, AnimationBlendMode blend ){
		
		GetComponent<Animation>()[animationName].blendMode = blend;
		GetComponent<Animation>().Blend(animationName);
		// Speed 0 after Blend leaves the door weighted in but frozen at its current time.
		GetComponent<Animation>()[animationName].speed = 0;
	}
	
	void animationLimitControl( string clipName ){
		// A time below 0 or above the length is pinned and the speed zeroed, so the door halts at
		// that end.
		if( GetComponent<Animation>()[clipName].time <0 ){
			GetComponent<Animation>()[clipName].speed = 0;
			GetComponent<Animation>()[clipName].time = 0;
		}

		if( GetComponent<Animation>()[clipName].time > GetComponent<Animation>()[clipName].length ){
			GetComponent<Animation>()[clipName].speed = 0;
			GetComponent<Animation>()[clipName].time = GetComponent<Animation>()[clipName].length;
		}
	}
}
