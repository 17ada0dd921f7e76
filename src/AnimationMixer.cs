/*
 * Drives an aircraft model's Animation clips from control inputs and state toggles, mostly by
 * setting clip time directly instead of playing the clips. Start puts every needed clip in blend
 * mode at speed zero. Update then maps elevator, aileron, rudder, throttle, flaps, steering,
 * suspension and swing-wing values onto clip time through animateTarget. One-shot parts such as
 * gear, hook or canopy are started by the public toggle methods through PlayAnimationToggle with a
 * signed speed. Each frame, animationLimitControl stops those clips at either end. When isRemote
 * is set, Update stops right after those limit checks.
 */
using UnityEngine;

public class AnimationMixer : MonoBehaviour
{
	public Rigidbody acfRig;

	public float elevatorSense = -20f;

	public float aileronSense = -20f;

	public float rudderSense = 10f;

	private float elevatorSmooth = 10f;

	private float aileronSmooth = 10f;

	public Animation target;

	public SimAircraftControl aircraftControl;

	public SimAircraft aircraft;

	public bool isRemote;

	public bool hasGear;

	public bool hasFlaps;

	public bool hasAirbrakes;

	public bool hasCanopy;

	public bool hasRudder = true;

	public bool hasSteering;

	public bool hasHook;

	public bool hasWings;

	public bool hasSwingWings;

	public bool hasBombBay;

	public bool hasSpoilers;

	public bool autoRetractSwingWingsWhenPark = true;

	public string aniHookName = "hook";

	public string aniWingsName = "wings";

	public string aniBombBayDoor = "bombDoors";

	private float aircraftSpd = 1f;

	public float swingWingsPos = 1f;

	public float swingWingsMaxPos = 1f;

	public float swingWings_full_extend_spd = 150f;

	public float swingWings_full_retract_spd = 250f;

	public bool canopyOpen = true;

	public bool gearDown = true;

	public string[] suspensionClipNames;

	public SuspensionAnimator[] suspensionAnimators;

	private bool enableSteering = true;

	public bool hookDown;

	public float inputElevator;

	public float inputAileron;

	public float inputRud;

	public float inputThrottle;

	public float inputFlapsSetting;

	public float ouSteering;

	private void Start()
	{
		this.prepareAnimation("elevator", AnimationBlendMode.Blend);
		this.prepareAnimation("aileron", AnimationBlendMode.Blend);
		this.prepareAnimation("throttle", AnimationBlendMode.Blend);
		if (this.hasRudder)
		{
			this.prepareAnimation("rudder", AnimationBlendMode.Blend);
		}
		if (this.hasGear)
		{
			this.prepareAnimation("gear", AnimationBlendMode.Blend);
		}
		if (this.hasHook)
		{
			this.prepareAnimation(this.aniHookName, AnimationBlendMode.Blend);
		}
		if (this.hasFlaps)
		{
			this.prepareAnimation("flaps", AnimationBlendMode.Blend);
		}
		if (this.hasAirbrakes)
		{
			this.prepareAnimation("airbrakes", AnimationBlendMode.Blend);
		}
		if (this.hasCanopy)
		{
			this.prepareAnimation("canopy", AnimationBlendMode.Blend);
		}
		if (this.hasSpoilers)
		{
			this.prepareAnimation("spoilers", AnimationBlendMode.Blend);
		}
		if (this.hasBombBay)
		{
			this.prepareAnimation(this.aniBombBayDoor, AnimationBlendMode.Blend);
		}
		if (this.hasWings || this.hasSwingWings)
		{
			this.prepareAnimation(this.aniWingsName, AnimationBlendMode.Blend);
		}
		if (this.hasSteering)
		{
			this.prepareAnimation("steering", AnimationBlendMode.Blend);
		}
		for (int i = 0; i < this.suspensionClipNames.Length; i++)
		{
			this.prepareAnimation(this.suspensionClipNames[i], AnimationBlendMode.Blend);
		}
		// Halved once here, so the Inspector value is twice the sensitivity actually used for the
		// rudder clip.
		this.rudderSense *= 0.5f;
		// A remote instance runs the full local Update path for its first 5 seconds, and LateStart
		// then restores isRemote.
		if (this.isRemote)
		{
			this.isRemote = false;
			base.Invoke("LateStart", 5f);
		}
	}

	private void LateStart()
	{
		this.isRemote = true;
	}

	private void DisableSteering()
	{
		this.enableSteering = false;
	}

	private void EnableSteering()
	{
		this.enableSteering = true;
	}

	private void Update()
	{
		if (this.hasFlaps)
		{
			// Flaps map inverted: with sensitivity 10, a setting of 0.75 gives a target time of (1
			// - 0.75) * 10 = 2.5 seconds, clamped to the clip length.
			this.animateTarget("flaps", 10f, 1.5f, 1f - this.inputFlapsSetting, false);
		}
		if (this.hasGear)
		{
			this.animationLimitControl("gear");
		}
		if (this.hasCanopy)
		{
			this.animationLimitControl("canopy");
		}
		if (this.hasHook)
		{
			this.animationLimitControl(this.aniHookName);
		}
		if (this.hasAirbrakes)
		{
			this.animationLimitControl("airbrakes");
		}
		if (this.hasBombBay)
		{
			this.animationLimitControl(this.aniBombBayDoor);
		}
		// Remote aircraft stop here, so only the toggled clips above are kept in range; inputs,
		// suspension and wings are not animated for them.
		if (this.isRemote)
		{
			return;
		}
		if (this.hasSpoilers)
		{
			this.animationLimitControl("spoilers");
		}
		if (this.hasWings && !this.hasSwingWings)
		{
			this.animationLimitControl(this.aniWingsName);
		}
		// suspensionClipNames is indexed by the animator index, so it must hold at least as many
		// entries as suspensionAnimators.
		for (int i = 0; i < this.suspensionAnimators.Length; i++)
		{
			this.animateTarget(this.suspensionClipNames[i], 10f, 10f, this.suspensionAnimators[i].suspensionOutput, false);
		}
		if (!this.hasWings && this.hasSwingWings)
		{
			float wingsTarget;
			if (this.canopyOpen && this.autoRetractSwingWingsWhenPark)
			{
				wingsTarget = this.swingWingsMaxPos;
			}
			else
			{
				// Maps airspeed linearly between the two speeds: with 150 and 250, a speed of 200
				// gives 0.5. Below 150 the ratio goes negative, and animateTarget clamps the clip
				// time to 0.
				float speedRatio = (this.acfRig.velocity.magnitude - this.swingWings_full_extend_spd) / (this.swingWings_full_retract_spd - this.swingWings_full_extend_spd);
				wingsTarget = Mathf.Min(speedRatio, this.swingWingsMaxPos);
			}
			// The 0.1 factor makes the wings sweep slowly toward the target instead of following
			// speed changes at once.
			this.swingWingsPos = Mathf.Lerp(this.swingWingsPos, wingsTarget, Time.deltaTime * 0.1f);
			this.animateTarget(this.aniWingsName, 10f, 10f, this.swingWingsPos, false);
		}
		if (this.aircraft)
		{
			// Floored at 1 here, then reduced by 15 and floored at 2 further below, so the
			// divisions by aircraftSpd never see zero; a ground speed of 40 becomes 25.
			this.aircraftSpd = Mathf.Max(this.aircraft.fwdGndspeed, 1f);
		}
		if (this.aircraftControl)
		{
			this.inputElevator = this.aircraftControl.inputEle;
			this.inputAileron = this.aircraftControl.inputAil;
			this.inputRud = this.aircraftControl.inputRud;
			this.inputThrottle = this.aircraftControl.inputThrottle;
		}
		this.animateTarget("elevator", this.elevatorSense, this.elevatorSmooth, this.inputElevator, true);
		this.animateTarget("aileron", this.aileronSense, this.aileronSmooth, this.inputAileron, true);
		this.animateTarget("throttle", 10f, 10f, this.inputThrottle, false);
		this.aircraftSpd = Mathf.Max(this.aircraftSpd - 15f, 2f);
		if (!this.enableSteering)
		{
			this.inputRud = 0f;
		}
		if (this.hasRudder)
		{
			if (this.hasSteering)
			{
				if (this.aircraft)
				{
					if (this.aircraftSpd > 10f)
					{
						this.animateTarget("rudder", this.rudderSense, this.rudderSense, this.inputRud, true);
					}
					else
					{
						// At low speed the rudder uses ouSteering from the previous frame as its
						// sensitivity, which ties its throw to the steering gain.
						this.animateTarget("rudder", this.ouSteering, 10f, this.inputRud, true);
					}
				}
				else
				{
					this.animateTarget("rudder", 10f, 10f, this.inputRud, true);
				}
				if (this.aircraftControl == null)
				{
					this.animateTarget("steering", 4f, 10f, this.inputRud, true);
				}
			}
			else
			{
				// Without nose steering the rudder throw shrinks with speed: sensitivity 30 /
				// aircraftSpd gives 15 at the floor of 2 and 1 at 30.
				this.animateTarget("rudder", 30f / this.aircraftSpd, 10f, this.inputRud, true);
			}
		}
		if (this.hasSteering && this.aircraftControl != null)
		{
			// Steering gain also falls with speed: 15 / 2 = 7.5 at the floor and 0.5 at 30.
			// Smoothing 100 makes the clip follow almost immediately.
			this.ouSteering = 15f / this.aircraftSpd;
			this.animateTarget("steering", this.ouSteering, 100f, this.inputRud, true);
		}
	}

	public void CanopyOpenAni(bool status, float speed)
	{
		UnityEngine.Debug.Log("CloseCanopy");
		if (this.hasCanopy)
		{
			this.PlayAnimationToggle("canopy", speed, status);
		}
		if (this.hasWings && !this.hasSwingWings)
		{
			this.PlayAnimationToggle(this.aniWingsName, speed, status);
		}
		this.canopyOpen = status;
	}

	/// <summary>
	/// status true means gear up and plays the clip backward toward time 0; gearDown is updated
	/// even when the aircraft has no gear clip.
	/// </summary>
	public void GearUp(bool status, float speed)
	{
		if (this.hasGear)
		{
			this.PlayAnimationToggle("gear", speed, !status);
		}
		this.gearDown = !status;
	}

	public void HookUp(bool status, float speed)
	{
		if (this.hasHook)
		{
			this.PlayAnimationToggle(this.aniHookName, speed, !status);
		}
		this.hookDown = !status;
	}

	public void BombBayOpen(bool status, float speed)
	{
		if (this.hasBombBay)
		{
			this.PlayAnimationToggle(this.aniBombBayDoor, speed, !status);
		}
	}

	public void FlapsUp(bool status, float speed)
	{
		if (this.hasFlaps)
		{
			this.PlayAnimationToggle("flaps", speed, !status);
		}
	}

	public void AirbrakeDeploy(bool status, float speed)
	{
		if (this.hasAirbrakes)
		{
			this.PlayAnimationToggle("airbrakes", speed, status);
		}
	}

	public void SpoilersDeploy(bool status, float speed)
	{
		if (this.hasSpoilers)
		{
			this.PlayAnimationToggle("spoilers", speed, status);
		}
	}

	/// <summary>
	/// A negative speed plays the clip backward; animationLimitControl in Update stops it once its
	/// time leaves the clip range.
	/// </summary>
	public void PlayAnimationToggle(string clipName, float speed, bool reverse)
	{
		if (reverse)
		{
			speed = -speed;
		}
		this.target[clipName].speed = speed;
		this.target.Blend(clipName);
	}

	/// <summary>
	/// Speed zero freezes the clip so its time can be set by hand while it stays in the blend.
	/// </summary>
	private void prepareAnimation(string animationName, AnimationBlendMode blend)
	{
		this.target[animationName].blendMode = blend;
		this.target.Blend(animationName);
		this.target[animationName].speed = 0f;
	}

	/// <summary>
	/// Directional inputs are centred on the clip midpoint: for a 2-second clip, input 0 gives 1
	/// second, and input 0.05 with sensitivity -20 gives 0. The result is clamped to [0, length]
	/// and approached by a Lerp weighted by deltaTime * smooth, so a larger smooth responds faster.
	/// </summary>
	private void animateTarget(string clipName, float sens, float smooth, float controlInput, bool directional)
	{
		float targetTime;
		if (directional)
		{
			targetTime = controlInput * sens + this.target[clipName].length / 2f;
		}
		else
		{
			targetTime = controlInput * sens;
		}
		if (targetTime < 0f)
		{
			targetTime = 0f;
		}
		if (targetTime > this.target[clipName].length)
		{
			targetTime = this.target[clipName].length;
		}
		this.target[clipName].time = Mathf.Lerp(this.target[clipName].time, targetTime, Time.deltaTime * smooth);
	}

	/// <summary>
	/// Clamps the time into [0, length] and zeroes speed, ending a toggle animation at whichever
	/// end it reached.
	/// </summary>
	private void animationLimitControl(string clipName)
	{
		if (this.target[clipName].time < 0f)
		{
			this.target[clipName].speed = 0f;
			this.target[clipName].time = 0f;
		}
		if (this.target[clipName].time > this.target[clipName].length)
		{
			this.target[clipName].speed = 0f;
			this.target[clipName].time = this.target[clipName].length;
		}
	}
}
