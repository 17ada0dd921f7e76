/*
 * Switches the touch interface between aircraft, gunner, vehicle, spectator and empty modes, and
 * forwards spectator and chat button presses as TouchTap messages. SetControlMode records the mode
 * in a static field, hides the bomb sight and resets the advanced touch control before enabling
 * the parts each mode uses. It also sets the radar radius and camera zoom-out factors, which are
 * shared through static fields. Start shows the chat button only online and refreshes the score
 * text every 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicTouchControlManager : MonoBehaviour
{
	private void Awake()
	{
		this.advTouchControl.gameObject.SetActive(false);
	}

	private void Start()
	{
		if (PhotonNetwork.offlineMode)
		{
			this.buttonChat.gameObject.SetActive(false);
		}
		else
		{
			this.buttonChat.gameObject.SetActive(true);
		}
		base.InvokeRepeating("SlowUpdate", 2f, 2f);
	}

	public void SetControlMode(BasicTouchControlManager.ControlMode controlMode)
	{
		this.panelBombSight.SetActive(false);
		BasicTouchControlManager.currentControlMode = controlMode;
		// Always switched off first, so modes that use it are re-initialized through the matching
		// Init call after activation.
		this.advTouchControl.gameObject.SetActive(false);
		switch (controlMode)
		{
		case BasicTouchControlManager.ControlMode.AIRCRAFT:
			this.buttonNextAircraft.gameObject.SetActive(false);
			this.buttonNextGND.gameObject.SetActive(false);
			this.advTouchControl.gameObject.SetActive(true);
			this.advTouchControl.InitAircraftControlMode();
			this.flirScreen.gameObject.SetActive(true);
			HUDHightLightScript.radarRadiusFactor = 1f;
			CameraFreeMode.zoomOutRange_Factor = 1f;
			return;
		case BasicTouchControlManager.ControlMode.STATIC_GUN:
			this.buttonNextAircraft.gameObject.SetActive(false);
			this.buttonNextGND.gameObject.SetActive(false);
			this.advTouchControl.gameObject.SetActive(true);
			this.advTouchControl.InitGunnerControlMode();
			this.flirScreen.gameObject.SetActive(true);
			HUDHightLightScript.radarRadiusFactor = 0.5f;
			CameraFreeMode.zoomOutRange_Factor = 1f;
			return;
		// NONE leaves the camera zoom factor at whatever the previous mode set.
		case BasicTouchControlManager.ControlMode.NONE:
			this.buttonNextAircraft.gameObject.SetActive(false);
			this.buttonNextGND.gameObject.SetActive(false);
			this.advTouchControl.gameObject.SetActive(false);
			this.flirScreen.gameObject.SetActive(false);
			HUDHightLightScript.radarRadiusFactor = 1f;
			return;
		case BasicTouchControlManager.ControlMode.SPECTATOR:
			this.buttonNextAircraft.gameObject.SetActive(true);
			this.buttonNextGND.gameObject.SetActive(true);
			this.advTouchControl.gameObject.SetActive(false);
			this.flirScreen.gameObject.SetActive(false);
			HUDHightLightScript.radarRadiusFactor = 1f;
			CameraFreeMode.zoomOutRange_Factor = 1f;
			return;
		// VEHICLE leaves the next-target buttons as they were and narrows the zoom-out range to a
		// tenth.
		case BasicTouchControlManager.ControlMode.VEHICLE:
			this.advTouchControl.gameObject.SetActive(true);
			this.advTouchControl.InitVehicleMode();
			this.flirScreen.gameObject.SetActive(true);
			HUDHightLightScript.radarRadiusFactor = 0.5f;
			CameraFreeMode.zoomOutRange_Factor = 0.1f;
			return;
		default:
			return;
		}
	}

	public void ButtonViewNextPlayer()
	{
		if (this.goSpectator)
		{
			this.goSpectator.BroadcastMessage("TouchTap", "tapViewNextPlayer", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ButtonViewPrevPlayer()
	{
		if (this.goSpectator)
		{
			this.goSpectator.BroadcastMessage("TouchTap", "tapViewPrevPlayer", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ButtonChat()
	{
		if (this.chatBraretia)
		{
			this.chatBraretia.BroadcastMessage("TouchTap", "tapChat", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ActivateOpticalSight(int index)
	{
		for (int i = 0; i < this.opticalSights.Length; i++)
		{
			this.opticalSights[i].SetActive(false);
		}
		// index must be within opticalSights; all sights are turned off first, so only this one
		// shows.
		this.opticalSights[index].SetActive(true);
	}

	private void SlowUpdate()
	{
		this.textSCORE.text = GlobalGameSession.total_score().ToString();
	}

	public AdvancedTouchControlController advTouchControl;

	public GameObject flirScreen;

	public Button buttonRecorderResume;

	public Button buttonRecorderPause;

	public Button buttonNextAircraft;

	public Button buttonNextGND;

	public Button buttonChat;

	/// <summary>
	/// Static, so other code can read the mode last set on any instance.
	/// </summary>
	public static BasicTouchControlManager.ControlMode currentControlMode = BasicTouchControlManager.ControlMode.AIRCRAFT;

	public GameObject panelBombSight;

	[HideInInspector]
	public GameObject goSpectator;

	public GameObject chatBraretia;

	public GameObject[] opticalSights;

	public Text textSCORE;

	public enum ControlMode
	{
		AIRCRAFT,
		STATIC_GUN,
		NONE,
		SPECTATOR,
		VEHICLE
	}
}
