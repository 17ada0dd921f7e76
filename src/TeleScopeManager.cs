/*
 * Switches between the scene's main camera and this object's own camera to act as a zoomed sight.
 * Awake registers this object with the advanced touch controller and picks the optical sight
 * panel. Start disables the sight camera and zeroes the gunners' yaw sensitivity after saving it.
 * Turning the scope on swaps which camera is enabled, shows the bomb-sight panel, hides the gun
 * reticle and restores the saved yaw; turning it off reverses those steps. While active, Update
 * follows the main camera's field of view, aims at the bombardier's aim spot, and closes the scope
 * if the camera manager's index changes.
 */
using UnityEngine;

public class TeleScopeManager : MonoBehaviour {

	public bool act;
	public int opticalSight_index;

	private CameraManager camMan;
	private Transform t;

	private BasicTouchControlManager basicTouch;
	private AdvancedTouchControlController advTouch;

    public PlayableGunnerManager aimTrimmingGunner;
    public PlayableGunnerManager aimTrimmingGunner2;

	public PlayerBombardierComputer bombardierComp;

    private float _yawSense;
    private float _yawSense2;

	// Use this for initialization
	void Awake () {
		camMan = FindObjectOfType<CameraManager>();
		basicTouch = FindObjectOfType<BasicTouchControlManager>();
		advTouch = FindObjectOfType<AdvancedTouchControlController>();
		advTouch.teleScopeController = this.gameObject;
        basicTouch.ActivateOpticalSight(opticalSight_index);
		gameObject.AddComponent<CameraLayerCulling>();
	}
	
	void Start () {
		// The MainCamera tag lets Camera.main return this camera once it is enabled; it starts
		// disabled so the existing main camera stays in use.
		GetComponent<Camera>().tag = "MainCamera";
		GetComponent<Camera>().enabled = false;
		t = transform;
		camMan = FindObjectOfType<CameraManager>();

        // The saved sensitivity is put back only while the scope is on, so the gunners cannot yaw
        // their aim outside the sight view.
        if (aimTrimmingGunner)
        {
            _yawSense = aimTrimmingGunner.yawSense;
            aimTrimmingGunner.yawSense = 0f;
        }

        if (aimTrimmingGunner2)
        {
            _yawSense2 = aimTrimmingGunner2.yawSense;
            aimTrimmingGunner2.yawSense = 0f;
        }
	}
	
	private void tapViewScope()
	{
		// The current index is recorded so Update's index check reacts only to a later camera
		// change, not to this toggle.
		prev_cam_index = camMan.index;
		act = !act;
		TurnOn_Scope(act);
	}

    private void TurnOn_Scope(bool status)
    {
        if (status)
        {
			CameraMountZoomPan.telescopeHeadTurnSense = 0.25f;

            // The current main camera is kept before it is disabled, because the off branch
            // re-enables it and Update copies its field of view.
            prevMainCam = Camera.main;
            Camera.main.enabled = false;

            GetComponent<Camera>().enabled = true;

            if (basicTouch)
            {
                basicTouch.panelBombSight.SetActive(true);
            }

            PlayableGunnerManager.showGunRectile = false;

            if (aimTrimmingGunner)
            {
                aimTrimmingGunner.yawSense = _yawSense;
                if (GlobalGamePlay.enableAIM_gyro_Control == 1)
                {
                    aimTrimmingGunner.directControl = true;
                }
            }

            if (aimTrimmingGunner2)
            {
                aimTrimmingGunner2.yawSense = _yawSense2;
                if (GlobalGamePlay.enableAIM_gyro_Control == 1)
                {
                    aimTrimmingGunner2.directControl = true;
                }
            }
            
        }
        else
        {
			CameraMountZoomPan.telescopeHeadTurnSense = 1f;

			GetComponent<Camera>().enabled = false;
			if (prevMainCam) {
				prevMainCam.enabled = true;
			}
            
            if (basicTouch)
            {
                basicTouch.panelBombSight.SetActive(false);
            }

            PlayableGunnerManager.showGunRectile = true;

            if (aimTrimmingGunner)
            {
                aimTrimmingGunner.yawSense = 0f;
                aimTrimmingGunner.directControl = false;
            }

            if (aimTrimmingGunner2)
            {
                aimTrimmingGunner2.yawSense = 0f;
                aimTrimmingGunner2.directControl = false;
            }
        }
    }

    private Camera prevMainCam;
	private int prev_cam_index;

	void Update () {
		if (act)        
        {
            // If the camera manager switches view while the scope is on, the scope toggles itself
            // off.
            if (camMan.index != prev_cam_index)
            {
                tapViewScope();
            }
            prev_cam_index = camMan.index;

            // The squared ratio narrows the sight more than the main view: main FOV 60 gives
            // 60*0.6 = 36, FOV 30 gives 9, and FOV 80 gives 64, which is clamped to 40.
            GetComponent<Camera>().fieldOfView = Mathf.Clamp(prevMainCam.fieldOfView * (prevMainCam.fieldOfView / 100f), 0, 40f);
            
			if(bombardierComp){
				// Above 20 AGL the sight aims at the bomb aim spot with a 5 to 30000 clip range;
				// lower down the 49999 to 50000 range makes it render almost nothing.
				if(bombardierComp.acf.altitudeAGL > 20){
					t.LookAt(bombardierComp.tAimSpot);
					GetComponent<Camera>().nearClipPlane = 5f;
					GetComponent<Camera>().farClipPlane = 30000f;
				}else{
					GetComponent<Camera>().nearClipPlane = 49999f;
					GetComponent<Camera>().farClipPlane = 50000f;
				}
			}

		}
	}
	
	private void OnEnable () 
	{
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic && bombardierComp != null) {
			bombardierComp.gameObject.SetActive(true);
		}
		advTouch.btnViewScope.gameObject.SetActive(true);
	}

	void OnDisable () {

		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic && bombardierComp != null) {
			bombardierComp.gameObject.SetActive(false);
		}
		// The scope is forced off and the index is resynced, so a later enable starts from the
		// closed state.
		prev_cam_index = camMan.index;
        act = false;
        TurnOn_Scope(false);
		if (advTouch.btnViewScope) {
			advTouch.btnViewScope.gameObject.SetActive (false);
		}
	}

	void OnDestroy()
	{
		// Restores the normal head-turn sensitivity in case the object is destroyed while the
		// scope is on.
		CameraMountZoomPan.telescopeHeadTurnSense = 1f;
		if (advTouch.btnViewScope) {
			advTouch.btnViewScope.gameObject.SetActive (false);
		}
	}

}
