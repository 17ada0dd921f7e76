/*
 * Each physics step, derives engine RPM from the propeller's speed through a gear ratio. It then
 * computes manifold pressure and power from the throttle input.
 */
using UnityEngine;

public class SimPistonEngine : MonoBehaviour
{
    public float propRPM;
    public SimPropV2 simProp;

    public float enginePower_HP;
    public float engineRPM;
    public float engineTemp_C;
    public float fuel_air_ratio;
    public float manifold_Pressure_inHg;
    public float fuelFlow_lbs_per_s;

    // input variables
    public float throttle_input;
    public float mixture_input;
    public float throttle_idle = 0.003f;
    public float prop_pitch_input = 1.0f;

    // engine spec
    public float min_RPM = 500;
    public float max_RPM = 3000;
    public float max_HP = 1700;
    public float min_Manifold_P_inHg = 4;
    public float max_Manifold_P_inHg = 29.9f;
    public float bsfc_lbs_per_hp_hr = 0.591f;

    public float gearRatio = 2.38f;
    float delta_MP;
    float atm_density;
    float powerFactor = 1.0f;


    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        atm_density = 29.9f;

        // For example, 20 RPS gives 1200 prop RPM and, with a gear ratio of 2.38, 2856 engine RPM.
        propRPM = simProp.propRPS * 60;
        engineRPM = gearRatio * propRPM;

        // At full throttle the pressure is 29.9. At input 0.5 the factor is 0.25, giving 29.9 -
        // 25.9 * 0.75 = 10.475.
        delta_MP = (min_Manifold_P_inHg - max_Manifold_P_inHg) * (1 - throttle_factor(throttle_input));
        manifold_Pressure_inHg = atm_density + delta_MP;
        // Input 0.5 gives 1700 * 0.25 = 425 HP.
        enginePower_HP = max_HP * powerFactor * throttle_factor(throttle_input);

    }

    /// <summary>
    /// Squares the input, with throttle_idle as the floor, so zero throttle still returns 0.003.
    /// </summary>
    float throttle_factor(float input)
    {
        return Mathf.Max(input * input, throttle_idle);
    }

    float pitch_factor(float input)
    {
        return input * input;
    }

    float mixture_factor(float input)
    {
        return 2 - input * input;
    }
}
