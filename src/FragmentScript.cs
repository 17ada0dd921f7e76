/*
 * Two seconds after start, spawns each camera pivot prefab at the fragment. When a contact hits
 * the Water layer, it spawns an optional splash at that point and destroys the fragment.
 */
using UnityEngine;

public class FragmentScript : MonoBehaviour {
	public GameObject[]	CameraPivot_prefabs;
	public GameObject waterSplash;
	// Use this for initialization
	void Start () {
		Invoke("SlowStart", 2f);
	}

	void SlowStart() 
	{
		foreach (GameObject go in CameraPivot_prefabs)
		{
			Instantiate(go, transform.position, transform.rotation);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		foreach (ContactPoint contact in collision.contacts)
		{
			if (contact.otherCollider.gameObject.layer == LayerMask.NameToLayer("Water"))
			{
				if (waterSplash)
				{
					Instantiate(waterSplash, contact.point, Quaternion.identity);
				}
				Destroy(gameObject );
				// One water contact is enough, so the remaining contacts are skipped.
				break;
			}
			
		}

	}
}
