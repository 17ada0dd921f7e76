/*
 * At start, moves a scene object found by name to tRef's position and rotation; if no object has
 * that name, nothing changes.
 */
using UnityEngine;

public class AutoObjectPositioning : MonoBehaviour {
	public string objName;
	public Transform tRef;
	void Start () {
		GameObject go = GameObject.Find(objName);
		if (go!=null){
			go.transform.position = tRef.position;
			go.transform.eulerAngles = tRef.eulerAngles;		
		}
	}
}
