/*
 * Destroys anything that enters its trigger, once the collider is switched on ten seconds after
 * Start.
 */
using UnityEngine;

public class CatcherCollider : MonoBehaviour {
	
	void Start(){
		
		Invoke("SlowStart", 10);
		
	}
	
	void SlowStart(){
		GetComponent<Collider>().enabled = true;
		
	}
	
	void OnTriggerEnter(Collider other){
		
		PhotonView pv = other.gameObject.GetComponent<PhotonView>();
		
		// Objects with a PhotonView are removed through PhotonNetwork.Destroy so the removal
		// reaches other clients.
		if(pv){
			Debug.Log("Catcher Collider Destroy: " + other.name);
			PhotonNetwork.Destroy(other.gameObject);
		} else {
			Debug.Log("Catcher Collider Destroy: " + other.name);
			Object.DestroyObject(other.gameObject);
		}
		
	}
}
