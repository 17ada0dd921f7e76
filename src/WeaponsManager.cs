using UnityEngine;

/// <summary>
/// Picks one of Weapons and fires it, or the cannonWeaponIndex slot, every frame while the button
/// is held. It also relays selection and firing to a parent for remote copies.
/// </summary>
public class WeaponsManager : MonoBehaviour {
	public GameObject[] Weapons;
	public GameObject[] Gunsights;
	
	public int cannonWeaponIndex = 0;
	public int currentWeaponIndex = 0;
	public AIGunner[] AIGunnersToDisable;
	public bool isRemote = false;
	public bool isAI = false;
	public TextMesh uiDisplayWeapon;
	public GameObject[] tapFires;
	public TouchReceiver tapFireCannon;
	public TouchReceiver tapWeapon;
	public bool haveJettison = false;
	public string fireMessage = "Trigger";
	public string fireMessageCannon = "TriggerCannon";
	public bool useFireCannon = true;


	int prevWeaponIndex = 0;
	AdvancedTouchControlController controlInput;
	bool fire = false;
	bool fireCannon = false;


	void Awake () {
		foreach( GameObject go in Gunsights ){
			if(go) go.SetActive(false);
		}
		if( isRemote ){
			BroadcastMessage("SetRemoteMode", SendMessageOptions.DontRequireReceiver );
		}
	}

	void Start () {
		if( isAI ){
			BroadcastMessage("SetAIMode", SendMessageOptions.DontRequireReceiver );
		}else{
			// Non-AI managers select weapon 0 after 3 seconds.
			Invoke("LateStart", 3.0f );
		}
		ReLoad();
	}
	void LateStart(){
		SetWeapon( 0 );
	}

	void OnEnable(){
		if( isRemote || isAI ) return;	// remote player doesn't need to deal with UI enable/disable

		// Requires a parent. Managers whose parent isn't tagged Player leave the touch UI alone.
		if( transform.parent.tag != "Player" ) return;	// special weapons manager (like teeter, torpedo tank are all disabled)

		controlInput = FindObjectOfType<AdvancedTouchControlController>();
		if(controlInput){
			controlInput.goWeapon = gameObject;

			if(Weapons.Length > 1 ){
				controlInput.EnableTapWeapon(true);
			}else{
				controlInput.EnableTapWeapon(false);
			}

			controlInput.EnableTapJettison(false);
			if( haveJettison && !isRemote && transform.parent.tag == "Player"){	// special weapons manager (like teeter, torpedo tank are all disabled)
				controlInput.EnableTapJettison(true);
			}
		}
		// for B17.B29 forward turret only
		if(Weapons.Length==0){
			// SetWeapon will crash, so need to hide them...
			foreach( GameObject go in tapFires ){
				go.SetActive(false);
			}
			uiDisplayWeapon.gameObject.SetActive(false);
			return;
		}
		Weapons[ currentWeaponIndex ].BroadcastMessage("ReplyWithDesc", SendMessageOptions.DontRequireReceiver );
		SetGunSight( currentWeaponIndex ); // for turret version such as P47 Razorback
		SetWeapon( currentWeaponIndex );
	}

	void OnDestroy(){
		if( !isRemote && haveJettison && transform.parent.tag == "Player"){	// special weapons manager (like teeter, torpedo tank are all disabled)
			Utils.ReleaseGUIbutton("uiControlJettison");
		}
	}

	void TouchTap( string source ){
		if(source == "tapWeapon"){
			// Stepping past the last weapon wraps to 0 in SetWeapon.
			SetWeapon( currentWeaponIndex+1 );
		}
		if( source == "tapJettison" ){
			BroadcastMessage("JettisonNow", SendMessageOptions.DontRequireReceiver );
			SetWeapon( currentWeaponIndex ); // just re-assign fire control to next weapon after jettison
			if(!isRemote)
				SendMessageUpwards( "JettisonWeapon", SendMessageOptions.DontRequireReceiver ); // to ArtilleryPlatformController
		}
	}
	void UpdateDesc( string desc ){
		if(controlInput){
			controlInput.textWEAPON.text = desc;
		}
	}
	public void SetWeapon( int weaponIndex ) {
		// Only indexes at or past the end wrap to 0. Callers must not pass a negative index.
		currentWeaponIndex = weaponIndex;

		// alway Loop
		if( currentWeaponIndex >= Weapons.Length ) currentWeaponIndex = 0;

		// To visualize & sound weapon being used
		BroadcastMessage("WeaponDeAct", SendMessageOptions.DontRequireReceiver );
		// Every weapon is deactivated first, so only the selected one ends up active.
		Weapons[currentWeaponIndex].BroadcastMessage("WeaponAct", SendMessageOptions.DontRequireReceiver );

		// this code is now mainly for remote control use because remote player doesn't have Controller.
		if(!isRemote)
			SendMessageUpwards( "SelectWeapon", currentWeaponIndex, SendMessageOptions.DontRequireReceiver );

		Weapons[ currentWeaponIndex ].BroadcastMessage("ReplyWithDesc", SendMessageOptions.DontRequireReceiver );

		// Done after above Broadcast, to display the desc afterwards
		Weapons[ prevWeaponIndex ].BroadcastMessage("DeSelectGunner", SendMessageOptions.DontRequireReceiver );
		Weapons[ currentWeaponIndex ].BroadcastMessage("SelectGunner", SendMessageOptions.DontRequireReceiver ); // e.g. Activate Bomb Bay TextControl

		prevWeaponIndex = currentWeaponIndex;
		SetGunSight( currentWeaponIndex ); // for turret version such as P47 Razorback

		// AI gunner don't participate in tap control
		if( AIGunnersToDisable.Length > 0 ){
			// Indexed by weapon index, so when non-empty it needs an entry for every weapon. All
			// gunners are re-enabled, then the selected weapon's gunner is turned off and its gun
			// re-centred.
			foreach(AIGunner ag in AIGunnersToDisable){
				if(ag) ag.enabled = true;
			}
			if( AIGunnersToDisable[ currentWeaponIndex ] != null ){
				AIGunnersToDisable[ currentWeaponIndex ].enabled = false; // weapon manager has disabled gunner's turret controll from leting it fight it's own wingman.
				AIGunnersToDisable[ currentWeaponIndex ].tGun.localEulerAngles = Vector3.zero;
			}
		}
	}

	void FireNow( string source ){
		// With useFireCannon off, the cannon button fires the current weapon instead.
		if( !useFireCannon && source == "tapFireCannon" ) source = "tapFire";

		if(source == "tapFire" ){
			Weapons[ currentWeaponIndex ].BroadcastMessage( fireMessage, SendMessageOptions.DontRequireReceiver );
		}
		if( source == "tapFireCannon" ) {
			Weapons[ cannonWeaponIndex ].BroadcastMessage( fireMessageCannon, SendMessageOptions.DontRequireReceiver );
		}

	}

	void TouchHold( string source ) {
		// Sent again on every hold, so children created after Awake also get remote mode.
		if(isRemote)
			BroadcastMessage("SetRemoteMode", SendMessageOptions.DontRequireReceiver );
		if(source == "tapFire" ){
			FireWeapon( currentWeaponIndex );
			if(!isRemote)
				SendMessageUpwards( "RemoteFireWeapon", currentWeaponIndex, SendMessageOptions.DontRequireReceiver ); // in case we are a control guy and need to tell remote weapon manager to update
		}else if( source == "tapFireCannon" ) {
			FireWeaponCannon( );
			if(!isRemote)
				SendMessageUpwards( "RemoteFireWeaponCannon", SendMessageOptions.DontRequireReceiver ); // in case we are a control guy and need to tell remote weapon manager to update
		}
	}

	void FireWeapon( int weaponIndex ){
		currentWeaponIndex = weaponIndex;
		// Only sets a flag. Update keeps firing every frame until StopWeapon clears it.
		fire = true;
	}

	void FireWeaponCannon( ){
		fireCannon = true;
	}

	void StopWeapon( int weaponIndex ){
		currentWeaponIndex = weaponIndex;
		fire = false;
	}

	void StopWeaponCannon( ){
		fireCannon = false;
	}

	void TouchRelease( string source ) {
		if(source == "tapFire" ){
			StopWeapon( currentWeaponIndex );
			if(!isRemote)
				SendMessageUpwards( "RemoteStopWeapon", currentWeaponIndex, SendMessageOptions.DontRequireReceiver ); // in case we are a control guy and need to tell remote weapon manager to update
		}else if( source == "tapFireCannon" ) {
			StopWeaponCannon( );
			if(!isRemote)
				SendMessageUpwards( "RemoteStopWeaponCannon", SendMessageOptions.DontRequireReceiver ); // in case we are a control guy and need to tell remote weapon manager to update
		}
	}

	/// <summary>
	/// Holding sends the fire message once per frame, so fire rate is left to the receivers.
	/// </summary>
	void Update () {
		if( fire ) FireNow("tapFire");
		if( fireCannon ) FireNow("tapFireCannon");
	}

	void SetGunSight( int index ){
		// get gunsight
		if( GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic ){
			// no crosshair for player
			if( !Global.PlayerAircraftType.ToLower().Contains("bomber") )
				return;
		}

		if( Gunsights.Length == 0 )
			return;
		foreach( GameObject go in Gunsights ){
			if(go) go.SetActive(false);
		}
		// index must be within Gunsights when the array is non-empty.
		if(Gunsights[index]){
			Gunsights[index].SetActive(true);
		}
	}

	void ReLoad(){
		if( !isRemote )
			Invoke("LateReLoad", 2.0f ); // after all is broadcasted, send myself info to weapon ordance.
	}
	void LateReLoad(){
		// when our prefab is loaded at scene, components after this was not able to Awake.
		if(!isAI)
			transform.parent.BroadcastMessage( "SetOwnerPlayer", PhotonNetwork.player, SendMessageOptions.DontRequireReceiver );
		Weapons[ currentWeaponIndex ].BroadcastMessage( "ReplyWithDesc", SendMessageOptions.DontRequireReceiver );
	}
}
