using UnityEngine;

/// <summary>
/// Beside TerrainLoader on the GameManager's object: once the terrain is in, loads the selected
/// mission prefab from Resources at missionPath plus Global.SelectedMissionPrefabName, places it at
/// the GameManager's origin and sends it MissionStart.
/// </summary>
public class MissionLoader : MonoBehaviour {

	public string missionPath;
	public GameObject mission;

	void OnTerrainLoadCompleted()
	{
		mission = (GameObject)Instantiate(Resources.Load(missionPath + Global.SelectedMissionPrefabName));
		mission.transform.parent = transform;
		mission.transform.localPosition = Vector3.zero;
		mission.BroadcastMessage("MissionStart", SendMessageOptions.DontRequireReceiver);
	}
}
