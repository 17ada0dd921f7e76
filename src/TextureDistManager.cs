/*
 * At start, if the global game distribution matches the one chosen here, puts the given texture
 * into the material's main texture slot.
 */
using UnityEngine;

public class TextureDistManager : MonoBehaviour {
	
	public GlobalDist.GameDistribution gameDistribution = default(GlobalDist.GameDistribution);
	
	public Material targetMaterial;
	public Texture applyTexture;
	//---------------------------------------------
	void Start () {
		
		if (GlobalDist.gameDist == gameDistribution) {
			targetMaterial.SetTexture("_MainTex", applyTexture);
		}
	}
	//---------------------------------------------
}
