using UnityEngine;

/// <summary>
/// Chooses which camera is live and sets the shadow distance for each view. Views are picked by
/// index into cameraControllers, with the cineview controller used for outside views, and TouchTap
/// receives named taps that cycle views or reset zoom and pan. Cameras are switched by broadcasting
/// EnableCamera and DisableCamera, and each shadow array holds one distance per view index for one
/// quality level.
/// </summary>
public class CameraManager : MonoBehaviour {
	
	public int[] shadowDistance_simple;
	public int[] shadowDistance_good;
	public int[] shadowDistance_beautiful;
	public int[] shadowDistance_fantastic;
	
	public CameraController[] cameraControllers;
	
	public CameraController cineviewController;
	
	public int index;
	
	public HUDHightLightScript hudBlackDot;
	
	GameObject player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
		ActiveCamera(index);
		
    }

    void TouchTap(string source)
    {
        
		player = GameObject.FindGameObjectWithTag("Player");

        GameObject cp1 = null;
        GameObject cp2 = null;
        GameObject cp3 = null;


        cp1 = GameObject.FindGameObjectWithTag("CamPivot1");
        cp2 = GameObject.FindGameObjectWithTag("CamPivot2");
        cp3 = GameObject.FindGameObjectWithTag("CamPivot3");

        switch (source)
        {
            case "tapView":
				index++;
			
				// With outside views off, index cycles through all cameras: index 0 shows the
				// first camera and the HUD dot, and any other index hides the dot and passes that
				// index to the cineview as its mode.
				if(GlobalNetwork.isNoOutsideView){
					
					if(index >= cameraControllers.Length){
						index = 0;
					}
					
					if(index == 0){
						ActiveCamera(0);
						hudBlackDot.gameObject.SetActive(true);
					} else {
						// The cineview uses shadow entry 2, so each shadow array needs at least
						// three entries.
						ActiveShadow(2);
						DisableAllCamera();
						cineviewController.BroadcastMessage("EnableCamera");
						cineviewController.SendMessageUpwards("ExecuteMode", index);
						hudBlackDot.gameObject.SetActive(false);
					}
					
				} else {
					
					// Otherwise the taps cycle camera 0, camera 2, then the cineview:
					// ActiveCamera(2) sets index to 2, the next tap makes it 3, and -1 makes the
					// tap after that return to 0.
					if(index == 0){
						
						ActiveCamera(index);
						
					} else if(index == 1) {
						
						ActiveCamera(2);
						
					} else if(index == 3) {
						
						ActiveShadow(2);
						DisableAllCamera();
						cineviewController.BroadcastMessage("EnableCamera");
						cineviewController.SendMessageUpwards("ExecuteMode", 2);
						
						index = -1;
						
					}
				}
				
					
				break;
			case "tapZoomPan":
            
                // Each receiver is optional: missing objects are skipped, and DontRequireReceiver
                // allows objects that have no ResetZoomPan.
                if (player)
                {
                    player.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
                }


                if (cp1)
                {
                    cp1.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
                }

                if (cp2)
                {
                    cp2.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
                }

                if (cp3)
                {
                    cp3.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
                }

                ResetViewAllCamera();
				
                break;
        }
    }
	
	void ActiveShadow(int i){
		
		// Quality levels 0 and 1 match no case, so the shadow distance is left as it is.
		switch(QualitySettings.GetQualityLevel()){	
			case 2://simple
				QualitySettings.shadowDistance = shadowDistance_simple[i];
				break;
			case 3://good
				QualitySettings.shadowDistance = shadowDistance_good[i];
				break;
			case 4://beautiful
				QualitySettings.shadowDistance = shadowDistance_beautiful[i];
				break;
			case 5://fantastic
				QualitySettings.shadowDistance = shadowDistance_fantastic[i];
				break;
		}
		
	}
	
	/// <summary>
	/// Zoom and pan on the player and on all cameras are reset before switching, so the new view
	/// starts at its default angle and field of view. i must be a valid index into
	/// cameraControllers.
	/// </summary>
	public void ActiveCamera(int i){
		
		ActiveShadow(i);
		
		if(player){
            player.BroadcastMessage("ResetZoomPan", SendMessageOptions.DontRequireReceiver);
        }
		
        ResetViewAllCamera();
		
		DisableAllCamera();
		
		if(cameraControllers[i]){
			cameraControllers[i].BroadcastMessage("EnableCamera");
		}
		
		index = i;
	}
	
	public void DisableAllCamera(){
		
		foreach(CameraController c in cameraControllers){
		
			if(c){
				
				c.BroadcastMessage("DisableCamera");
				
			}
		}
		
		if(cineviewController){
			cineviewController.BroadcastMessage("DisableCamera");
		}
	}
	
	/// <summary>
	/// Pauses or resumes all audio at once through AudioListener.pause.
	/// </summary>
	public void MuteAllCamera(bool setting){
		AudioListener.pause = setting;
	}
	

    public void ResetViewAllCamera()
    {
		
        foreach (CameraController c in cameraControllers)
        {
            if (c)
            {
                c.BroadcastMessage("ResetZoom", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
	
	public void ShakeCameraInOneSecond(float val){
		
		foreach(CameraController c in cameraControllers){
			
			if(c){
				c.BroadcastMessage("ShakeCameraInOneSecond", val);
			}
		}
	}
	
	
}
