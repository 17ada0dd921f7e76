/*
 * Animates a propeller each frame. The clip speed follows propRPM, and either the spinning or the
 * static renderers are shown. A destroyed engine always shows the static set. Otherwise ground
 * speed adds to the RPM, so the prop keeps turning while the aircraft moves, and the spinning set
 * appears above propMaxRenderStaticRPM.
 */
using UnityEngine;

public class SimPropAnimation : MonoBehaviour
{
    public SimAircraft aircraft;
    public SimTurbineEngine propEngine;
    public Animation propAnimation;
    public AnimationClip propAnimationClip;
    public Renderer[] propSpinRender;
    public Renderer[] propStaticRender;
    public float propAnimationFactor = 0.75f;
    public float propRPM;
    public float propMaxRenderStaticRPM = 100f;

    void Start()
    {
        // Sets the clip to blend mode and blends it in once. After that, each frame only changes
        // its speed.
        propAnimation.GetComponent<Animation>()[propAnimationClip.name].blendMode = AnimationBlendMode.Blend;
        propAnimation.GetComponent<Animation>().Blend(propAnimationClip.name);
    }
    void Update()
    {
        //show it
        if (propEngine.engineDestroyed)
        {
            // Uses engine RPM alone and shows the static renderers whatever the speed.
            propRPM = propEngine.engineRPM;
            foreach (Renderer r in propSpinRender)
            {
                // Null renderer entries are skipped in every loop.
                if (r)
                {
                    r.enabled = false;
                }
            }
            foreach (Renderer r in propStaticRender)
            {
                if (r)
                {
                    r.enabled = true;
                }
            }

            propAnimation[propAnimationClip.name].speed = propAnimationFactor * propRPM;
        }
        else
        {
            // Example: engine RPM 0 and ground speed 30 give 120, above the default of 100. The
            // spinning set shows and the clip runs at 0.75 * 120 = 90.
            propRPM = propEngine.engineRPM + aircraft.fwdGndspeed * 4;

            propAnimation[propAnimationClip.name].speed = propAnimationFactor * propRPM;
            if (propRPM > propMaxRenderStaticRPM)
            {
                foreach (Renderer r in propSpinRender)
                {
                    if (r)
                    {
                        r.enabled = true;
                    }
                }
                foreach (Renderer r in propStaticRender)
                {
                    if (r)
                    {
                        r.enabled = false;
                    }
                }
            }
            else
            {
                foreach (Renderer r in propSpinRender)
                {
                    if (r)
                    {
                        r.enabled = false;
                    }
                }
                foreach (Renderer r in propStaticRender)
                {
                    if (r)
                    {
                        r.enabled = true;
                    }
                }
            }
        }
    }
}
