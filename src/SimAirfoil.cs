/*
 * Applies one lifting surface's aerodynamic force each physics step, once both coefficient tables
 * have been supplied through setCl and setCd. It reads the aircraft's wind-adjusted airspeed and
 * derives the surface's angle of attack, less control and trim. It looks up Cl and Cd by linear
 * interpolation, adds flap, spoiler and aircraft-wide offsets, and pushes lift and drag into the
 * shared rigidbody at the surface's position.
 */
using UnityEngine;

public class SimAirfoil : MonoBehaviour {
	public SimAircraft aircraft;
	public SimAtmosphere atmosphere;
	public float flap_constant, spoiler_constant;
	public float alpha_trim,alpha_control,alpha,controlTab;
	public float lift,drag;
	
	private Vector3 liftVector,dragVector;
	
	public bool reverseLiftVector = false;

	public float wingArea = 0.805f;
	public float flaps_damage = 1f;
	public float control_damage = 1f;
    public float easyLiftFactor = 1f;
    public bool noNegativeLift = false;

	public float groundEffect = 0f;
    public bool isEnableGroundEffect = true;
    public float GroundEffectFactor = 1/1000f;
	
	private Transform t;
	public float fwdFuseAir, fwdWingAir, upWingAir;
	private Vector3 vFuseAir, vWingAir;
	private Rigidbody rigid;
    private float cl = 0;
    private float cd = 0;

    private float maxAlpha = 22f;
	
    #region Data table
    private float[] Cd = null;
    private float[] Cl = null;

    public void setCd(float[] cd)
    {
        Cd = cd;
    }

    public void setCl(float[] cl)
    {
        Cl = cl;
    }
	
	public void setEasyLiftFactor(float f)
	{
		easyLiftFactor = f;
	}
    #endregion Data table


    void Start()
    {
        t = transform;
        rigid = aircraft.myRigid;
    }

    void FixedUpdate()
    {
        if (Cl != null && Cd != null)
        {
            RunSim();
        }
    }

    void RunSim()
    {
        vFuseAir = aircraft.vFuseAirSpeed;
        vWingAir = t.InverseTransformDirection(vFuseAir);
        fwdWingAir = vWingAir.z;

			// calculate yaw-rotation effect on wings
        fwdWingAir += t.InverseTransformDirection(rigid.angularVelocity).y * (-t.localPosition.x) * 1f;

			// clamp at zero
        if (fwdWingAir < 0) { fwdWingAir = 0; }
        upWingAir = vWingAir.y;
		
        // An upward flow of -5 m/s at 50 m/s forward gives about 5.7 degrees before control and
        // trim are subtracted.
        alpha = -Mathf.Atan2(upWingAir, fwdWingAir) * Mathf.Rad2Deg - (alpha_control * control_damage + alpha_trim);
		
        groundEffect = 0f;

        cl = getCl(alpha) + flap_constant * flaps_damage - spoiler_constant * 0.15f + aircraft.airfoils_cl_offset + groundEffect - controlTab * control_damage;
        // Lift scales with forward airspeed squared only, while drag below uses the full airspeed.
        lift = 0.5f * cl * atmosphere.density * fwdWingAir * fwdWingAir * wingArea * easyLiftFactor;
        // Lift points perpendicular to both the airflow and the surface's right axis;
        // reverseLiftVector flips it.
        liftVector = Vector3.Cross(vFuseAir, t.right).normalized * lift;
		if(reverseLiftVector)
		{
			liftVector = - liftVector;
		}

        cd = getCd(alpha) + Mathf.Abs(flap_constant * flaps_damage) + spoiler_constant * 1f + aircraft.airfoils_cd_offset;
        drag = 0.5f * cd * atmosphere.density * vFuseAir.sqrMagnitude * wingArea;
		if (noNegativeLift && lift == 0f) { drag = 0f; }
        dragVector = -vFuseAir.normalized * drag;

        rigid.AddForceAtPosition(liftVector + dragVector, t.position);
    }

    #region Cl & Cd Table Lookup
    private float lookUp(int index, float[] data)
    {
        // Entry 0 stands for -23 degrees, so with alpha clamped to ±22 the tables need at least 46
        // entries, indices 0 to 45.
        float calc = data[index + 23];
        return calc;
    }

    private float getPoint(float alpha, float[] data)
    {
        float alpha1 = Mathf.CeilToInt(alpha) - 1;
        float alpha2 = Mathf.CeilToInt(alpha);

        float d1 = lookUp((int)alpha1, data);
        float d2 = lookUp((int)alpha2, data);

        float m = (d2 - d1);
        float b = d1 - (m * alpha1);

        // Straight line through the two whole-degree points around alpha: 3.4 blends 60% of the
        // 3-degree value with 40% of the 4-degree value, and exactly 3.0 returns the 3-degree
        // value.
        return m * alpha + b;
    }

    private float getCl(float alpha)
    {
        //clamp alpha
        if (alpha > maxAlpha) { alpha = maxAlpha; }
        if (alpha < -maxAlpha) { alpha = -maxAlpha; }

        //lookup in table
        return getPoint(alpha, Cl);
    }

    private float getCd(float alpha)
    {
        //clamp alpha
        if (alpha > maxAlpha) { alpha = maxAlpha; }
        if (alpha < -maxAlpha) { alpha = -maxAlpha; }

        //lookup in table
        return getPoint(alpha, Cd);
    }
    #endregion Cl & Cd Table Lookup
}
