/*
 * Turns the rigidbody's motion into flight data that the airfoils, atmosphere and other systems
 * read. FixedUpdate derives ground speed and wind-adjusted airspeed in world and local form,
 * clamped forward and upward airspeed, and vertical speed. Update eases linear drag toward body,
 * gear and airbrake drag, places the centre of mass, derives bank and pitch, schedules angular
 * drag by angle of attack and height, and locates sea level. This component only updates altitude
 * once an object tagged seaLevelTag has been found, and while altitude does not change, vertical
 * speed reads zero.
 */
using UnityEngine;

public class SimAircraft : MonoBehaviour {

	public float stallSpeed = 88f, topSpeed_kmh = 200f;	// in m/s
	public bool isAI;
	public bool isHeli;
	public float bodyDragCo;
	public Rigidbody myRigid;
    public Transform transformCG;
	
	public float airfoils_cl_offset = 0f;
	public float airfoils_cd_offset = 0f;

    public Vector3 vWind = Vector3.zero;

    public Vector3 vFuseAirSpeed;
	public Vector3 vFuseAirspeedLocal;
	public Vector3 vFuseGndSpeed;
	public Vector3 vFuseGndSpeedLocal;
	public Vector3 vFuseAngular;
	public Vector3 vFuseAngularLocal;
	
	public float fwdAirspeed;
	public float upAirspeed;
	public float fwdGndspeed;
	public float verticalSpeed;
	public float altitude;
	public float altitudeAGL;

    public LayerMask terrainLayer;
    public float bankAngle;
    public float pitchAngle;

    public string seaLevelTag = "SeaLevel";
    private Transform t,tSeaLevel;	// "tSeaLevel" = reference to the sea level gameobject

    public SimLandingGear simLandingGear;
    public SimAutoAirBrake simAutoAirbrake;
    private RaycastHit hit;
    private float prevAltitude;
    /// <summary>
    /// Velocity held across a pause so GameResume can hand it back after FreezeAll is lifted.
    /// </summary>
    private Vector3 savedMyVelocity;
    private float prevHeading;

    public float landingGearDrag_coef = 0.025f;
    public float AirbrakeDrag_coef = 0.05f;
    
	public SimAirfoil alphaProbe;
	public float maxAOA = 10f;
	public float alpha;
    /// <summary>
    /// Smoothed wind actually added to airspeed; it eases toward vWind instead of jumping when
    /// SetWind changes it.
    /// </summary>
    private Vector3 vW;

    //////////////////////////
	#region Main Code
    void SetAIAircraft()
    {
        isAI = true;
    }

	// Use this for initialization
	void Start()
	{
        t = transform;
        // The easy model starts with a high angular drag of 3.5, which Update then eases toward
        // its own targets for player fixed-wing aircraft.
        if (!GlobalInput.easyFlightModel)
        {
            GlobalInput.heliStabConstant = 20f;
        }
        else
        { 
            GlobalInput.jetEngineStartTimeFactor = 2f;
            myRigid.angularDrag = 3.5f;
        }
	}

    void GamePause()
    {
        savedMyVelocity = myRigid.velocity;
        myRigid.constraints = RigidbodyConstraints.FreezeAll;
    }

    void GameResume()
    {
        myRigid.constraints = RigidbodyConstraints.None;
        myRigid.velocity = savedMyVelocity;
    }

    void GameRestart()
    {
        savedMyVelocity = Vector3.zero;
        myRigid.velocity = savedMyVelocity;
    }

    void SetWind(Vector3 wind)
    {
        vWind = wind;
    }

    void FixedUpdate()
    {  
        //----------- Local Velocity ------------
        vFuseAngular = myRigid.angularVelocity;
        vFuseAngularLocal = t.InverseTransformDirection(vFuseAngular);
        vFuseGndSpeed = myRigid.velocity;

        // In FixedUpdate Time.deltaTime is the fixed step, so with a 0.02 s step the smoothed wind
        // closes 1% of the gap to vWind each step.
        vW = Vector3.Lerp(vW, vWind, Time.deltaTime * 0.5f);
        // Add Wind effect to Airspeed
        vFuseAirSpeed = myRigid.velocity + vW;

        vFuseAirspeedLocal = t.InverseTransformDirection(vFuseAirSpeed);
        vFuseGndSpeedLocal = t.InverseTransformDirection(vFuseGndSpeed);

        fwdAirspeed = Mathf.Max(vFuseAirspeedLocal.z, 0f);
        upAirspeed = Mathf.Max(vFuseAirspeedLocal.y, 0f);
        fwdGndspeed = vFuseGndSpeedLocal.z;
        //---------------------------------------

        if (tSeaLevel)
        {
            altitude = t.position.y - tSeaLevel.position.y;
        }
        // Finite difference per step, e.g. rising 0.1 m in a 0.02 s step gives 5 m/s; the step in
        // which sea level is first found sees the whole altitude as one jump.
        verticalSpeed = ((altitude - prevAltitude) / Time.deltaTime);
        prevAltitude = altitude;
    }

    private void Update()
    {
        float gearDrag = 0f, airbrakeDrag = 0f;
        if (simLandingGear != null && simLandingGear.gearDown)
        {
            // Gear adds half its coefficient, and the Lerp below moves drag toward the sum at 4 ×
            // deltaTime per frame.
            gearDrag = landingGearDrag_coef / 2f;
        }
        else { gearDrag = 0f; }

        if (simAutoAirbrake != null && simAutoAirbrake.AirbrakeDeploy)
        {
            airbrakeDrag = AirbrakeDrag_coef;
        }
        else { airbrakeDrag = 0f; }

        myRigid.drag = Mathf.Lerp(myRigid.drag, bodyDragCo + gearDrag + airbrakeDrag, Time.deltaTime * 4f);

        if (transformCG)
        {
            // localPosition matches the rigidbody's own space only when transformCG is a direct
            // child of the rigidbody's object.
            myRigid.centerOfMass = transformCG.localPosition;
        }

        float calc = t.eulerAngles.z;
        // eulerAngles run 0 to 360, so values above 180 become negative: 350 becomes -10 degrees
        // of bank.
        if (calc > 180f) { calc -= 360f; }
        bankAngle = calc;

        calc = t.eulerAngles.x;
        if (calc > 180f) { calc -= 360f; }
        // Negated so nose-up, which Unity reports as a negative x rotation such as 350, reads as
        // +10 degrees of pitch.
        pitchAngle = -calc;

        // Player fixed-wing aircraft only: angular drag drops once alpha reaches maxAOA, less so
        // within 20 m of the ground, and returns toward 1.5 otherwise; without a probe alpha keeps
        // its last value.
        if ( !GlobalInput.easyFlightModel && !isHeli && !isAI)
        {
            if (alphaProbe) { alpha = alphaProbe.alpha; }
            if (alpha >= maxAOA)
            {
                if (altitudeAGL > 20f)
                {
                    myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 0.25f, Time.deltaTime * 4f);
                }
                else
                {
                    myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 0.75f, Time.deltaTime * 4f);
                }
            }
            else 
            {
                myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 1.5f, Time.deltaTime * 4f);
            }
        }
        else if (GlobalInput.easyFlightModel && !isHeli && !isAI)
        {
            if (alphaProbe) { alpha = alphaProbe.alpha; }
            // The easy model also counts flight below stallSpeed as a stall, uses a 50 m
            // threshold, and recovers toward 2 at a quarter of the easing rate.
            if (fwdAirspeed < stallSpeed || alpha >= maxAOA)
            {
                if (altitudeAGL > 50f)
                {
                    myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 0.5f, Time.deltaTime * 4f);
                }
                else
                {
                    myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 1f, Time.deltaTime * 4f);
                }
            }
            else 
            { 
                myRigid.angularDrag = Mathf.Lerp(myRigid.angularDrag, 2f, Time.deltaTime * 1f);
            }
        }

        if(tSeaLevel == null)
        {
            // The tag lookup repeats every frame until a sea-level object exists; after that the
            // height-above-ground raycast runs instead.
            GameObject sea = GameObject.FindGameObjectWithTag(seaLevelTag);
            if (sea)
            {
                tSeaLevel = sea.transform;
            }
        }
        else if (Physics.Raycast(t.position, Vector3.down, out hit, 50000f, 272))
            {
            altitudeAGL = hit.distance;
            }

    }
    #endregion
}
