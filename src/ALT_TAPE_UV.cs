/*
 * Scrolls an altitude tape texture in proportion to converted altitude, capped at max_conv_ALT.
 */
using UnityEngine;

public class ALT_TAPE_UV : MonoBehaviour
{
    public SimAircraft aircraft;
    public Renderer objTape;
    public float uv_X;
    public float uv_Y;
    private float converted_alt;
    private float uv_offset;

    public bool isScrollY = true;
    public float convertFactor = 3.28084f;
    public float scrollFactor_per_dash = -0.04f;
    public float unit_per_dash = 100f;


    public float max_conv_ALT = 48500f;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        converted_alt = Mathf.Min(aircraft.altitude * convertFactor, max_conv_ALT);

        // At the defaults, 1000 ft gives 1000 * -0.04 / 100 = -0.4. Only the chosen UV component
        // is updated, and the other keeps its inspector value.
        uv_offset = converted_alt * scrollFactor_per_dash / unit_per_dash;
        if (isScrollY)
        {
            uv_Y = uv_offset;
        }
        else
        {
            uv_X = uv_offset;
        }
        objTape.material.SetTextureOffset("_MainTex", new Vector2(uv_X, uv_Y));
    }
}
