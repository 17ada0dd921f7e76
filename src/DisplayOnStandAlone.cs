using UnityEngine;

public class DisplayOnStandAlone : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);
	}
}
