/*
 * Keeps a unit's health and turns damage into destruction and score. Damage arrives as a Vector2
 * message with x the amount and y the attacker's side. RealDamage drops a hit that comes too
 * early, from the own side, or below the unit type's minimum, and otherwise subtracts it.
 * OnCollisionEnter builds such messages from impact speed. SlowUpdate destroys the unit once
 * health reaches zero. CrashReport runs once from Explode, OnDestroy or PilotEjected and credits
 * the last damaging player and the assists.
 */
using UnityEngine;
using System.Collections;

public class SimDamagablePart : MonoBehaviour {
	
	public GlobalPilotProfile.UnitType unitType = GlobalPilotProfile.UnitType.GND;

	public GameObject flightEnv;
	public float mySide = 1; //1 or 2
	
	public float health_total=100;
	public float health = 100;
	public float health_percent;
	public float prev_health_percent;

	public bool autoDestroy = false;
	public bool isDestroyed = false;
	public GameObject Explosion_prefab;
	public GameObject Flame_prefab;
	public bool sendDestroyMessageUpward = false;	
	public bool endMissionWhenDestroyed;
	
	public bool damageActive = false;
	/// <summary>
	/// Set by PilotEjected. It stops the camera shake and keeps ReportDeath from counting a death.
	/// </summary>
	bool isPilotEjected=false;

	public bool willDamageWhenCrash = true;

	/// <summary>
	/// The player credited with the kill. SetLastDamageByPlayer sets it; a same-side hit and a
	/// finished report clear it.
	/// </summary>
	PhotonPlayer lastDamageByPlayer;

	/// <summary>
	/// Distinct enemy-side players who hit this unit since the last repair or report. All of them
	/// except the killer get assist reports.
	/// </summary>
	System.Collections.ArrayList lastDamageByPlayers = new System.Collections.ArrayList();
	public int lastDamageBySide = -1;
	
	public float lastDamageTime = 0;

	public GameObject damagableSync;

	/// <summary>
	/// A collision does damage above these relative speeds: 20 on other terrain, 50 on grass, and
	/// 150 on paved surfaces or when this part's own collider is a wheel.
	/// </summary>
	float terrainImpactSpeed = 20;
	float runwayImpactSpeed = 150;
	float grassImpactSpeed = 50;

	public bool DamageModelV2 = false;

	void Start(){
		flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");

		health = health_total;
		prev_health_percent = GetHealthPercent();

		// Hits are dropped for Global.spawnGraceDamageTime seconds after spawn, because Damage and
		// RealDamage both check damageActive.
		Invoke("DamageActive", Global.spawnGraceDamageTime);

		// The broadcast reaches this component too, so its SetSide runs and schedules SlowStart to
		// repeat the broadcast two seconds later.
		BroadcastMessage("SetSide", (int)mySide, SendMessageOptions.DontRequireReceiver);
		InvokeRepeating("SlowUpdate", 0.25f, 0.25f);
	}
	void DamageActive(){
		damageActive = true;
	}

	void SlowUpdate(){
		// Destruction runs once, guarded by isDestroyed, and only when DamageModelV2 is off and
		// willDamageWhenCrash is on.
		if(health <= 0  && !isDestroyed && willDamageWhenCrash && !DamageModelV2){
			isDestroyed = true;
			health = 0;

			//remove colliders
			if(gameObject.GetComponent<Collider>())
				Destroy(gameObject.GetComponent<Collider>());

			// Explode calls CrashReport, so kill credit goes out before the Destroyed broadcast
			// and before any removal below.
			Explode();
			BroadcastMessage("Destroyed", SendMessageOptions.DontRequireReceiver);

			if(sendDestroyMessageUpward){
				SendMessageUpwards("SimDamageDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
			}

			if(endMissionWhenDestroyed){
				SendMessageUpwards("MissionEnded", gameObject, SendMessageOptions.DontRequireReceiver);
			}

			if(gameObject.tag=="Player"){
				ReportDeath();
			}

			if(autoDestroy){
				PhotonView pv = gameObject.GetComponent<PhotonView>();

				// The master client removes a networked object across the network. Any other
				// client, or an object without a PhotonView, destroys it locally.
				if(pv!=null  && PhotonNetwork.isMasterClient){
					PhotonNetwork.Destroy(gameObject);
				}else{
					Destroy(gameObject);
				}
			}
		}
	}

	
	void OnCollisionEnter(Collision collision) {

		foreach (ContactPoint contact in collision.contacts){	

			GameObject otherObj = contact.otherCollider.gameObject;
			GameObject myCollider = contact.thisCollider.gameObject;
			int otherLayer = otherObj.layer;

			Debug.Log(gameObject.name + " Collided with " + otherObj.name);

			bool isAllowCollisionDamage=false;
			if(GlobalNetwork.isAllowCollisions){
				if(otherLayer==13 || otherLayer==15 || otherLayer==0){
					isAllowCollisionDamage=true;
				}
			}

			if(otherLayer==8 || otherLayer==27 || otherLayer==28 || otherLayer==29 || otherLayer==30 || otherLayer==31 || isAllowCollisionDamage){
					
				// This return leaves OnCollisionEnter, so the water check below is skipped.
				if(contact.otherCollider.GetType().ToString()=="UnityEngine.WheelCollider"){
							return; //ignore collider to gear, we use wheel now.
				}
					
				if(gameObject.tag=="PavedSurface"){
					return; //so, the siren can slide....
				}
					
				float impactSpeed=0; 

				// A wheel collider on this part uses the runway limit, whatever it hits.
				if(myCollider.GetComponent<Collider>().GetType().ToString()=="UnityEngine.WheelCollider"){
					impactSpeed = runwayImpactSpeed;
				}else{

					if(otherObj.tag=="GrassSurface")
						impactSpeed = grassImpactSpeed;		
					else if(otherObj.tag=="PavedSurface")	
						impactSpeed = runwayImpactSpeed;
					else
						impactSpeed = terrainImpactSpeed;

				}
				
				float colliderForce = collision.relativeVelocity.magnitude;
				
				// Above 25 the part gets BreakAway even when the speed is below the damage limit.
				if(colliderForce>25f){
					myCollider.BroadcastMessage("BreakAway", false, SendMessageOptions.DontRequireReceiver);
				}

				if(colliderForce>impactSpeed){
					Debug.Log("Collide speed max : " + impactSpeed);
					Debug.Log("My collide speed  : " + collision.relativeVelocity.magnitude);					
					Debug.Log(gameObject.name + "," + myCollider.name + ": Exploded, collided with: " + otherObj.gameObject.name);	

					float dmg=0;
													
					// Damage scales with speed and is capped at 5000. With health_total 100 and a
					// hit at 60 on terrain: 100*60*0.02 = 120, which is more than full health.
					dmg = Mathf.Min(health_total*colliderForce*0.02f,5000f);
					
					if(otherObj.tag!="PavedSurface"){	
						// The other object is charged with the local player's side as attacker,
						// while this object takes side 0. The broadcast reaches otherObj itself, so
						// the upward send starts at its parent.
						otherObj.BroadcastMessage("Damage", new Vector2(dmg, Global.playerSide) , SendMessageOptions.DontRequireReceiver);
						if(otherObj.transform.parent)
							otherObj.transform.parent.SendMessageUpwards("Damage", new Vector2(dmg, Global.playerSide) , SendMessageOptions.DontRequireReceiver);
					}
					// This object takes the hit as side 0, so with mySide 1 or 2 the friendly-fire
					// check in RealDamage never drops it.
					BroadcastMessage("Damage", new Vector2(dmg, 0) , SendMessageOptions.DontRequireReceiver);
				}
			}
			// Runs whatever the layer. Layer 4 counts as water.
			CheckWaterCrash (otherLayer);
			// The contacts of one collision share its colliders and relative velocity, so the first
			// stands for the whole collision.
			break;
		}
				
	}//collide
	
	/// <summary>
	/// Water bypasses health. It reports the player's death and sends StruckWater and the destroyed
	/// and mission messages directly, without isDestroyed or Explode.
	/// </summary>
	void CheckWaterCrash(int layer){
		if(layer == 4)
		{
			if(gameObject.tag=="Player")
			{
				ReportDeath();
			}
			BroadcastMessage("StruckWater");
			SendMessageUpwards("StruckWater");
			
			if(sendDestroyMessageUpward){
				SendMessageUpwards("SimDamageDestroyed", gameObject, SendMessageOptions.DontRequireReceiver);
			}		
			
			if(endMissionWhenDestroyed){
				SendMessageUpwards("MissionEnded", gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}			
	}
				

	void SetSide(int _myside){
		mySide=_myside;
		Invoke("SlowStart", 2);
	}
	
	void SlowStart(){
		BroadcastMessage("SetSide",mySide, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// The source then receives SyncHealth after each hit that gets through, and it gets this
	/// object through SetSyncHealth.
	/// </summary>
	void RequestSyncConnnect(GameObject source){
		damagableSync = source;
		source.BroadcastMessage("SetSyncHealth", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Refused once Explode has run. Otherwise full health comes back and the assist list empties.
	/// </summary>
	void RePair(){
		
		if(isExplode)
			return;
		
		lastDamageByPlayers.Clear();
		health = health_total;
		
		prev_health_percent = GetHealthPercent();
	}
	
	public float GetHealthPercent(){
		// Rounded to a whole percent: health 37.4 of 100 gives 37. The value goes negative once
		// health drops below zero.
		health_percent = Mathf.Round(health/health_total*100);
		return health_percent;
	}
	
	void TotalDamage(){
		
		// A hit equal to full health from side 0. It goes through Damage, so the spawn grace and
		// the type minimums still apply.
		BroadcastMessage("Damage", new Vector2(health_total,0));

	}

	void DamagePlayerOnly(Vector2 vDamage){		
		
		BroadcastMessage("Damage", vDamage );
		
	}

	/// <summary>
	/// Unity starts this as a coroutine when it is called by message, so each hit applies 0.1 s
	/// later, and damageActive is checked at that later time.
	/// </summary>
	IEnumerator Damage(Vector2 vDamage){
		yield return new WaitForSeconds(0.1f);
		if(damageActive)
			RealDamage(vDamage);
	}
	
	void RealDamage(Vector2 vDamage){

		if(!damageActive)
			return;

		if(GlobalNetwork.isNoDamage && gameObject.tag=="Player")
			return;

		float dmg = vDamage.x;
		float attackerSide = vDamage.y;
		
		// Side -1 is dropped outright. With friendly fire off, a same-side hit is dropped and also
		// clears the credited player, so a teammate's hit removes an enemy's pending kill credit.
		if(attackerSide==-1){ 
			return;
		}else if(!GlobalNetwork.isAllowFriendlyFires && attackerSide==mySide){
			lastDamageByPlayer = null;
			lastDamageBySide = -1;
			return;
		}
						
		// The listed types drop single hits below their minimum; for example, a 350 hit does
		// nothing to NAVAL or AMOR3, whose minimum is 400. Unlisted types have no minimum.
		switch(unitType){			
			case GlobalPilotProfile.UnitType.AMOR0:
				if(dmg<30)				
					return;
				break;	
			

			case GlobalPilotProfile.UnitType.AMOR1:
				if(dmg<50)				
					return;
				break;	
			

			case GlobalPilotProfile.UnitType.AMOR2:
				if(dmg<100)				
					return;
				break;		
			case GlobalPilotProfile.UnitType.NAVAL:
			case GlobalPilotProfile.UnitType.AMOR3:
				if(dmg<400)				
					return;
					break;		
			
			case GlobalPilotProfile.UnitType.AMOR4:
				if(dmg<600)				
					return;
				break;	
			
		}


	
		// Recorded only for hits that passed the checks above.
		lastDamageBySide = (int)attackerSide;

		if(gameObject.tag=="Player"){
			// Shake strength is the hit as a percent of full health: 25 of 100 gives 25.
			float percent_damage = dmg / health_total *100;
			Debug.Log("Player took damage: "+percent_damage);
			if(!isPilotEjected)
				Camera.main.BroadcastMessage("ShakeCamera", percent_damage, SendMessageOptions.DontRequireReceiver);	
			
		}
		
		// Health is not clamped here. SlowUpdate sets it to 0 when it destroys the unit.
		health = health - dmg;
		
		GetHealthPercent();

		
		BroadcastMessage("HealthUpdate", health_percent, SendMessageOptions.DontRequireReceiver);
		
		
		if(damagableSync){
			
			damagableSync.BroadcastMessage("SyncHealth", health, SendMessageOptions.DontRequireReceiver);
			
		}
		
	}
	
	void PilotEjected(){
		isPilotEjected = true;
		CrashReport();
	}

	/// <summary>
	/// Reads the attacker's side from its Photon custom property mySide. An enemy joins the assist
	/// list once, checked with IndexOf. The time starts the 30-second credit window.
	/// </summary>
	void SetLastDamageByPlayer(PhotonPlayer _lastDamageByPlayer){
		lastDamageByPlayer=_lastDamageByPlayer;
		lastDamageBySide = (int)lastDamageByPlayer.customProperties["mySide"];

		if(lastDamageBySide != mySide && lastDamageByPlayers.IndexOf(_lastDamageByPlayer)==-1){ //fix same name same bug
			lastDamageByPlayers.Add(_lastDamageByPlayer);
		}

		lastDamageTime = Time.time;
	}
	
	bool isCrashReported=false;

	void CrashReport(){
		Debug.Log("Crash Report");
		// isCrashReported lets this body run at most once, even though Explode, OnDestroy and
		// PilotEjected all call it.
		if(!isCrashReported){
			isCrashReported=true;
		
			if(gameObject.tag=="Player"){
				GlobalGameSession.player_destroyed_item_names = GlobalGameSession.player_destroyed_item_names + Global.PlayerAircraftName + ",";		
			}
			// Credit is given only if the last hit is at most 30 s old: a hit at 100 s and
			// destruction at 131 s give none.
			if(lastDamageByPlayer != null   && Time.time - lastDamageTime <= 30f){

				lastDamageBySide = (int)lastDamageByPlayer.customProperties["mySide"];

				if(lastDamageBySide != mySide ){
					// With no flight environment, nothing is reported and the player fields are
					// left uncleared.
					if(flightEnv==null)
						return;

					for(int i=0; i<lastDamageByPlayers.Count; i++){
						if(lastDamageByPlayers[i]!=lastDamageByPlayer){
							flightEnv.BroadcastMessage("ASSIST_kill_report", lastDamageByPlayers[i], SendMessageOptions.RequireReceiver);
						}
					}
					
					// Victory points go to the opposing side by unit type: 1 for GND and the AMOR
					// types, 2 for AIR, 5 for BOMBER1 and NAVAL, and 7, 9 and 13 for BOMBER2 to
					// BOMBER4.
					switch(unitType){
						
						case GlobalPilotProfile.UnitType.BOMBER1:
							ReportKillToReferee(5);
							flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
							break;
						case GlobalPilotProfile.UnitType.BOMBER2:
							ReportKillToReferee(7);
							flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
							break;
						case GlobalPilotProfile.UnitType.BOMBER3:
							ReportKillToReferee(9);
							flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
							break;
						case GlobalPilotProfile.UnitType.BOMBER4:
							ReportKillToReferee(13);
							flightEnv.BroadcastMessage("BOMBER_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
							break;
						case GlobalPilotProfile.UnitType.AIR:
							ReportKillToReferee(2);
							flightEnv.BroadcastMessage("AIR_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
							break;
						case GlobalPilotProfile.UnitType.GND:
						case GlobalPilotProfile.UnitType.AMOR0:							
						case GlobalPilotProfile.UnitType.AMOR1:
						case GlobalPilotProfile.UnitType.AMOR2:
						case GlobalPilotProfile.UnitType.AMOR3:
						case GlobalPilotProfile.UnitType.AMOR4:
							ReportKillToReferee(1);
							flightEnv.BroadcastMessage("GND_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
							break;
						case GlobalPilotProfile.UnitType.NAVAL:
							ReportKillToReferee(5);
							flightEnv.BroadcastMessage("NAV_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
							break;
					}
				}else if(lastDamageBySide == mySide && lastDamageByPlayer!=PhotonNetwork.player){
					Debug.Log("Report friendly kill 1");
					flightEnv.BroadcastMessage("FRIENDLY_kill_report", lastDamageByPlayer, SendMessageOptions.RequireReceiver);
				}else if(lastDamageBySide == mySide && lastDamageByPlayer==PhotonNetwork.player && gameObject.tag!="Player"){
					if(mySide==1){
						RefereeManager.side2_kill_count_extra++;
					}else if(mySide==2){
						RefereeManager.side1_kill_count_extra++;
					}

					Debug.Log("Report friendly kill 2");
				}else if(gameObject.tag=="Player"){
					Debug.Log("Don't know why Im dead");
				}else{
					Debug.Log("Unsolve case");
				}

				lastDamageByPlayer=null;
				lastDamageByPlayers.Clear();
			}
		}
	}

	void ReportKillToReferee(int credit){
		if(PhotonNetwork.offlineMode)
			return;

		// The room's current properties are read, the opposing side's victory point is raised by
		// the credit, and the property is written back. For example, mySide 2 with
		// side_1_victory_point 10 and credit 5 writes 15.
		ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable();
		customRoomProperties=PhotonNetwork.room.customProperties;

		int sideVictoryPoint=0;
		string sideName = string.Empty;

		if(mySide==1){
			sideName="side_2_victory_point";
		}else if(mySide==2){
			sideName="side_1_victory_point";
		}

		if(customRoomProperties.ContainsKey(sideName)){
			sideVictoryPoint=(int)customRoomProperties[sideName];
		}

		sideVictoryPoint+=credit;

		customRoomProperties[sideName]=sideVictoryPoint;
		PhotonNetwork.room.SetCustomProperties(customRoomProperties);

	}
	
	bool isExplode=false;
	
	void Explode(){
		
		// isExplode makes the effects spawn once. They are parented to this object's parent, so
		// destroying this object does not remove them.
		if(!isExplode){
			isExplode=true;

			if(Explosion_prefab){
				GameObject exp = Instantiate(Explosion_prefab, transform.position, Quaternion.identity) as GameObject;
				exp.transform.parent=transform.parent;
			}

			if(Flame_prefab){
				GameObject flame = Instantiate(Flame_prefab, transform.position, Quaternion.identity) as GameObject;
				flame.transform.parent=transform.parent;
			}

			CrashReport();
		}
		
		
	}

	void OnDestroy(){

		if(gameObject!=null ){
			if(flightEnv!=null && gameObject.tag=="Player"){
				flightEnv.BroadcastMessage("PlayerDestroyed", SendMessageOptions.DontRequireReceiver);			
			}
		}

		// CrashReport does nothing here if Explode or PilotEjected has already run it.
		CrashReport();
	}

	bool isReportedDeath=false;
	
	void ReportDeath(){
		// Counts at most one death per object and saves the session. The loss is not counted if
		// the pilot has ejected.
		if(!isPilotEjected && !isReportedDeath){
			isReportedDeath = true;
			GlobalGameSession.my_Death++;
			GlobalGameSession.save();
	
		}
	}


}//end of class
