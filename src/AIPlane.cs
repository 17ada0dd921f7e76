using UnityEngine;

/// <summary>
/// The AI pilot's brain above the Action* objects. It picks the running pilot action through
/// brain.brainActionIndex from the completion messages the actions send upward: take-off, climb,
/// patrol; a patrol turns into an attack when the radar sees a target; a missile launch warning
/// starts a defence, which returns to the attack. Only the running action's completion counts,
/// since switching actions also disables (and so "completes") the one before.
/// </summary>
public class AIPlane : MonoBehaviour
{
	public ActionController brain;
	public ActionTrackTarget trackAction;
	public SimRadar radar;
	public int takeOffAction = 0;
	public int climbAction = 1;
	public int patrolAction = 2;
	public int attackAction = 3;
	public int defendAction = 4;
	public float checkInterval = 2f;

	void Start()
	{
		InvokeRepeating("SlowUpdate", checkInterval, checkInterval);
	}

	void SlowUpdate()
	{
		// A radar that is off (one on the attack action itself) can only look by attacking.
		if (brain.brainActionIndex == patrolAction && radar && (!radar.isActiveAndEnabled || radar.targetListCount > 0))
		{
			brain.brainActionIndex = attackAction;
		}
	}

	void Completed(int action, int next)
	{
		if (brain.brainActionIndex == action)
		{
			brain.brainActionIndex = next;
		}
	}

	void OnTakeOffCompleted() { Completed(takeOffAction, climbAction); }
	void OnClimbCompleted() { Completed(climbAction, patrolAction); }
	void OnActionTrackCompleted() { Completed(attackAction, patrolAction); }
	void OnDefendCompleted() { Completed(defendAction, attackAction); }

	void RWR_Vector_LAUNCH(Vector3 relPos)
	{
		if (brain.brainActionIndex != takeOffAction)
		{
			brain.brainActionIndex = defendAction;
		}
	}

	void SetSkillIndex(float skill)
	{
		if (trackAction)
		{
			trackAction.skillFactor = skill;
		}
	}
}
