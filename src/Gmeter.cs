/*
 * Measures G load from how far a physics-driven weight hangs down in local space. The value is
 * smoothed, clamped and published globally, and it turns a needle and shakes the main camera above
 * 1 G. The weight stays disabled for the first 5 seconds. The PilotEjected and Explode messages
 * stop measuring and hold the published load at zero.
 */
using UnityEngine;

public class Gmeter : MonoBehaviour
{
	public Transform tweight;
	public float GLoad;
	public Transform tNeedle;
	public bool isReverse;
	private float angle;
	public float g;
	public float maxAngle = 228.855f;
	public float maxG = 5f;
	public float minG = -2f;
	public bool act = true;
	public string pivot = "Z";

	private void Awake()
	{
		this.tweight.gameObject.SetActive(false);
		base.Invoke("EnableWeight", 5f);
	}

	private void EnableWeight()
	{
		this.tweight.gameObject.SetActive(true);
		this.tweight.GetComponent<Rigidbody>().mass = 0.75f;
	}

	private void PilotEjected()
	{
		this.act = false;
	}

	private void Update()
	{
		if (!this.act)
		{
			GlobalGameSession.gLoad = 0f;
			return;
		}
		this.GLoad = -this.tweight.localPosition.y;
		this.g = Mathf.Lerp(this.g, this.GLoad, Time.deltaTime);
		this.g = Mathf.Min(this.g, this.maxG);
		this.g = Mathf.Max(this.g, this.minG);
		GlobalGameSession.gLoad = this.g;
		if (this.tNeedle)
		{
			// The angle is linear, with maxG at maxAngle: g 5 gives 228.855 degrees, and g -2
			// gives about -91.5.
			this.angle = this.g / this.maxG * this.maxAngle;
			if (this.isReverse)
			{
				this.angle = -this.angle;
			}
			if (this.pivot == "Z")
			{
				this.tNeedle.localEulerAngles = new Vector3(0f, 0f, this.angle);
			}
			else if (this.pivot == "Y")
			{
				this.tNeedle.localEulerAngles = new Vector3(0f, this.angle, 0f);
			}
			else if (this.pivot == "X")
			{
				this.tNeedle.localEulerAngles = new Vector3(this.angle, 0f, 0f);
			}
		}
		if (this.g > 1f && this.act)
		{
			Camera.main.BroadcastMessage("ShakeCameraInOneSecond", Mathf.Abs(this.g) * 0.0002f, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Explode()
	{
		this.act = false;
	}
}
