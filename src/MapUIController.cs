/*
 * Drives an overhead map view. While the map is enabled, it rebuilds the markers under
 * tMapTextGroup every 4 seconds: blips for remote players, labels and flags for bases, and labels
 * for friendly spawn points of the player's aircraft type. Each frame, the player and main target
 * icons follow their objects and scale with the camera's orthographic size. FixedUpdate keeps that
 * size between 500 and 50000 and uses it to set the pan speed. Fog is off while the map is
 * enabled.
 */
using UnityEngine;

public class MapUIController : MonoBehaviour
{

    public static float mapCameraOrthoSize = 0f;

    public TranslateCamera translateCamera;
    public Camera mapCamera;
    public GameObject playerIcon;
    public GameObject mainTargetIcon;

    public GameObject mapText_prefab;

    public GameObject mapFlagIcon_prefab;
    public GameObject mapBlip_BLUE_Icon_prefab;
    public GameObject mapBlip_RED_Icon_prefab;

    public Transform tMapTextGroup;

    GameObject mainTarget;
    GameObject player;
    int maxZoomOut = 50000;
    int maxZoomIn = 500;
    float translateSpeed = 2;
    // Use this for initialization
    void Start()
    {
        // Starts half-way into the zoom range: 50000 / 2 = 25000.
        mapCamera.orthographicSize = maxZoomOut/2;
    }

    void OnEnable()
    {
        for (int i = 0; i < tMapTextGroup.childCount; i++)
        {
            Destroy(tMapTextGroup.GetChild(i).gameObject);
        }

        // Prevents a second repeating call from stacking up. The direct call below fills the map
        // at once rather than waiting for the first invoke.
        if (!IsInvoking("UpdateTextOnMap"))
        InvokeRepeating("UpdateTextOnMap", 0f, 4f);
        
        UpdateTextOnMap();

        RenderSettings.fog = false;
    }

    //This script should be disabled when closing
    void OnDisable()
    {
        CancelInvoke("UpdateTextOnMap");
        RenderSettings.fog = true;
    }

    void UpdateTextOnMap()
    {
		GameObject textGo = null;
		bool disabledForThem = false;


        // Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
        // and every old marker is removed.
        for (int i = 0; i < tMapTextGroup.childCount; i++)
        {
            Destroy(tMapTextGroup.GetChild(i).gameObject);
        }
		// first write text under player
		PlayerManagerNET[] players_in_scene;
		players_in_scene = FindObjectsOfType<PlayerManagerNET> ();
		if(players_in_scene.Length>0)
		{
			// An exception for one player stops the loop for the remaining players and is logged
			// as a warning; the bases are still drawn.
			try{
				foreach(PlayerManagerNET p in players_in_scene)
				{
					// Only remote players get blips; the local player has its own icon, placed in
					// Update.
					if(p.isRemote)
					{
						disabledForThem = false;
						//set the color
						GameObject blipPrefab = mapBlip_BLUE_Icon_prefab;
						// A remote player on the local player's side gets a blue blip and any
						// other player a red one; in Realistic mode red blips are not drawn at
						// all. If playerSide is neither 1 nor 2, every remote player stays blue.
						if(Global.playerSide==1)
						{
							//the local player is side 1
							if(p.player.layer==13)
							{
								//side 1
								blipPrefab = mapBlip_BLUE_Icon_prefab;
							}
							else
							{
								blipPrefab = mapBlip_RED_Icon_prefab;
								if(GlobalGamePlayInterface.gameDiffMode ==GlobalGamePlayInterface.GameDiffMode.Realistic)
								{
									disabledForThem = true;
								}
							}
						}
						else if(Global.playerSide==2)
						{
							//the local player is side 2
							if(p.player.layer==15)
							{
								//side 2
								blipPrefab = mapBlip_BLUE_Icon_prefab;
							}
							else
							{
								blipPrefab = mapBlip_RED_Icon_prefab;
								if(GlobalGamePlayInterface.gameDiffMode ==GlobalGamePlayInterface.GameDiffMode.Realistic)
								{
									disabledForThem = true;
								}
							}
						}

						if(!disabledForThem)
						{
							textGo = Instantiate(blipPrefab) as GameObject; 
							textGo.transform.SetParent(tMapTextGroup, false);
							// Markers keep the object's x and z but sit 500 units below this
							// object, so all labels share one height on the map.
							textGo.transform.position = new Vector3(p.player.transform.position.x, transform.position.y - 500f, p.player.transform.position.z);					
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				Debug.LogWarning(ex.Message);
			}
		}

        BaseManagement[] bases;
        bases = FindObjectsOfType<BaseManagement>();
        if (bases.Length > 0)
        {
            try
            {
                foreach (BaseManagement a in bases)
                {
					textGo = Instantiate(mapText_prefab) as GameObject; 
					textGo.transform.SetParent(tMapTextGroup, false);

					textGo.transform.position = new Vector3(a.transform.position.x, transform.position.y - 500f, a.transform.position.z);

					// Shows the base name and the size of ownerHealth as a percentage: an
					// ownerHealth of -40 at "Harbor" reads "Harbor (40%)".
					textGo.GetComponent<TextMesh>().text = a.refSpawnLocation.locationName + "" + " (" + Mathf.Abs(a.ownerHealth).ToString() + "%)";

					//map flags
					GameObject flagGo = Instantiate(mapFlagIcon_prefab) as GameObject;
					flagGo.transform.SetParent(tMapTextGroup, false);
					flagGo.transform.position = new Vector3(a.transform.position.x, transform.position.y - 1000f, a.transform.position.z);


					// The sign of ownerHealth gives the owner. A positive value means team 1 and
					// its flag, a negative value team 2 and its flag, and zero a neutral base with
					// no flag. The label is blue when the owner is the player's side and red
					// otherwise.
					if(a.ownerHealth > 0)
                    {
                        if (Global.playerSide==1)
                        {
                            textGo.GetComponent<TextMesh>().color = Color.blue;
                        }
                        else if (Global.playerSide==2)
                        {
                            textGo.GetComponent<TextMesh>().color = Color.red;
                        }

						flagGo.GetComponent<MapTextItemController>().icon_Renderer.material.SetTexture("_MainTex", a.team_1_flag);

                    }
                    else if (a.ownerHealth < 0)
                    {
                        if (Global.playerSide==1)
                        {
                            textGo.GetComponent<TextMesh>().color = Color.red;
                        }
                        else if (Global.playerSide==2)
                        {
                            textGo.GetComponent<TextMesh>().color = Color.blue;
                        }

						flagGo.GetComponent<MapTextItemController>().icon_Renderer.material.SetTexture("_MainTex", a.team_2_flag);

                    }
                    else
                    {
						textGo.GetComponent<TextMesh>().color = Color.black;
						Destroy(flagGo); // this base is neutral, so no need to display any flag
                    }


                    
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogWarning(ex.Message);
            }
        }



        
        // get all that we want to display
        SpawnLocation[] locations = FindObjectsOfType<SpawnLocation>();
        foreach(SpawnLocation l in locations)
        {
            // A spawn point is listed only if its type name matches the player's aircraft type
            // ignoring case, it isn't hidden, and its team is the player's side.
            if(l.spawnType.ToString().ToLower()==Global.PlayerAircraftType.ToLower() && l.hideFromMap==false && l.team_id==Global.playerSide)
            {
				textGo = Instantiate(mapText_prefab) as GameObject; 
				textGo.transform.SetParent(tMapTextGroup, false);
				
				textGo.transform.position = new Vector3(l.transform.position.x, transform.position.y - 500f, l.transform.position.z);
				
				textGo.GetComponent<TextMesh>().text = l.locationName;
                textGo.GetComponent<TextMesh>().color = Color.blue;
            }
        }        
    }

    void FixedUpdate()
    {
        mapCamera.orthographicSize = Mathf.Clamp(mapCamera.orthographicSize, maxZoomIn, maxZoomOut);
        // Pan speed grows with zoom: at size 10000 the camera pans at 20000.
        translateCamera.translateSpeed = mapCamera.orthographicSize * translateSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        mapCameraOrthoSize = mapCamera.orthographicSize;
        // The search repeats each frame until a Player-tagged object exists. The icon stays hidden
        // until then, and again whenever the player object is gone.
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            playerIcon.SetActive(false);
        }
        else
        {
            playerIcon.SetActive(true);
            // Icon scale follows zoom so the icons keep a steady size on screen. At orthographic
            // size 25000, the player icon is scaled to 5000 and the main target icon to 2500.
            playerIcon.transform.localScale = new Vector3(mapCamera.orthographicSize / 5, mapCamera.orthographicSize / 5, mapCamera.orthographicSize / 5);
            playerIcon.transform.position = new Vector3(player.transform.position.x, playerIcon.transform.position.y, player.transform.position.z);
            playerIcon.transform.eulerAngles = new Vector3(0f, player.transform.eulerAngles.y, 0f);
        }

        if (mainTarget == null)
        {
            mainTarget = GameObject.FindGameObjectWithTag("MainTargetSide" + Global.playerSide);
            mainTargetIcon.SetActive(false);
        }
        else
        {
            mainTargetIcon.SetActive(true);
            mainTargetIcon.transform.localScale = new Vector3(mapCamera.orthographicSize / 10, mapCamera.orthographicSize / 10, mapCamera.orthographicSize / 10);
            mainTargetIcon.transform.position = new Vector3(mainTarget.transform.position.x, mainTargetIcon.transform.position.y, mainTarget.transform.position.z);
        }
    }

   
}
