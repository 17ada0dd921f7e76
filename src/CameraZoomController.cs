using UnityEngine;

public class CameraZoomController : MonoBehaviour {
	
	/// <summary>
	/// Shared by all instances. Other scripts write to it, and it is clamped to 20..90 every frame.
	/// </summary>
	public static float currentFOV;
	
	public static float defaultFOV = 60;
    public static float maxFOV = 90f;
    public static float minFOV = 20f;
	
	public Camera childCamera;

    public Camera childCamera1;
	
	// Use this for initialization
	void Start () {

        // The setting is stored as a fraction: 0.6 gives 60°.
        defaultFOV = GlobalGraphics.fieldOfView * 100f;
        currentFOV = defaultFOV;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		currentFOV = Mathf.Clamp(currentFOV, minFOV, maxFOV);

        GetComponent<Camera>().fieldOfView = currentFOV;
		
		if(childCamera){
			childCamera.fieldOfView = currentFOV;
		}

        if (childCamera1)
        {
            childCamera1.fieldOfView = currentFOV;
        }

	}
	
	// Called by name through GamePadMainGamePlayController's SetFOV broadcast to the main camera.
	void SetFOV(float fov){
		currentFOV = fov;
	}
	
	public bool allowResetZoom = true;

    /// <summary>
    /// Called by name through CameraManager's ResetZoom broadcast; allowResetZoom can turn it off.
    /// </summary>
    private void ResetZoom()
    {
        if (allowResetZoom)
        {

            GetComponent<Camera>().fieldOfView = currentFOV = defaultFOV;

        }

    }
}
