/*
 * Turns health updates into random loss of control surfaces and restores them on repair.
 * HealthUpdate rolls a chance against health, picks a part and calls PlaneDamageSync.
 * PlaneDamageSync marks the part damaged, clears its airfoil on aircraftControl, broadcasts
 * ControlSurfaceDamage for each render and tells the network layer. ControlSurfaceDamage hides a
 * render, drops a physics copy and attaches smoke. RePair relies on the airfoils cached in Start
 * to put every surface back and destroys the stored smoke.
 */
using UnityEngine;
using System.Collections;

public class SimPlaneDamageControlSystem : MonoBehaviour
{
	public GameObject damageSmokePrefab;
	public SimAircraftControl aircraftControl;
	/// <summary>
	/// Visual parts for each surface. Each non-null entry is hidden and replaced by a falling copy
	/// when its surface is damaged, and re-enabled on repair.
	/// </summary>
	public GameObject[] ail_left_renders;
	public GameObject[] ail_right_renders;
	public GameObject[] ele_renders;
	public GameObject[] rud_renders;

	public bool isAI;
	public bool isLeftAilDamaged;
	public bool isRightAilDamaged;
	public bool isElevatorDamaged;
	public bool isRudderDamaged;
	public bool isCanopyDamaged;
	
	/// <summary>
	/// Airfoils cached from aircraftControl at Start. PlaneDamageSync nulls the live references, so
	/// these copies are the only way RePair can restore them.
	/// </summary>
	private SimAirfoil ail_left;
	private SimAirfoil ail_right;
	private SimAirfoil ele_left;
	private SimAirfoil rudder;
	private StatTextManager statsText;
	/// <summary>
	/// Smoke objects spawned by ControlSurfaceDamage, kept so RePair can destroy them.
	/// </summary>
	private System.Collections.ArrayList smokeObjectArrayList = new System.Collections.ArrayList ();

	public bool testRepair = false;

	void SetAIAircraft () 
	{
		isAI = true;
	}
	
	void Start () 
	{
		statsText = GameObject.FindObjectOfType<StatTextManager>();
		if (aircraftControl) {
					/* store the control surfaces so that if one of them is damaged, we can 
		     * destroy the airfoil on the control and then put it back.
		     */
			ail_left = aircraftControl.ailLeft;
			ail_right = aircraftControl.ailRight;
			ele_left = aircraftControl.eleLeft;
			rudder = aircraftControl.rudder;
		}
	}

	/// <summary>
	/// Damage is rolled only when a uniform value in [0, 75) exceeds health, so health 75 or more
	/// never breaks a part. For example, health 30 gives about a 60% chance, since 45 of the 75
	/// units lie above it.
	/// </summary>
	void HealthUpdate (float health) {
		float heathRandom = Random.Range (0.0f, 75.0f);
		if (heathRandom > health) {
			// Gives 1 to 7: each of LeftAil, RightAil and Rudder has 2 chances in 7, and 7 breaks
			// nothing. Elevator is never picked here.
			int rand = Random.Range (1,8); // this maximum value is the number of cases, not inclusive
			switch (rand) {
			case 1:
				PlaneDamageSync("LeftAil");
				break;
			case 2:
				PlaneDamageSync("LeftAil");
				break;
			case 3:
				PlaneDamageSync("RightAil");
				break;
			case 4:
				PlaneDamageSync("RightAil");
				break;
			case 5:
				PlaneDamageSync("Rudder");
				break;
			case 6:
				PlaneDamageSync("Rudder");
				break;
			case 7:
				break;
			}
			// Checked after every roll that passes, so an AI pilot ejects once both ailerons are
			// gone, whichever order they were lost in.
			if (aircraftControl.ailRight == null && aircraftControl.ailLeft == null)
				if (isAI)
					BroadcastMessage("EjectNow");
		}
	}

	/* if the control surface for partName is 
	 * already damaged, ignore the message.
	 */
	void PlaneDamageSync(string partName)
    {
		// Empty until the switch picks a set, so a part this script doesn't own (a wing synced from
		// SimPlaneDamage) breaks no surface; the sync is still sent.
		GameObject[] renders = new GameObject[0];
		// Stays empty for a part name that no case matches, so the HUD gets an empty line for it.
		string hudMSG = string.Empty;
		switch (partName)
		{
		case "LeftAil":
			// The early return also skips the network sync, so each surface is broken and synced
			// at most once until RePair clears its flag.
			if (isLeftAilDamaged)
				return;
			isLeftAilDamaged = true;
			renders = ail_left_renders;
			if (aircraftControl)
			{
				// Nulling the airfoil on the control system is what takes the surface out of the
				// flight model. Start keeps the reference for RePair.
				aircraftControl.ailLeft = null;
			}
			hudMSG = "Left aileron damaged!";
			break;
		case "RightAil":
			if (isRightAilDamaged)
				return;
			isRightAilDamaged = true;
			renders = ail_right_renders;
			if (aircraftControl)
			{
				aircraftControl.ailRight = null;
			}
			hudMSG = "Right aileron damaged!";
			break;
		case "Elevator":
			if (isElevatorDamaged) 
				return;
			isElevatorDamaged = true;
			renders = ele_renders;
			if (aircraftControl)
			{
				aircraftControl.eleLeft = null;
			}
			hudMSG = "Elevator damaged!";
			break;
		case "Rudder":
			if (isRudderDamaged)
				return;
			isRudderDamaged = true;
			renders = rud_renders;
			if (aircraftControl)
			{
				aircraftControl.rudder = null;
			}
			hudMSG = "Rudder damaged!";
			break;
		}

		// this falls away the control surface when it's damaged
		foreach ( GameObject renderModel in renders )
		{
			if ( renderModel != null )
				BroadcastMessage("ControlSurfaceDamage", renderModel);
		}

		// this syncs the damaging to the other players
		SendMessageUpwards("PlaneDamageSyncNET", partName, SendMessageOptions.DontRequireReceiver);
		
		// Only the human player's HUD shows the message. statsText comes from FindObjectOfType in
		// Start.
		if (!GlobalNetwork.isNoHUD && !isAI && aircraftControl != null)
			statsText.AddText(hudMSG);
    }
	
	IEnumerator ControlSurfaceDamage(GameObject controlGO)
	{
		// The random delay of 0.1 to 2 seconds staggers the pieces when several renders break
		// together.
		yield return new WaitForSeconds(Random.Range(0.1f, 2.0f));
		controlGO.SetActive(false);
		
		// The copy is made while controlGO is inactive, so it starts inactive and is set active
		// only after PartBreakOff has set it up.
		GameObject dummy = Instantiate(controlGO, 
                    						controlGO.transform.position, 
											controlGO.transform.rotation) as GameObject;
		
		// lossyScale is the world scale. The copy has no parent, so this keeps it the same size as
		// the part it replaces.
		dummy.transform.localScale = controlGO.transform.lossyScale;
		// The plane's current velocity is passed in, so the piece starts out moving with the
		// aircraft.
		Utils.PartBreakOff(dummy, 50.0f, GetComponent<Rigidbody>().velocity);
		dummy.SetActive (true);
		
		if (damageSmokePrefab)
		{
			GameObject damageSmoke =(GameObject) Instantiate (damageSmokePrefab, controlGO.transform.position, controlGO.transform.rotation);
			damageSmoke.transform.parent = transform;
			damageSmoke.transform.position = controlGO.transform.position;
			// Parenting to the plane and then scaling the local offset by 0.1 moves the smoke to a
			// tenth of the way from the plane's origin to the part.
			damageSmoke.transform.localPosition = 0.1f * damageSmoke.transform.localPosition;
			damageSmoke.transform.localEulerAngles = controlGO.transform.localEulerAngles;
			smokeObjectArrayList.Add(damageSmoke);
		}
	}
	
	/// <summary>
	/// Clears every damage flag, shows all renders and restores the cached airfoils, so later hits
	/// can break surfaces again.
	/// </summary>
	void RePair() {
		isLeftAilDamaged = false;
		isRightAilDamaged = false;
		isElevatorDamaged = false;
		isRudderDamaged = false;
		isCanopyDamaged = false;
		foreach (GameObject part in ail_left_renders) {
			part.SetActive(true);
		}
		foreach (GameObject part in ail_right_renders) {
			part.SetActive(true);
		}
		foreach (GameObject part in ele_renders) {
			part.SetActive(true);
		}
		foreach (GameObject part in rud_renders) {
			part.SetActive(true);
		}
		if (aircraftControl) {
			aircraftControl.ailLeft = ail_left;
			aircraftControl.ailRight = ail_right;
			aircraftControl.eleLeft = ele_left;
			aircraftControl.rudder = rudder;
		}
		for (int i=0; i < smokeObjectArrayList.Count; i++) 
		{
			GameObject smokeObject = (GameObject)smokeObjectArrayList[i];
			Destroy( smokeObject );
		}
		smokeObjectArrayList.Clear();
	}
}
