/*
 * Scrolls two water texture layers over time and moves their bump maps in the opposite direction.
 */
using UnityEngine;

public class WaterAnimate2CSharp : MonoBehaviour
{
    public Vector2 water1Speed;
    public Vector2 water2Speed;
    Vector2 water1UV;
    Vector2 water2UV;

    void Update ()
    {
        // Skips the work when a renderer exists but is off screen.
        if (GetComponent<Renderer>() && !GetComponent<Renderer>().isVisible) {
            return;
        }

        // Offsets are computed from Time.time rather than accumulated, so skipped frames cause no
        // drift; for example, a speed of 0.1 gives an offset of 1 after 10 seconds.
        water1UV.x = Time.time * water1Speed.x;
        water1UV.y = Time.time * water1Speed.y;
        water2UV.x = Time.time * water2Speed.x;
        water2UV.y = Time.time * water2Speed.y;

        // sharedMaterial changes the material for every renderer that uses it.
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_WaterTex1",water1UV);
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_WaterTex2",water2UV);
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_WaterBump1",-water1UV);
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_WaterBump2",-water2UV);

    }
}
