// Stand-in for the Unity engine: Input (keys, axes, mouse, touches, accelerometer) read from state the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
	}

	public static class Input
	{
		// A held button and the frames in which it went down and up.
		class ButtonState
		{
			public bool held;
			public int downFrame = -1, upFrame = -1;
		}

		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<KeyCode, ButtonState> keys = new Dictionary<KeyCode, ButtonState>();
		static Touch[] touchList = new Touch[0];
		static Vector3 mouse, accel;

		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return accel; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		static ButtonState State(KeyCode key)
		{
			ButtonState s;
			if (!keys.TryGetValue(key, out s))
				keys[key] = s = new ButtonState();
			return s;
		}

		public static bool GetKey(KeyCode key) { return State(key).held; }
		public static bool GetMouseButtonDown(int button) { return State(KeyCode.Mouse0 + button).downFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return State(KeyCode.Mouse0 + button).upFrame == Time.frameCount; }

		// host side: a change made between frames is seen in the next frame (Down/Up for that frame only).
		public static void SetKey(KeyCode key, bool down)
		{
			ButtonState s = State(key);
			if (s.held == down)
				return;
			s.held = down;
			if (down)
				s.downFrame = Time.frameCount + 1;
			else
				s.upFrame = Time.frameCount + 1;
		}

		// host side
		public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
		// host side
		public static void SetMousePosition(Vector3 position) { mouse = position; }
		// host side
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		// host side
		public static void SetAcceleration(Vector3 value) { accel = value; }
		// host side: the touches of the coming frames, until changed.
		public static void SetTouches(params Touch[] list) { touchList = list == null ? new Touch[0] : (Touch[])list.Clone(); }
	}
}
