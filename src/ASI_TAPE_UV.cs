/*
 * Scrolls an airspeed tape texture from density-scaled forward airspeed. The speed is capped at
 * maxSpd, and below minimumSpd the tape holds at offset 0.
 */
using UnityEngine;

public class ASI_TAPE_UV : MonoBehaviour
{
    public SimAircraft aircraft;
    public Renderer objTape;
    public float minimumSpd;
    public float uv_X;
    public float uv_Y;
    private float air_speed;
    private float uv_offset;

    private SimAtmosphere atm;
    public bool isScrollY = true;
    public float convertionFactor = 1.9438444f;
    public float scrollFactor_per_dash = -0.04f;
    public float unit_per_dash = 100f;
    public float maxSpd = 1400;

    void Start()
    {
        atm = aircraft.gameObject.GetComponent<SimAtmosphere>();
    }

    void Update()
    {
        // Scaled by density as the needle gauge is: 1 at sea level.
        air_speed = aircraft.fwdAirspeed * convertionFactor * (atm.density - 0.225f);
        air_speed = Mathf.Min(air_speed, maxSpd);
        if (air_speed >= minimumSpd)
        {
            // The offset grows from minimumSpd upward. With minimumSpd 60, 260 knots at the
            // defaults gives 200 * -0.04 / 100 = -0.08.
            uv_offset = (air_speed - minimumSpd) * scrollFactor_per_dash / unit_per_dash;
        }
        else
        {
            uv_offset = 0;
        }
        // Only the chosen UV component is written, and the other keeps its last value.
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
