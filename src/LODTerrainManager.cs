/*
 * Adds an LODTerrain to each direct child of the terrain parent and gives each one the shared LOD
 * texture path prefixes.
 */
using UnityEngine;

public class LODTerrainManager : MonoBehaviour {
	
	public string LOD2_texture_path;
	public string LOD3_texture_path;
	
	public GameObject terrainParentGO;
	
	
	// Use this for initialization
	void Start () {
		
		// Only direct children get the component. Deeper descendants do not.
		for (int i=0; i<terrainParentGO.transform.childCount; i++) {
			
			GameObject childGO = terrainParentGO.transform.GetChild(i).gameObject;
			
			LODTerrain lodTerrain = childGO.AddComponent<LODTerrain>();
			
			lodTerrain.LOD2_texture_path = LOD2_texture_path;
			lodTerrain.LOD3_texture_path = LOD3_texture_path;
		}
	}
	
	/// <summary>
	/// Returns the MeshFilter of the named child. It returns null when the parent is null or the
	/// child is missing.
	/// </summary>
	MeshFilter getTerrainLOD (GameObject parentTerrain, string terrainName) {
		
		if (parentTerrain == null) return null;
		
		Transform tt = parentTerrain.transform.Find(terrainName);
		
		if (tt) {
			return tt.GetComponent<MeshFilter>();	
		} else {
			return null;	
		}
	}
	
}
