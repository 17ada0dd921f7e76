/*
 * Shows map objectives in a UI text, refreshed every frame from a stored string.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPanelController : MonoBehaviour {

	public Text txtObjectives;
	public string strMapObjective = string.Empty;
	
	void Update () {
		txtObjectives.text = strMapObjective;
	}
	
	/// <summary>
	/// Each objective is followed by a blank line. For example, ["A","B"] gives "A\n\nB\n\n".
	/// </summary>
	public void UpdateObjectiveDesc (string[] str) {
		strMapObjective = string.Empty;
		
		for (int i=0; i<str.Length; i++) {
			strMapObjective += str[i]+"\n\n";
		}
	}
	
	public void UpdateObjectiveDesc (string str) {
		strMapObjective = str;	
	}
	
	public void RespawnButton_Click () {
		
	}
	
}
