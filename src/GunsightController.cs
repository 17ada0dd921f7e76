using UnityEngine;


/// <summary>
/// Draws a gunsight texture at the screen projection of the gun-aim point, but only while the
/// camera manager shows the configured view. In Realistic difficulty the component removes itself.
/// PilotEjected deactivates its whole GameObject.
/// </summary>
public class GunsightController : MonoBehaviour {
	
	public Transform tGunAim;
	public Texture2D textureGunsight;
	public float textureWidth = 32;
	public float textureHeight = 32;
	
	public int cameraDisplayIndex = 2;
	
	/// <summary>
	/// Static, so every instance shares it. Start sets it back to true.
	/// </summary>
	public static bool isActive = true;
	private Vector3 extHUDpos;
	private float x;
	private float y;
	
	private CameraManager camManager;
	
	void Start () {
		camManager = (CameraManager)FindObjectOfType(typeof(CameraManager));
		isActive = true;
		
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic) {
			Destroy(GetComponent<GunsightController>());
		}
	}
	
	
	void OnGUI() {
		
		if (!isActive) return;
		
		if (camManager.index == cameraDisplayIndex) {
			DrawGunsight();
		}
	}
	
	
	void DrawGunsight () {
		
		extHUDpos = Camera.main.WorldToViewportPoint (tGunAim.position);
			
		// z >= 0 keeps points in front of the camera. The 0.1 to 0.9 bounds hide the sight near
		// the screen edges.
		if (extHUDpos.z >= 0 && extHUDpos.x >= 0.1f && extHUDpos.x <= 0.9f && extHUDpos.y >= 0.1f && extHUDpos.y <= 0.9f) {
			x = extHUDpos.x*Screen.width;
			// Viewport y runs bottom-up and GUI y runs top-down. For example, viewport y 0.25 on a
			// 1080-pixel screen gives 1080 - 270 = 810, and the rect is then centred on that
			// point.
			y = Screen.height - extHUDpos.y*Screen.height;
			
			if (textureGunsight) GUI.DrawTexture(new Rect(x-textureWidth/2,y-textureHeight/2,textureWidth,textureHeight), textureGunsight);
		}
	}

	
	void PilotEjected() {
		gameObject.SetActive(false);	
	}
	
}
