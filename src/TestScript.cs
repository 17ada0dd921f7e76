using UnityEngine;

public class TestScript : MonoBehaviour {
	
	public LayerMask layer;
	
	
	// Use this for initialization
	void Start () {
		
		// Logs the bit mask, not a layer index: layer 8 alone logs 256.
		Debug.Log(layer.value);
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
