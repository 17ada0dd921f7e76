/*
 * Switches a terrain tile's texture by distance from the main camera, checking every half second.
 * Within the LOD2 distance it uses the LOD2 texture, and within the LOD3 distance the LOD3 one.
 * Beyond that, the renderer and all child objects are hidden. The distance limits come from
 * GlobalGraphics after one second; until then they stay at 20000 and 30000.
 */
using UnityEngine;

public class LODTerrain : MonoBehaviour {
	
	private int LODLevel = 0;
	
	public string LOD2_texture_path;
	public string LOD3_texture_path;
	
	public float dist;
	
	public Texture mainTexture;
	private GameObject player;
	private Transform t;
	private Transform t_player;
	private Renderer myRenderer;
	
	/// <summary>
	/// -1 means no level has been applied yet, so the first visible check always passes the level
	/// test.
	/// </summary>
	private int prevLODLevel = -1;
	private float Lod_2_MaxDistance = 20000;
	private float Lod_3_MaxDistance = 30000;
	private string prevTexturePath = "-1";
	private string currTexturePath = string.Empty;
	
	
	
	
	void Start () {
		t = transform;
		myRenderer = GetComponent<Renderer>();
		InvokeRepeating("SlowUpdate", 0, 0.5f);
		Invoke ("Once", 1);
	}
	
	void Once () {
		Lod_2_MaxDistance = GlobalGraphics.TerrainLOD2MaxDistance;
		Lod_3_MaxDistance = GlobalGraphics.TerrainLOD3MaxDistance;
	}
	
	void SlowUpdate () {
		
		t_player = Camera.main.gameObject.transform;
		
		// Distance is measured from the current main camera, not from a player object.
		dist = Vector3.Distance(t_player.position, t.position);
		if (dist <= Lod_2_MaxDistance) {
			LODLevel = 2;
			
			if (myRenderer) {
				myRenderer.enabled = true;
				SetChildActive(true);
			}
			
			LoadTexture(LOD2_texture_path);
			prevLODLevel = LODLevel;
			
		} else if (dist > Lod_2_MaxDistance && dist <= Lod_3_MaxDistance) {
			LODLevel = 3;
			
			if (myRenderer) {
				myRenderer.enabled = true;
				SetChildActive(true);
			}
			
			LoadTexture(LOD3_texture_path);
			prevLODLevel = LODLevel;
			
		} else if (dist > Lod_3_MaxDistance) {
			// Setting the previous level to -1 means a later return to a visible range passes the
			// level-change test.
			LODLevel = -1;
			prevLODLevel = LODLevel;
			
			if (myRenderer) {
				myRenderer.enabled = false;
				SetChildActive(false);
			}
		}
		
	}
	
	
	void LoadTexture (string path) {
		
		if (path == null || path == string.Empty) {
			return;
		}
		
		// The resource path is the configured prefix plus this object's name, so each tile loads
		// its own texture.
		currTexturePath = path+transform.name;
		
		// prevLODLevel is updated only after this call, so this compares against the previous
		// check. Returning to the same path keeps the current texture.
		if (LODLevel != prevLODLevel && currTexturePath != prevTexturePath) {
		
			// The previous texture is unloaded before the new one is loaded from Resources and set
			// as _MainTex.
			Resources.UnloadAsset(mainTexture);
			mainTexture = (Texture)Resources.Load(currTexturePath);
			
			GetComponent<Renderer>().material.SetTexture("_MainTex", mainTexture);
			prevTexturePath = currTexturePath;
			
		}
	}
	
	void SetChildActive (bool status) {
		for (int i=0; i<transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(status);
		}
	}
	
}
