using UnityEngine;

/// <summary>
/// Switches to a free fly-away view once both the mount script and the smooth follow have no
/// target, checked once a second after a two-second delay. The camera then sits on a child of a
/// pivot left where the camera was, and as the pivot grows the camera moves away while still facing
/// it.
/// </summary>
public class CameraFreeMode : MonoBehaviour {

    public CameraMountScript mountScript;

    public SmoothFollowCSharp smoothFollow;

    public static float zoomOutRange_Factor = 1.0f;


    Transform tEndPos, tAttachPos;

    float zoomOutRange = 500f;

    public bool _status;
	
	void Start () {


        tEndPos = new GameObject().transform;
        tEndPos.parent = null;
        tEndPos.localPosition = Vector3.zero;
        tEndPos.name = "tEndPos_TailCameraFreeMode";

        tAttachPos = new GameObject().transform;
        tAttachPos.parent = tEndPos;
        // The pivot has no rotation, so this local offset becomes a world offset of (s, s, 0) when
        // the pivot's scale is s.
        tAttachPos.localPosition = new Vector3(1f, 1f, 0);
        tAttachPos.name = "tAttachPos";

        InvokeRepeating("SlowUpdate", 2, 1);

	
	}

    void SlowUpdate()
    {

        if (mountScript.mountPoint == null && smoothFollow.target == null)
        {

            if (!_status)
            {
                // Runs once on entering free mode; _status stays set until a target comes back.
                FindObjectOfType<BasicTouchControlManager>().SetControlMode(BasicTouchControlManager.ControlMode.NONE);
                _status = true;
                tEndPos.position = transform.position;
                tEndPos.localScale = new Vector3(1f, 1f, 0);
            }
        }
        else
        {

            _status = false;

        }

    }
	
	void Update () {


        if (_status)
        {

            float z = zoomOutRange_Factor * zoomOutRange;

            // Eases the pivot scale toward 500 times zoomOutRange_Factor at 0.2 per second, so the
            // camera drifts away slowly.
            tEndPos.localScale = Vector3.Lerp(tEndPos.localScale, new Vector3(z, z, z), Time.deltaTime * 0.2f);

            transform.position = tAttachPos.position;
            transform.LookAt(tEndPos);


        }

	
	}
}
