/*
 * Moves a fuel needle in proportion to the remaining internal fuel. It also shows or hides a scene
 * object named "txtFuel" according to a network setting. The needle eases toward its target
 * instead of jumping, and an optional second needle copies its world rotation.
 */
using UnityEngine;

public class FUEL : MonoBehaviour
{
	public SimFuelConsumption fuelCons;
	public Transform tNeedle;
	public Transform tNeedle1;
	public bool isReverse;
	private float angle;
	public float maxFuel_lbs = 7000f;
	public float maxAngle = 320f;
	public string pivot = "Z";
	private GameObject fuelDisplay;
	public float conversionFactor = 2.2f;
	public int numTank = 1;

	private void Start()
	{
		this.fuelDisplay = GameObject.Find("txtFuel");
		if (this.fuelDisplay)
		{
			if (GlobalNetwork.isNoFuelDisplay)
			{
				this.fuelDisplay.SetActive(false);
			}
			else
			{
				this.fuelDisplay.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Turns the display back on when this gauge is destroyed, so a hidden readout does not stay
	/// hidden.
	/// </summary>
	private void OnDestroy()
	{
		if (this.fuelDisplay)
		{
			this.fuelDisplay.SetActive(true);
		}
	}

	private void Update()
	{
		// Fuel times conversionFactor, split per tank, as a fraction of maxFuel_lbs times
		// maxAngle: 1000 × 2.2 / 1 / 7000 × 320 ≈ 100.6 degrees.
		this.angle = this.fuelCons.currentIntFuel * this.conversionFactor / this.numTank / this.maxFuel_lbs * this.maxAngle;
		if (this.angle > this.maxAngle)
		{
			this.angle = this.maxAngle;
		}
		if (this.isReverse)
		{
			this.angle = -this.angle;
		}
		if (this.pivot == "X")
		{
			// The target is an absolute angle, not added to a stored resting angle. LerpAngle
			// closes deltaTime × 5 of the gap each frame and takes the shorter way round.
			this.tNeedle.localEulerAngles = new Vector3(Mathf.LerpAngle(this.tNeedle.localEulerAngles.x, this.angle, Time.deltaTime * 5f), this.tNeedle.localEulerAngles.y, this.tNeedle.localEulerAngles.z);
		}
		else if (this.pivot == "Y")
		{
			this.tNeedle.localEulerAngles = new Vector3(this.tNeedle.localEulerAngles.x, Mathf.LerpAngle(this.tNeedle.localEulerAngles.y, this.angle, Time.deltaTime * 5f), this.tNeedle.localEulerAngles.z);
		}
		else if (this.pivot == "Z")
		{
			this.tNeedle.localEulerAngles = new Vector3(this.tNeedle.localEulerAngles.x, this.tNeedle.localEulerAngles.y, Mathf.LerpAngle(this.tNeedle.localEulerAngles.z, this.angle, Time.deltaTime * 5f));
		}
		if (this.tNeedle1)
		{
			this.tNeedle1.rotation = this.tNeedle.rotation;
		}
	}
}
