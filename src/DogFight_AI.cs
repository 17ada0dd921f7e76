using UnityEngine;

/// <summary>
/// All Unity callbacks here are empty; this component does nothing.
/// </summary>
public class DogFight_AI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
