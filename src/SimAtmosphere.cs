/*
 * Each frame turns the aircraft's altitude into standard-atmosphere temperature, pressure and
 * density; SimAirfoil reads density for lift and drag.
 */
using UnityEngine;

public class SimAtmosphere : MonoBehaviour {
    public SimAircraft aircraft;
	private float altitude;
	
    public float temperature;
    public float pressure;
    public float density;
    public float pressure_inHg;

    void Update()
    {
        altitude = aircraft.altitude;

        // sea level temperature = 15C = 288.15K
		temperature = 288.15f - (0.0065f * altitude);
		
        float calc = 1f - (0.0065f * altitude / 288.15f);
        pressure = 101325f * Mathf.Pow(calc, 5.25f);
        // At sea level this gives 0.00348 × 101325 / 288.15 ≈ 1.224 kg/m³.
        density = (0.00348f * pressure / (temperature));

        pressure_inHg = pressure * 0.000295f;
    }
}
