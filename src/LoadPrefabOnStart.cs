/*
 * On start, instantiates the prefab as a child of this object, snapped to its position and
 * rotation and scaled uniformly by localScale.
 */
using UnityEngine;

public class LoadPrefabOnStart : MonoBehaviour {
	
	public GameObject prefab;
	
	public float localScale = 1.2f;

	// Use this for initialization
	void Start () {
		GameObject gg  = Instantiate(prefab) as GameObject;
		gg.transform.parent = transform;
		gg.transform.localPosition = Vector3.zero;
		gg.transform.localEulerAngles = Vector3.zero;
		gg.transform.localScale = new Vector3(localScale,localScale,localScale);
	}
	

}
