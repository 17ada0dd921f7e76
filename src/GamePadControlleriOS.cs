/*
 * Keeps a single persistent gamepad controller: the first instance claims the static Instance in
 * Awake and survives scene loads, while any later instance destroys its own object. It also holds
 * the cursor speed and the per-axis sensitivities.
 */
using UnityEngine;

public class GamePadControlleriOS : MonoBehaviour
{
	public GamePadCursorController gamePadCursor;
	public GamePadMainGamePlayController gamePadMainGamePlay;

	public static float cursorSpdFactor = 0.004f;
	private float throttleSense = 0.02f;
	private float elevatorSense = 0.8f;
	private float aileronsSense = 0.6f;
	private float rudderSense = 0.5f;
	private float elevatorTrimSense = 0.025f;
	private float aileronTrimSense = 0.025f;

	private int _connectedControllerId = -1;
	private bool _isExtendedProfileController;


	private static GamePadControlleriOS instance;
	public static GamePadControlleriOS Instance{ get { return instance; } }
	
	void Awake ()
	{
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		} else {
			instance = this;
		}
		DontDestroyOnLoad (gameObject);
	}
}
