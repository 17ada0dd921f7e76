using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static SensorTests;

// The AI pilot's manoeuvres: take-off, waypoints, dive, level, roll, loop, barrel roll.
// The aircraft have no airfoils: the tests move the bodies and read what the actions set on the
// autopilot and controls, and what they report upward.
public class AiManoeuvreTests
{
	// What the aircraft above an action hears from it.
	public class Heard : MonoBehaviour
	{
		public List<string> got = new List<string>();
		void ActionCompleted() { got.Add("Completed"); }
		void ToggleGear() { got.Add("Gear"); }
	}

	// An AI aircraft (root > "Plane": Rigidbody, SimAircraft, AI autopilot, controls) over sea and
	// ground, flying with its autopilot on.
	static SimPlaneAutoPilot Plane(Vector3 pos, Vector3 velocity)
	{
		Host.Reset();
		Global.playOnlineMode = false;
		SeaAndGround();
		GameObject root = new GameObject("AI");
		root.SetActive(false);
		GameObject plane = Child(root, "Plane");
		SimAircraft acf = Aircraft(plane, pos, 0f);
		acf.myRigid.velocity = velocity;
		SimPlaneAutoPilot ap = plane.AddComponent<SimPlaneAutoPilot>();
		ap.simAircraft = acf;
		ap.simAircraftControl = Controls(plane);
		ap.isAI = true;
		plane.AddComponent<Heard>();
		root.SetActive(true);
		root.BroadcastMessage("StartAutoPilot");    // as the AI's ActionController does
		Host.Run(0.6f);
		Assert.True(ap.activate_auto_pilot);
		return ap;
	}

	static T Action<T>(SimPlaneAutoPilot ap, string name) where T : MonoBehaviour
	{
		GameObject go = Child(ap.gameObject, name);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static List<string> Got(SimPlaneAutoPilot ap)
	{
		return ap.GetComponent<Heard>().got;
	}

	static void Attitude(SimPlaneAutoPilot ap, float pitchUp, float bank)
	{
		ap.transform.rotation = Quaternion.Euler(-pitchUp, 0f, 0f) * Quaternion.Euler(0f, 0f, bank);
	}

	[Fact]
	public void TakeOffClimbsOutRaisesTheGearOnceAndHandsOverToTheClimb()
	{
		SimPlaneAutoPilot ap = Plane(new Vector3(0f, 2f, 0f), Vector3.zero);
		ap.simAircraft.myRigid.velocity = new Vector3(0f, 20f, 80f);
		float start = ap.simAircraft.altitude;
		AIPlane pilot = ap.gameObject.AddComponent<AIPlane>();
		GameObject brainGo = Child(ap.gameObject, "Brain");
		brainGo.SetActive(false);
		ActionController brain = pilot.brain = brainGo.AddComponent<ActionController>();
		GameObject takeOffGo = Child(brainGo, "TakeOff");
		takeOffGo.SetActive(false);
		ActionTakeOff takeOff = takeOffGo.AddComponent<ActionTakeOff>();
		takeOff.aircraft = ap.simAircraft;
		takeOff.autopilot = ap;
		takeOff.controls = ap.simAircraftControl;
		brain.pilotActions = new[] { takeOffGo, Child(brainGo, "Climb") };
		brain.pilotActions[1].SetActive(false);
		brainGo.SetActive(true);

		Host.Run(1.5f);    // off the ground: gear up, steeper climb to 150 m over the start + 100
		Assert.Equal(1f, ap.simAircraftControl.inputThrottle);
		Assert.Equal(1000f, ap.setAirSpeed);
		Assert.Equal(start + 250f, ap.setASL, 1);
		Assert.Equal(50f, ap.verticalSpeedLimit);
		Assert.Equal(new[] { "Gear" }, Got(ap));

		Host.Run(5.5f);    // 140 m up: still taking off
		Assert.True(takeOffGo.activeSelf);
		Host.Run(8f);    // 150 m up passed, then up to 3 + 4 s
		Assert.False(takeOffGo.activeSelf);
		Assert.Equal(1, brain.brainActionIndex);
		Assert.True(brain.pilotActions[1].activeSelf);
		Assert.Equal(new[] { "Gear" }, Got(ap));
	}

	[Fact]
	public void WayPointsAreFlownInTurnAtTheirHeightAndCappedSpeed()
	{
		SimPlaneAutoPilot ap = Plane(new Vector3(0f, 500f, 0f), Vector3.zero);
		ActionWayPoint wp = Action<ActionWayPoint>(ap, "WayPoint");
		wp.autopilot = ap;
		wp.aircraft = ap.simAircraft;
		wp.control = ap.simAircraftControl;
		wp.cruiseSpeed = 100f;
		Transform ahead = new GameObject("WP0").transform;
		ahead.position = new Vector3(1000f, 800f, 5000f);    // ahead, on the right
		Transform back = new GameObject("WP1").transform;
		back.position = new Vector3(-2000f, 1200f, 0f);
		wp.SetActionWaypoint(new[] { ahead, back });
		wp.gameObject.SetActive(true);

		Host.Run(10.2f);    // set up after 10 s
		Assert.Same(ahead, wp.currentWP);
		Assert.Equal(800f, ap.setASL, 1);
		Assert.True(ap.setBankAngle < 0f);    // banking right
		Assert.Equal(100f, ap.setAirSpeed);   // the cruise speed caps the 176 ± 50 target

		ap.simAircraft.myRigid.velocity = new Vector3(0f, 0f, 150f);    // 1500 m capture radius
		ap.transform.position = ahead.position - new Vector3(0f, 0f, 1400f);
		Host.Step();
		Host.Step();
		Assert.Same(back, wp.currentWP);
		Host.Run(4.1f);    // steering follows 0 to 4 s later
		Assert.Equal(1200f, ap.setASL, 1);
		Assert.True(ap.setBankAngle > 0f);    // now turning back to the left

		ap.transform.position = back.position + new Vector3(0f, 0f, 1000f);
		Host.Step();
		Host.Step();
		Assert.Same(ahead, wp.currentWP);    // and round again
	}

	[Fact]
	public void DiveRollAndLevelSetTheAutopilotAndReportWhenDone()
	{
		SimPlaneAutoPilot ap = Plane(new Vector3(0f, 3000f, 0f), new Vector3(0f, 0f, 150f));
		ActionDive dive = Action<ActionDive>(ap, "Dive");
		dive.autopilot = ap;
		dive.aircraft = ap.simAircraft;
		dive.control = ap.simAircraftControl;
		dive.reportCompleted = true;
		dive.gameObject.SetActive(true);
		Assert.Equal(2000f, ap.setASL, 1);
		Assert.Equal(45f, ap.maxPitchAngle);
		Assert.False(ap.enable_AutoThrottle);
		Host.Run(0.5f);
		Assert.Equal(1f, ap.simAircraftControl.inputThrottle);
		Assert.True(dive.gameObject.activeSelf);
		ap.transform.position = new Vector3(0f, 1999f, 0f);    // 1000 m down
		Host.Run(0.2f);
		Assert.False(dive.gameObject.activeSelf);
		Assert.True(ap.enable_AutoThrottle);
		Assert.Equal(150f, ap.setAirSpeed, 1);
		Assert.Equal(new[] { "Completed" }, Got(ap));

		ActionRoll roll = Action<ActionRoll>(ap, "Roll");
		roll.autopilot = ap;
		roll.aircraft = ap.simAircraft;
		roll.timeMin = 3.5f;
		roll.timeMax = 4f;
		roll.minBankAngle = 60f;
		roll.maxBankAngle = 80f;
		roll.pullElevator = true;
		roll.reportCompleted = true;
		roll.gameObject.SetActive(true);
		Assert.InRange(ap.setBankAngle, 60f, 80f);
		Assert.Equal(ap.setBankAngle, ap.maxBankAngle);
		Assert.False(ap.enableElevatorControl);    // the elevator is left to the pull
		Host.Run(3.1f);    // pulled up after 3 s
		Assert.True(roll.gameObject.activeSelf);
		Assert.Equal(ap.simAircraft.altitude + 2000f, ap.setASL, 0);
		Host.Run(1f);    // stopped after 3.5 to 4 s
		Assert.False(roll.gameObject.activeSelf);
		Assert.Equal(0f, ap.setBankAngle);
		Assert.Equal(20f, ap.maxBankAngle);
		Assert.True(ap.enableElevatorControl);
		Assert.Equal(2, Got(ap).Count);

		ActionLevel level = Action<ActionLevel>(ap, "Level");
		level.autopilot = ap;
		level.aircraft = ap.simAircraft;
		level.glideMode = true;
		level.reportCompleted = true;
		ap.setBankAngle = 30f;
		level.gameObject.SetActive(true);    // one shot
		Assert.False(level.gameObject.activeSelf);
		Assert.Equal(0f, ap.setBankAngle);
		Assert.Equal(ap.simAircraft.altitude, ap.setASL);
		Assert.False(ap.enableElevatorControl);    // gliding
		Assert.Equal(3, Got(ap).Count);
	}

	// Pulls the plane round a loop in 15° steps; gives the angle at which the loop action ended.
	static float PullRound(SimPlaneAutoPilot ap, ActionLoop loop)
	{
		for (float theta = 0f; theta <= 360f; theta += 15f)
		{
			ap.transform.rotation = Quaternion.Euler(-theta, 0f, 0f);
			Host.Run(0.3f);
			if (!loop.gameObject.activeSelf)
				return theta;
		}
		return -1f;
	}

	[Fact]
	public void LoopGoesOverTheTopAndAFullLoopRoundTheBackBeforeLevelling()
	{
		SimPlaneAutoPilot ap = Plane(new Vector3(0f, 3000f, 0f), new Vector3(0f, 0f, 250f));
		ActionLoop loop = Action<ActionLoop>(ap, "Loop");
		loop.autopilot = ap;
		loop.aircraft = ap.simAircraft;
		loop.reportComplete = true;
		loop.gameObject.SetActive(true);
		Assert.Equal(180f, ap.maxPitchAngle);
		Assert.Equal(180f, ap.maxBankAngle);
		Assert.Equal(13000f, ap.setASL, 1);
		Assert.Equal(345f, PullRound(ap, loop));    // back within 20° of level, upright
		Assert.Equal(ap.simAircraft.altitude, ap.setASL);
		Assert.Equal(10f, ap.maxPitchAngle);
		Assert.Equal(new[] { "Completed" }, Got(ap));

		loop.halfLoop = true;
		loop.gameObject.SetActive(true);
		Assert.Equal(165f, PullRound(ap, loop));    // inverted over the top, 20° above level or less

		ap.simAircraft.myRigid.velocity = new Vector3(0f, 0f, 150f);    // too slow
		Host.Step();
		loop.gameObject.SetActive(true);
		Assert.False(loop.gameObject.activeSelf);
		Assert.Equal(3, Got(ap).Count);
	}

	[Fact]
	public void BarrelRollPullsRollsAndRecoversThroughItsRollActionsAndTimesOutAfter20s()
	{
		SimPlaneAutoPilot ap = Plane(new Vector3(0f, 3000f, 0f), new Vector3(0f, 0f, 250f));
		// the roll actions the barrel roll picks from: 1 left, 2 right, 0 and 3 idle
		GameObject rollsGo = Child(ap.gameObject, "Rolls");
		rollsGo.SetActive(false);
		ActionController rolls = rollsGo.AddComponent<ActionController>();
		rolls.pilotActions = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			rolls.pilotActions[i] = Child(rollsGo, "Roll" + i);
			rolls.pilotActions[i].SetActive(false);
			if (i == 1 || i == 2)
			{
				ActionRoll r = rolls.pilotActions[i].AddComponent<ActionRoll>();
				r.autopilot = ap;
				r.aircraft = ap.simAircraft;
				r.bankAngle = i == 1 ? 150f : -150f;
			}
		}
		rollsGo.SetActive(true);
		ActionBarrelRoll barrel = Action<ActionBarrelRoll>(ap, "BarrelRoll");
		barrel.auto = ap;
		barrel.aircraft = ap.simAircraft;
		barrel.control = ap.simAircraftControl;
		barrel.ac = rolls;

		barrel.gameObject.SetActive(true);
		Host.Run(0.3f);
		Assert.False(ap.enable_AutoThrottle);
		Assert.Equal(0f, ap.simAircraftControl.inputThrottle);
		Assert.Equal(0, rolls.brainActionIndex);
		Attitude(ap, 55f, 0f);
		Host.Run(0.3f);
		Assert.False(ap.enableElevatorControl);
		Assert.Contains(rolls.brainActionIndex, new[] { 1, 2 });
		Assert.Equal(rolls.brainActionIndex == 1 ? 150f : -150f, ap.setBankAngle);
		Attitude(ap, 30f, 100f);
		Host.Run(0.3f);
		Attitude(ap, 0f, 10f);
		Host.Run(0.3f);    // wings back near level: elevator back, rolls idle, done 1 s later
		Assert.True(ap.enableElevatorControl);
		Assert.Equal(3, rolls.brainActionIndex);
		Assert.Equal(0f, ap.setBankAngle);
		Assert.True(barrel.gameObject.activeSelf);
		Host.Run(1.1f);
		Assert.False(barrel.gameObject.activeSelf);
		Assert.True(ap.enable_AutoThrottle);
		Assert.Equal(new[] { "Completed" }, Got(ap));

		// a later barrel roll that never gets its nose up runs its own full 20 s
		Host.Run(3f);
		barrel.gameObject.SetActive(true);
		Host.Run(19.5f);
		Assert.True(barrel.gameObject.activeSelf);
		Host.Run(0.6f);
		Assert.False(barrel.gameObject.activeSelf);
		Assert.Equal(2, Got(ap).Count);

		ap.simAircraft.myRigid.velocity = new Vector3(0f, 0f, 150f);    // too slow
		Host.Step();
		barrel.gameObject.SetActive(true);
		Assert.False(barrel.gameObject.activeSelf);
		Assert.True(ap.enable_AutoThrottle);
		Assert.Equal(3, Got(ap).Count);
	}
}
