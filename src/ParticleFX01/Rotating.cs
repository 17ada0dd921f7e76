/*
 * Spins the object by rotationSpeed degrees per second each frame, while ForcedRotation applies
 * that rate over a given time in one step.
 */
using UnityEngine;

namespace ParticleFX01
{
	public class Rotating : MonoBehaviour{
		public Vector3 rotationSpeed = Vector3.zero;
		public Space relativeTo = Space.Self;
	
		void Update () {
			transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
		}
		public void ForcedRotation(float time){
			transform.Rotate(rotationSpeed * time, relativeTo);
		}
	}
}
