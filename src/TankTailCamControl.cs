using UnityEngine;

/// <summary>
/// Aims the turret from this camera only while it is the active camera and the gunner is not in
/// direct control.
/// </summary>
public class TankTailCamControl : MonoBehaviour 
{
	public CameraMountZoomPan camMountRef;
	public GameObject myPlayer;
	Transform tLooker;
	CameraManager camManager;
	CameraMountZoomPan camMountLocal;
    public PlayableGunnerManager turretGunnerManager;
    public bool autoMoveToRoot;
    public Transform turretAimSpot;

    bool slerping_turret_flag;
    public float _yawSense = 5;

	void Start () 
	{
        //initialize by creating and positioning a "look at" reference transform
		tLooker = new GameObject().transform;
		// A child at zero local pose, so its local angles are relative to the player.
		tLooker.parent = myPlayer.transform;
		tLooker.localPosition = Vector3.zero;
		tLooker.localEulerAngles = Vector3.zero;
		tLooker.name = "tLooker";
        
        //fetch the main camerManager from the scene
		camManager = FindObjectOfType<CameraManager>();

        //fetch this camera zoom and pan component
		camMountLocal = GetComponent<CameraMountZoomPan>();        

        //set the turret to remote control mode
        turretGunnerManager.directControl = false;
	}

    void OnEnable()
    {
        if(autoMoveToRoot)
        {
            // Unparented so the camera no longer follows its parent's transform.
            transform.parent = null;
        }
    }

	public int myCamera_index;
    float pitch;
	void Update ()
	{
        //remove this camera once its player is gone
        if (myPlayer == null)
        {
            // Destroy takes effect at frame end. The rest of Update still runs, and tLooker is
            // checked because it goes with the player.
            Destroy(gameObject);
        }

        //apply camera logic only when the camera is active
		if(camManager.index == myCamera_index && !turretGunnerManager.directControl)
		{
            if (tLooker)
            {
                tLooker.LookAt(turretAimSpot);
                pitch = tLooker.localEulerAngles.x;

                // 350 becomes -10.
                if (pitch > 180) //translate back into -180 to 180 value
                {
                    pitch = pitch - 360;
                }

                // Yaw eases toward the look direction at _yawSense per second. Pitch is set
                // directly below and keeps its last value if tLooker is gone.
                turretGunnerManager.yaw = Mathf.LerpAngle(
                    turretGunnerManager.yaw, tLooker.localEulerAngles.y, Time.deltaTime * _yawSense);
            }

            //hard set the pitch
            turretGunnerManager.pitch = pitch;
		}
        
	}
}
