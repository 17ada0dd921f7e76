using UnityEngine;

public class ShadowSwitcher : MonoBehaviour {

	public Material shadowMaterial;
	
	public SimAutoCanopy autoCanopy;
	
	public Texture wingOpen_Shadow;
	public Texture wingFold_Shadow;

	// Use this for initialization
	void Start () {
		// This changes the assigned material itself, so every renderer sharing it shows the
		// folded-wing shadow.
		shadowMaterial.SetTexture("_ShadowTex",wingFold_Shadow);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
