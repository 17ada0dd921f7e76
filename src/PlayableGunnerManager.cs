/*
 * Lets the player take over an aircraft's gun turret from the AI and aim it with touch input, and
 * draws a screen-space gunsight. SelectGunner and DeSelectGunner are received as messages and
 * switch between gunner and pilot roles: they toggle objects, reparent the turret and the camera
 * mount, change cameras and autopilot, and hand the turret to or from the AI controller. Update
 * turns input, or angles received from the network, into the yaw and pitch of the platforms.
 * SlowUpdate sends the local angles upward twice a second, and ReceiveGunTurretRotation stores the
 * remote ones. The static reticle flags are shared by every instance.
 */
using UnityEngine;

public class PlayableGunnerManager : MonoBehaviour
{
    public SimAircraftControl acfControl;
    public float yawSense = 4;
    public float pitchSense = 4;
    public Transform tCockpitCamMount;
    public Transform tGunnerCamMount;
    public GunTurretAIController gunnerTurretController;
    public bool directControl = true;
    public GameObject[] disableGOWhenActive;
    public GameObject[] enableGOWhenActive;

    Transform tYawPlatform;
    Transform tPitchPlatform;

    public float yaw = 0;
    public float pitch = 0;

    public bool act = false;
    public bool isRemote = false;
    public bool isSelected = false;
    public bool isGunsightAlwaysOn = false;
	public static bool disableGunRectile = false;
    public bool No_AI_control = false;

    Transform orgParent;

    public static bool showGunRectile=true;

    public bool ignoreResetZoomPan=false;
    public bool isMainGun=false;


    CameraManager camManager;
    CameraMountZoomPan camMount;
    CameraMountBodyMove camBodyMove;
    Transform gunnerTurretOrgParent;
    int prevCameraSet;

    float targetYaw;
    float targetPitch;


    //Gunsight texture
    public Transform tGunAim;
    public Texture2D textureGunsight;
    public float textureWidth = 32;
    public float textureHeight = 32;
    Vector3 extHUDpos;
    float x;
    float y;

    /// <summary>
    /// Resets the static reticle flags on each Awake and caches the turret's and camera mount's
    /// original parents so DeSelectGunner can put them back.
    /// </summary>
    void Awake()
    {
        showGunRectile = true; //by default, on
        disableGunRectile = false;

        gunnerTurretOrgParent = gunnerTurretController.transform.parent;


        if (tCockpitCamMount)
        {
            orgParent = tCockpitCamMount.parent;
            camMount = tCockpitCamMount.GetComponent<CameraMountZoomPan>();
            camBodyMove = tCockpitCamMount.GetComponent<CameraMountBodyMove>();
        }
    }

    // Use this for initialization
    void Start()
    {

        // Realistic difficulty turns the shared reticle off, which OnGUI honours unless
        // isGunsightAlwaysOn is set.
        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            disableGunRectile = true;
        }

        camManager = FindObjectOfType<CameraManager>();
        // The platforms come from the turret controller, so both components drive the same
        // transforms.
        tYawPlatform = gunnerTurretController.platformYaw;
        tPitchPlatform = gunnerTurretController.platformPitch;

        if (tCockpitCamMount)
        {
            // SlowUpdate reads camMount, which Awake assigns only when a cockpit camera mount
            // exists, so it is scheduled only in that case.
            InvokeRepeating("SlowUpdate", 0.5f, 0.5f);
        }

        if (No_AI_control)
        {
            gunnerTurretController.act = false;
        }
    }

    void OnDestroy()
    {

    }

    void SelectGunner()
    {

        isSelected = true;
        if (tYawPlatform)
        {
            // DeltaAngle maps the stored 0 to 360 Euler value to a signed angle, e.g. 350 becomes
            // -10, so the clamp in Update against signed turret limits works.
            yaw = Mathf.DeltaAngle(0, tYawPlatform.localEulerAngles.y);
        }
        if (tPitchPlatform)
        {
            pitch = Mathf.DeltaAngle(0, tPitchPlatform.localEulerAngles.x);
        }

        foreach (GameObject g in disableGOWhenActive)
        {
            if (g)
            {
                g.SetActive(false);
            }
        }

        foreach (GameObject g in enableGOWhenActive)
        {
            if (g)
            {
                g.SetActive(true);
            }
        }


        gunnerTurretController.transform.parent = transform; //make sure default turret rotation (when de-selecting) will not move with gunner aircraft's rotation.

        BroadcastMessage("ReplyWithDesc", SendMessageOptions.DontRequireReceiver);

        act = true;

        //Set camera pos.
        if (tCockpitCamMount)
        {
            tCockpitCamMount.parent = tGunnerCamMount;
            tCockpitCamMount.localPosition = Vector3.zero;
            tCockpitCamMount.localEulerAngles = Vector3.zero;

            camManager = FindObjectOfType<CameraManager>();
            // Remembers the active camera so DeSelectGunner can restore it.
            prevCameraSet = camManager.index;

            if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
            {
                camManager.ActiveCamera(0);
            }
            else if (isMainGun)
            {
                camManager.ActiveCamera(2);  //outside view only in arcade mode
            }
            else
            {
                camManager.ActiveCamera(0);
            }

            tCockpitCamMount.GetComponent<CameraMountZoomPan>().ignoreResetZoomPan = ignoreResetZoomPan;
            // ignoreResetZoomPan is set before the reset broadcast so the mount sees it when
            // handling ResetZoomPan.
            tCockpitCamMount.BroadcastMessage("ResetZoomPan");

            if (camBodyMove)
            {
                camBodyMove.ignoreSeatHeightIncrease = true;
            }
            
        }

        // The AI controller is stopped so it does not fight the player's aim on the same
        // platforms.
        gunnerTurretController.act = false;

        //Enable auto-pilot
        if (acfControl)
        {
            acfControl.BroadcastMessage("StartAutoPilot", SendMessageOptions.DontRequireReceiver);
        }
    }

    void DeSelectGunner()
    {
        isSelected = false;

        foreach (GameObject g in disableGOWhenActive)
        {
            if (g)
            {
                g.SetActive(true);
            }
        }

        foreach (GameObject g in enableGOWhenActive)
        {
            if (g)
            {
                g.SetActive(false);
            }
        }

        gunnerTurretController.transform.parent = gunnerTurretOrgParent; //make sure default turret rotation (when de-selecting) will not move with gunner aircraft's rotation.

        act = false;


        //Set camera pos.
        if (tCockpitCamMount)
        {

            tCockpitCamMount.parent = orgParent;
            tCockpitCamMount.localPosition = Vector3.zero;
            tCockpitCamMount.localEulerAngles = Vector3.zero;

            // An outside view that is no longer allowed falls back to camera 0.
            if (prevCameraSet == 2 && GlobalNetwork.isNoOutsideView)
            {
                prevCameraSet = 0;
            }

            if (camManager)
            {
                camManager.ActiveCamera(prevCameraSet);
            }

			

            if (camBodyMove)
            {
                camBodyMove.ignoreSeatHeightIncrease = false;
            }

        }


        // AI control comes back only when this gunner was not configured as AI-free.
        if (!No_AI_control)
        {
            gunnerTurretController.act = true;
        }

        //Disable auto-pilot
        if (acfControl)
        {
            acfControl.BroadcastMessage("StopAutoPilot", SendMessageOptions.DontRequireReceiver);
        }
    }



    void Update()
    {

        // Remote copies ease toward the last received angles at a rate of 2 per second and skip
        // clamping and input.
        if (isRemote && act)
        {

            yaw = Mathf.LerpAngle(yaw, targetYaw, Time.deltaTime * 2);
            pitch = Mathf.LerpAngle(pitch, targetPitch, Time.deltaTime * 2);

            tYawPlatform.localEulerAngles = new Vector3(0, yaw, 0);
            tPitchPlatform.localEulerAngles = new Vector3(pitch, 0, 0);

        }
        else
        {

            if (act)
            {

                if (directControl)
                {
                    // Input is added every frame and scaled by sensitivity, e.g. yaw 10 with
                    // aileron 0.5 and yawSense 4 becomes 12 before clamping.
                    yaw += AdvancedTouchControlController.aileronControl * yawSense;
                    pitch += AdvancedTouchControlController.elevatorControl * pitchSense;
                }

                // Clamps to the turret's limits, so an angle of 95 with a 90 maximum stays at 90.
                yaw = Mathf.Min(Mathf.Max(yaw, gunnerTurretController.minYawAngle), gunnerTurretController.maxYawAngle);
                pitch = Mathf.Min(Mathf.Max(pitch, gunnerTurretController.minPitchAngle), gunnerTurretController.maxPitchAngle);


                if (tYawPlatform)
                {
                    tYawPlatform.localEulerAngles = new Vector3(0, yaw, 0);
                }
                if (tPitchPlatform)
                {
                    tPitchPlatform.localEulerAngles = new Vector3(pitch, 0, 0);
                }



            }

            // While selected, gunner control is active only when pilot input is off, so the same
            // touch input steers either the plane or the gun.
            if (isSelected && acfControl != null)
            {
                act = !acfControl.enablePilotInput;
            }

        }


    }

    void SlowUpdate()
    {
        //assume camera is only placed to only one object, either gunner or pilot.
        if (act)
        {
            camMount.SendHeadAngleDataUpward = false;

            //Send pitch/yaw
            SendMessageUpwards("SendGunTurretRotation", new Vector2(pitch, yaw), SendMessageOptions.DontRequireReceiver);

        }
        else
        {
            camMount.SendHeadAngleDataUpward = true;
        }

    }

    void ReceiveGunTurretRotation(Vector2 rot)
    {
        targetYaw = rot.y;
        targetPitch = rot.x;
    }


    void OnGUI()
    {

        // Remote gunners never draw a gunsight, and the flags below hide it for difficulty, the
        // user setting or an open menu.
        if (isRemote == true)
        {
            return;
        }


        if (disableGunRectile==true && isGunsightAlwaysOn==false) 
        { return; }


        if (showGunRectile == false)
        {
            return;
        }

        if (MenuManager.menuManagerActive)
        {
            return;
        }

        if (act && tGunAim != null)
        {
            // The viewport point has x and y from 0 to 1 with the origin at the bottom left, and
            // negative z when the point is behind the camera.
            extHUDpos = Camera.main.WorldToViewportPoint(tGunAim.position);


            // Drawn only in front of the camera and inside the central 10 to 90 percent of the
            // screen.
            if (extHUDpos.z >= 0 && extHUDpos.x >= 0.1f && extHUDpos.x <= 0.9f && extHUDpos.y >= 0.1f && extHUDpos.y <= 0.9f)
            {
                x = extHUDpos.x * Screen.width;
                // GUI coordinates start at the top left, so y is flipped; viewport (0.5, 0.25) on
                // 1920x1080 gives x 960, y 810, and a 32x32 sight drawn from (944, 794).
                y = Screen.height - (extHUDpos.y * Screen.height);

                if (textureGunsight)
                {
                    GUI.DrawTexture(new Rect(x - (textureWidth * .5f), y - (textureHeight * .5f), textureWidth, textureHeight), textureGunsight);
                }

            }

        }
    }


    void PilotEjected()
    {
        // Deactivates the whole gunner object when the pilot ejects.
        gameObject.SetActive(false);
    }

}
