using UnityEngine;

/// <summary>
/// Shares targets among AI aircraft of the same teamID. targetEngaging is what this aircraft's
/// tracking action engages. On sendMessage("checkEngage") from it, the teammates are counted and
/// the target engaged by the nearest engaging teammate (or null) goes back down as TeamEngaging.
/// </summary>
public class AITeamWork : MonoBehaviour
{
	public string teamID;
	public int teamMateCount;
	public GameObject targetEngaging;

	void sendMessage(string msg)
	{
		if (msg == "checkEngage")
		{
			CheckEngage();
		}
	}

	void CheckEngage()
	{
		teamMateCount = 0;
		GameObject teamTarget = null;
		float minDist = Mathf.Infinity;
		foreach (AITeamWork mate in FindObjectsOfType<AITeamWork>())
		{
			if (mate == this || mate.teamID != teamID)
			{
				continue;
			}
			teamMateCount++;
			float dist = Vector3.Distance(transform.position, mate.transform.position);
			if (mate.targetEngaging != null && dist < minDist)
			{
				minDist = dist;
				teamTarget = mate.targetEngaging;
			}
		}
		BroadcastMessage("TeamEngaging", teamTarget, SendMessageOptions.DontRequireReceiver);
	}
}
