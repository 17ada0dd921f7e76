/*
 * Scrolls each track material's texture sideways by adding up the clip speeds that TrackAnimation
 * publishes. This is done in LateUpdate so that the speeds set in that frame's Update are used.
 */
using UnityEngine;

public class TrackScroll : MonoBehaviour 
{
    public TrackAnimation trackAnimation;
    public Renderer L_renderer;
    public Renderer R_renderer;
    float offset_L;
    float offset_R;
    public float scroll_factor = 0.0025f;

    void Start()
    {
        // The scroll factor is scaled once, 0.0025 → 0.003125.
        scroll_factor = scroll_factor * 1.25f;
    }

    void LateUpdate()
    {
        offset_L = offset_L + trackAnimation.clip_L_spd * scroll_factor;
        // After the offset passes 1 it restarts at 0.
        if(offset_L > 1)
        {
            offset_L = 0;
        }
        L_renderer.material.mainTextureOffset = new Vector2(offset_L,0);

        offset_R = offset_R + trackAnimation.clip_R_spd * scroll_factor;
        if (offset_R > 1)
        {
            offset_R = 0;
        }
        R_renderer.material.mainTextureOffset = new Vector2(offset_R, 0);
    }
}
