/*
 * Turns a wreck into falling debris. On start it attaches any effects, spawns an explosion and
 * then activates the parts in goParts one at a time, in reverse order and at random intervals.
 * Each part gets its own effects and a Rigidbody with random mass and the wreck's current
 * velocity, so the wreck itself needs a Rigidbody. Touching terrain spawns another explosion and
 * either destroys the wreck at high impact speed or sends DestroyMe through the hierarchy.
 * Touching water spawns a splash and destroys it.
 */
using UnityEngine;
using System.Collections;

public class RuinedScript : MonoBehaviour {

	public GameObject[] CameraPivot_prefabs;
	public GameObject[] goParts;
	public GameObject Explosion_prefab;
	public GameObject Smoke_prefab;
	public GameObject[] effects_prefab;
	public GameObject waterSplash;

	public int partCount;
	public bool isExploded;

	private float breakMinDelay = 0.0f;
	private float breakMaxDelay = 1.0f;

	public bool autoDestroy = true;

	void Awake(){

	}
	
	// Use this for initialization
	void Start () {
		//! attach constant effects
		if (effects_prefab.Length > 0) {
			foreach(GameObject gEffect in effects_prefab){
				GameObject newEffect = Instantiate(gEffect,transform.position,transform.rotation)as GameObject;
				newEffect.transform.parent = transform;
				newEffect.transform.localPosition = Vector3.zero;
			}
		}

		if (Explosion_prefab) {
			Instantiate(Explosion_prefab,transform.position,transform.rotation);
		}

		// BreakAPart decrements before indexing, so with three parts it uses indices 2, 1, 0 and
		// stops once the count reaches -1.
		partCount = goParts.Length;
		Invoke ("SlowStart", 0.0f);
		Invoke ("BreakAPart", Random.Range (breakMinDelay, breakMaxDelay));
	}

	void BreakAPart(){
		partCount--;
		if (partCount >= 0) {

			GameObject pb = goParts[partCount];
			if(pb)
			{
				//! attach effects
				if(effects_prefab.Length>0){
					foreach(GameObject gEffect in effects_prefab){
						GameObject newEffect = Instantiate(gEffect,transform.position,transform.rotation)as GameObject;
						newEffect.transform.parent = pb.transform;
						newEffect.transform.localPosition = Vector3.zero;
					}
				}
				
				pb.AddComponent<Rigidbody>();
				
				
				pb.GetComponent<Rigidbody>().mass = Random.Range(500.0f,2000.0f);
				pb.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
				
				pb.layer = 25;
			}
			Invoke("BreakAPart",Random.Range(breakMinDelay,breakMaxDelay));
		}
	}

	void SlowStart(){
		if (GameObject.FindGameObjectWithTag ("EjectedPilot"))
			return;//in case playing a pilot, don't do bells and whistles
	}

	void OnCollisionEnter(Collision collision){
		foreach (ContactPoint contact in collision.contacts){
			if(contact.otherCollider.gameObject.layer==8)//Terrain layer
			{
				// A zero maximum makes every remaining break run with zero delay.
				breakMaxDelay = 0.0f;
				isExploded = true;
				if(Explosion_prefab){
					Instantiate(Explosion_prefab,transform.position,transform.rotation);
				}

				// At 50 or below, or when autoDestroy is off, the delayed DestroyMe path is taken
				// instead.
				if(collision.relativeVelocity.magnitude >50f&&autoDestroy){
					if(Smoke_prefab){
						GameObject smoke = Instantiate(Smoke_prefab,transform.position,transform.rotation)as GameObject;
						smoke.transform.parent=transform;		
					}
					Destroy(gameObject);
				}else{
					//remove all child ruined parts
					BroadcastMessage("DestroyMe");
				}

				break;

			}else if(contact.otherCollider.gameObject.layer==4){//Water layer
				//create splash
				if(waterSplash){
					Instantiate(waterSplash,contact.point,Quaternion.identity);
				}
				Destroy(gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Waits 30 seconds, then removes the object only if autoDestroy is set.
	/// </summary>
	IEnumerator DestroyMe(){
		yield return new WaitForSeconds(30.0f);
		if (autoDestroy) {
			Destroy (this.gameObject);
		}
	}

}
