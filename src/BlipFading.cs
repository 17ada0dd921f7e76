/*
 * Fades an object's material color to transparent and removes its sphere collider one second after
 * Start. The color comes from the object's own renderer, or from its first child's renderer when
 * it has none.
 */
using UnityEngine;

public class BlipFading : MonoBehaviour {

	public float fadeSpeed = 1f;
	
	private Color color;
	private Color startColor;
	private Color endColor;
	// Use this for initialization
	void Start () {
		Color c;
		if(GetComponent<Renderer>()) {
			c = gameObject.GetComponent<Renderer>().material.GetColor("_Color");
		} else {
			c = gameObject.transform.GetChild(0).GetComponent<Renderer>().material.GetColor("_Color");
		}
		
		// Alpha is forced to 1 at the start, whatever the material held, and the fade target keeps
		// the same RGB at alpha 0.
		startColor = new Color(c.r,c.g,c.b,1f);
		endColor = new Color(c.r,c.g,c.b,0f);
		color = startColor;
		
		Invoke("LateStart",1.0f);
	}
	
	void LateStart() {
		Destroy (gameObject.GetComponent<SphereCollider>());
	}
	// Update is called once per frame
	void Update () {
		// Each frame closes a share of the remaining gap, so alpha falls off exponentially and
		// never quite reaches 0; at 60 fps and fadeSpeed 1, about 1/60 of the gap goes per frame.
		color = Color.Lerp(color,endColor,Time.deltaTime * fadeSpeed);
		
		if(GetComponent<Renderer>()) {
			GetComponent<Renderer>().material.SetColor("_Color",color);
		} else if(gameObject.transform.GetChild(0).GetComponent<Renderer>()) {
			gameObject.transform.GetChild(0).GetComponent<Renderer>().material.SetColor("_Color",color);
		}
	}
}
