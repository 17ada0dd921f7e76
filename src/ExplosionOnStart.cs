/*
 * On Start, pushes this rigidbody with an explosion of maxExplosionForce centered on itself with
 * radius 5, and adds a random local torque of 0 to maxExplosionTorque on each axis.
 */
using UnityEngine;

public class ExplosionOnStart : MonoBehaviour
{
	public float maxExplosionForce = 10000f;
	public float maxExplosionTorque = 2000f;



	void Start ()
	{
		ApplyExplosion();
	}
	

	void ApplyExplosion(){
		GetComponent<Rigidbody>().AddExplosionForce(maxExplosionForce, transform.position,5f);
		GetComponent<Rigidbody>().AddRelativeTorque(Random.Range(0f,maxExplosionTorque),Random.Range(0f,maxExplosionTorque),Random.Range(0f,maxExplosionTorque));
	}
}
