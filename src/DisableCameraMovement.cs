/*
 * Each frame turns the rotate and pinch camera scripts off while the blocking panel or chat panel
 * is shown or the static flag is set, and back on otherwise.
 */
using UnityEngine;

public class DisableCameraMovement : MonoBehaviour
{
	/// <summary>
	/// Static so other scripts can set it without a reference; TeamGenerator clears it on exit.
	/// </summary>
	public static bool disableCameraMovement = false;

	public RotateCamera rotateScript;
	public PinchZoom pinchScript;
	public GameObject UnclickablePanel;
	public GameObject chatUIPanel;

	void Update ()
	{

		if (UnclickablePanel.activeSelf || chatUIPanel.activeSelf || disableCameraMovement) 
		{
			DisableCameraScript ();

		} else
		{
			EnableCameraScript ();
		}


	}

	public void EnableCameraScript()
	{
		rotateScript.enabled = true;
		pinchScript.enabled = true;
	}

	public void DisableCameraScript()
	{
		rotateScript.enabled = false;
		pinchScript.enabled = false;
	}
}
