/*
 * Spawn-location picker. Each time it is enabled, it rebuilds one row for each active
 * SpawnLocation that matches the player's vehicle type and side, shows the map, and prompts when
 * nothing is chosen. A row click moves the map camera there and stores the location's spot-name
 * prefix in the static spawnLocation_prefix. In Realistic difficulty the list is skipped and the
 * spawn button is pressed at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpawnPanelController : MonoBehaviour
{
    public GameObject spawnLocationItem_prefab;
    public SpawnLocation[] spawnLocations;

    public Transform listItemPanel;
    public MapCameraController mapCamController;
    /// <summary>
    /// Being static, the choice survives disabling and re-enabling the panel; it is cleared in
    /// Awake, in OnDestroy and when the vehicle type changes.
    /// </summary>
    public static string spawnLocation_prefix = string.Empty;

    public UnityEngine.UI.Button btnSpawn;
    public UnityEngine.UI.Text txtDesc;

    public string previousType = string.Empty;

    private void Awake()
    {
        spawnLocation_prefix = string.Empty;
        txtDesc.text = "Default Location";
    }

    private void OnDestroy()
    {
        spawnLocation_prefix = string.Empty;
    }

    private void OnEnable()
    {
        if (Global.PlayerAircraftType != previousType)
        {
            spawnLocation_prefix = string.Empty;
            txtDesc.text = "Default Location";
        }
        previousType = Global.PlayerAircraftType;

        // For aa, infantry, naval and tank types, a stored prefix containing "airstart" is dropped
        // back to the default location.
        if (Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.aa.ToString().ToLower() ||
            Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.infantry.ToString().ToLower() ||
            Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.naval.ToString().ToLower() ||
            Global.PlayerAircraftType.ToLower() == AircraftInfo.AircraftType.tank.ToString().ToLower())
        {
            if (spawnLocation_prefix.ToLower().Contains("airstart"))
            {
                spawnLocation_prefix = string.Empty;
                txtDesc.text = "Default Location";
            }
        }

        if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
        {
            // A submit event sent to the spawn button spawns with the current prefix, empty
            // meaning default, without showing the map or list.
            PointerEventData pointer = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            ExecuteEvents.Execute(btnSpawn.gameObject, pointer, ExecuteEvents.submitHandler);
            return;
        }
        if (spawnLocation_prefix == string.Empty)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please select a location to spawn.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
        mapCamController.EnableMap();
        // Destroy takes effect at the end of the frame, so childCount stays steady while this loop
        // walks the old rows.
        for (int i = 0; i < listItemPanel.childCount; i++)
        {
            Destroy(listItemPanel.GetChild(i).gameObject);
        }

        spawnLocations = FindObjectsOfType(typeof(SpawnLocation)) as SpawnLocation[];

        // The button stays hidden unless at least one matching location turns up below.
        btnSpawn.gameObject.SetActive(false);

        foreach (SpawnLocation spawnLoc in spawnLocations)
        {
            if (spawnLoc.spawnType.ToString().ToLower() == GlobalGamePlayInterface.playerAircraftType.ToString().ToLower() &&
                spawnLoc.team_id == Global.playerSide &&
                spawnLoc.isAct)
            {
                btnSpawn.gameObject.SetActive (true);
			
                GameObject go = Instantiate(spawnLocationItem_prefab) as GameObject;
                go.transform.SetParent(listItemPanel, false);
			
                SpawnLocationItemController itemController = go.GetComponent<SpawnLocationItemController>();
			
                itemController.txtLocName.text = spawnLoc.locationName;
                itemController.spawnLocation = spawnLoc;
            }
        }
    }

    private void OnDisable()
    {
        mapCamController.DisableMap();
    }

    private void SelectButton_Click(SpawnLocation spawnLocation)
    {
        mapCamController.JumpToLocation(spawnLocation.transform.position.x, spawnLocation.transform.position.z);
        spawnLocation_prefix = spawnLocation.spawnSpotNamePrefix;
				
        // After centring on the location, the map zooms to an orthographic size of 2000.
        mapCamController.setCameraOrthoZoomSize(2000f);
        txtDesc.text = spawnLocation.locationName;
    }
}
