/*
 * On FadeSmokeParticle, stops the emitter, unparents it so it outlives this object, and adds a
 * TimedDestroy to it; isDone limits this to once.
 */
using UnityEngine;

public class ParticleAutoFade : MonoBehaviour {
    public ParticleEmitter particleEmiter = null;

    bool isDone;

    void FadeSmokeParticle() {
        if (particleEmiter != null && !isDone)
        {
            isDone = true;
            particleEmiter.emit = false;
            particleEmiter.transform.parent = null;
            particleEmiter.gameObject.AddComponent<TimedDestroy>();
        }
    }
}
