/*
 * Adds a MeshCollider to each direct child, or destroys each child's MeshCollider, depending on
 * the flag passed in.
 */
using UnityEngine;

public class MeshColliderManagerOnActive : MonoBehaviour 
{
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void colliderForchildren(bool status)
	{
		for(int i=0; i<transform.childCount;i++){
			Transform t =  transform.GetChild(i);
						
			if(status)
			{
				t.gameObject.AddComponent<MeshCollider>();
			}
			else
			{
				MeshCollider mc = t.gameObject.GetComponent<MeshCollider>();
				Destroy(mc);
			}
		}
	}
}
