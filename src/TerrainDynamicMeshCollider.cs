/*
 * Makes sure each listed object, or this object alone when the list is empty, has an enabled
 * collider, and adds a MeshCollider where none exists.
 */
using UnityEngine;

public class TerrainDynamicMeshCollider : MonoBehaviour {

	public GameObject[] colliderGameObjects;

	// Use this for initialization
	void Start () {

        if(colliderGameObjects.Length == 0)
        {
            colliderGameObjects = new GameObject[1];
            colliderGameObjects[0] = this.gameObject;
        }

		foreach (GameObject go in colliderGameObjects) {
			if (go.GetComponent<Collider> () == null) {
				go.AddComponent<MeshCollider> ();
			} else {
				go.GetComponent<Collider> ().enabled = true;
			}
		}
	}
	
}
