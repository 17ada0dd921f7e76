/*
 * Sets the next texture from the array on this object's renderer each frame, going back to the
 * first after the last.
 */
using UnityEngine;

public class TextureSwitching : MonoBehaviour {
	
	public string shaderTextureID = "_MainTex";
	
	public Texture2D[] textures;
	
	private int i;
	
	void Update () {
		GetComponent<Renderer>().material.SetTexture(shaderTextureID, textures[i]);
		i ++;
		
		if (i >= textures.Length) {
			i = 0;
		}
	}
	
}
