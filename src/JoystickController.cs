/*
 * An on-screen drag joystick. The handle follows the pointer within a square range around its
 * start position. Output is the offset divided by that range, so each axis lies in [-1, 1].
 * Releasing the pointer recentres the handle and zeroes the output.
 */
using UnityEngine;


public class JoystickController : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IDragHandler {
	
	public float MovementRange = 100;
	private Vector3 m_StartPos;
	private Transform t;
	private float scale = 1.0f;
	public Vector2 output = Vector2.zero;
	
	
	
	
	
	// Use this for initialization
	void Start () {
			t = transform;
			m_StartPos = t.position;
	
		// The range is scaled against a 1024-pixel-wide reference. On a 2048-pixel screen, a range
		// of 100 becomes 200.
		scale = Screen.width / 1024.0f;
		MovementRange = MovementRange * scale;
	}
	
	/// <summary>
	/// Output is cleared whenever the object is re-enabled, so a stale deflection does not carry
	/// over.
	/// </summary>
	void OnEnable () {
		output = Vector2.zero;
	}
	
	#region Implementation of IDragHandler
 
	// called when our joystick is dragged...
	public void OnDrag(UnityEngine.EventSystems.PointerEventData data)
		{
			var newPos = Vector3.zero;
			
			// The offset is truncated to whole pixels before clamping. A 150-pixel drag with range
			// 100 clamps to 100, giving an output of 1.
			int deltaX = (int)(data.position.x - m_StartPos.x);
			newPos.x = Mathf.Clamp(deltaX, -MovementRange, MovementRange);
			
			int deltaY = (int)(data.position.y - m_StartPos.y);
			newPos.y = Mathf.Clamp(deltaY, -MovementRange, MovementRange);
		
			
			t.position = newPos + m_StartPos;
			
			output = new Vector2 (newPos.x/MovementRange, newPos.y/MovementRange);
			
		}
 
		#endregion
 
		#region Implementation of IPointerUpHandler
 
		/// <summary>
		/// Releasing the pointer also zeroes the output, so readers see no deflection once the
		/// touch ends.
		/// </summary>
		public void OnPointerUp(UnityEngine.EventSystems.PointerEventData data)
		{
			// return to home position...
			t.position = m_StartPos;
			output = Vector2.zero;
		}
 
		#endregion
 
		#region Implementation of IPointerDownHandler
 
		public void OnPointerDown(UnityEngine.EventSystems.PointerEventData data)
		{
			// do nothing here...
		}
 
		#endregion
}
