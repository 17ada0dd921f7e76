using UnityEngine;

public class DisplayOnStandAlone : MonoBehaviour {

	// Use this for initialization
	void Start () {
#if !UNITY_STANDALONE
		gameObject.SetActive(false);
#endif
	}
}
