using UnityEngine;

/// <summary>
/// Turns screen touches into pan and pinch-zoom values that camera mounts read each frame: AdjDelta
/// for a one-finger drag and zoomMagnitude for a two-finger pinch. Finger counts, and the pointer
/// up and down events, come from UITestPointerOver, which is pointed at this object so it calls
/// Pt_Up and Pt_Down here. After a pinch, panning stays locked until one finger is released plus
/// 0.25 seconds, and a quick second tap resets the mount's zoom and pan.
/// </summary>
public class CameraZoomPanTouchController : MonoBehaviour {


    public UITestPointerOver pointOver;

    float rotateSpeed = 200f;

    float zoomSpeed = -30f;

    public Vector3 AdjDelta;

    bool isLocking;

    Vector3 prev_mousePos;
    float prevClickTime;

    public float zoomMagnitude;

    public GameObject cameraMountController;
	
	// Use this for initialization
	void Start () {
		
	
		pointOver.eventReceiver = this.gameObject;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(pointOver.fingerCount == 2){
            AdjDelta = Vector3.zero;

            isLocking = true;

            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition / Screen.height;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition / Screen.height;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            zoomMagnitude = (prevTouchDeltaMag - touchDeltaMag) * zoomSpeed;
        }
        else if (pointOver.fingerCount == 0 || pointOver.fingerCount > 1 || isLocking)
        {
            zoomMagnitude = 0f;
            AdjDelta = Vector3.zero;

        }
		else{
			
            Touch t = Input.GetTouch(pointOver.activeTouchIndex);
				
			Vector3 v3 = t.deltaPosition;
					
			// Horizontal drag counts double: a swipe across the full screen width gives 400, and a
			// swipe up the full height gives 200.
			AdjDelta = new Vector3((2) * rotateSpeed * v3.x/ Screen.width,  rotateSpeed * v3.y/ Screen.height);
		}
		
		
		
	}
	
	public void Pt_Up(UnityEngine.EventSystems.PointerEventData eventData){
		
		if(pointOver.fingerCount == 1)
        {
            zoomMagnitude = 0f;
            AdjDelta = Vector3.zero;
            // The delay keeps the finger still on screen from panning the view right after a pinch
            // ends.
            Invoke("UnlockPan", 0.25f);
        }
		
		
	}

    void UnlockPan()
    {
        isLocking = false;
    }
	
	public void Pt_Down(UnityEngine.EventSystems.PointerEventData eventData){
		
		
		
		// A press within 0.25 seconds of the last recorded press broadcasts the reset and does not
		// record a new time.
		if((Time.time - prevClickTime) < 0.25f && pointOver.fingerCount == 1){
			
            if (cameraMountController)
            {
                cameraMountController.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
            }
		} else {
			
			prevClickTime = Time.time;
			
		}
		
		
	}
}
