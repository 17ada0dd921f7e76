/*
 * Keeps the scene near the world origin. The threshold is 1000 for camera index 0 and 2500
 * otherwise. When the main camera is farther from the origin than that, every root Transform,
 * except the UI layer and CloudManager-tagged objects, is moved by minus the camera position. Live
 * legacy and Shuriken particles get the same shift. Audio sources are switched to dynamic velocity
 * updates first.
 */
using UnityEngine;


[RequireComponent (typeof (Camera))]
public class FloatingOrigin : MonoBehaviour {
   public CameraManager camMan;
    private float threshold;
    public float physicsThreshold = 0;
    private bool isWarninged = false;
    public bool isActive = true;

    public float defaultSleepVelocity = 0.14f;
    public float defaultAngularVelocity = 0.14f;

    void Awake() {
        // Outside the macOS Editor it is always active; there, the Inspector value decides and a
        // warning is logged once.
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            isActive = true;
        }
        if (!isActive) {
        	if (!isWarninged)
       			Debug.LogWarning("Floating point disabled");
       		isWarninged = true;
        }
    }

	void Update () {
        if (camMan.index == 0)
            threshold = 1000;
        else
            threshold = 2500;
             if (isActive) CheckToMove();
	}

	void CheckToMove () {	

		
		Vector3 cameraPosition = Camera.main.transform.position;
		
		// For example, with camera index 0 and the camera at (1200,0,0), 1200 > 1000 shifts roots
		// by (-1200,0,0).
		if (cameraPosition.magnitude > threshold) {
			//Audio first
			Object[] objects = FindObjectsOfType(typeof(AudioSource)) as Object[];
			foreach (Object o in objects) {
				AudioSource audio = (AudioSource)o;
				audio.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
			}
			
			//Transforms (we skip particles, in another loop)
			objects = FindObjectsOfType(typeof(Transform)) as Object[];
			foreach ( Object o in objects ) {
				Transform t = (Transform)o;

 				// Only roots are moved; children follow their parents.
 				if(t.parent == null && t.gameObject.layer != LayerMask.NameToLayer("UI") && t.gameObject.tag != "CloudManager") {
					t.position -= cameraPosition;
    			}
			}
			
			//Legacy particle emitters
			objects = FindObjectsOfType(typeof(ParticleEmitter)) as Object[];
			foreach (Object o in objects) {
				ParticleEmitter pE = (ParticleEmitter)o;

				// Emission is paused while particle positions are rewritten, then restored.
				bool wasEmitting = pE.emit;
				pE.emit = false;
				
				Particle[] pParticles = pE.particles;
				for (int i = 0; i<pParticles.Length; i++) {
					pParticles[i].position -= cameraPosition;
				}
				pE.particles = pParticles;
				pE.emit = wasEmitting;
			}

			//Shuriken particle systems
			ParticleSystem[] pSystems = FindObjectsOfType<ParticleSystem>() as ParticleSystem[];
			foreach (ParticleSystem pSys in pSystems) {
				ParticleSystem.Particle[] pParticles = new ParticleSystem.Particle[pSys.particleCount];
				// GetParticles returns how many were copied, and only that many are shifted and
				// written back.
				int pNumbParticles = pSys.GetParticles(pParticles);
				for (int i = 0; i < pNumbParticles; i++) {
					pParticles[i].position -= cameraPosition;
				}
				pSys.SetParticles(pParticles, pNumbParticles);
			}
				
		}		
	}
	
	
}
