/*
 * Puts one randomly chosen texture from the list on this object's material as its main texture at
 * start.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour {

	public Texture[] textures;

	// Use this for initialization
	void Start () 
	    {

			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to Length-1.
			int randnum = Random.Range(0, textures.Length); 
			
	       GetComponent<Renderer>().material.SetTexture("_MainTex", textures[randnum]);
	
	       
	    }
}
