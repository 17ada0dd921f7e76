/*
 * Decides once a second whether the airbrake is out, from throttle, the X key and forward
 * airspeed, and keeps the animation, upward messages and sound in step. SimAircraft reads
 * AirbrakeDeploy to add airbrake drag. The brake is retracted once, 3 s after start.
 */
using UnityEngine;

public class SimAutoAirBrake : MonoBehaviour {
	public AudioSource airbrakeSound;
	public AnimationMixer animationMixer;
    public SimAircraftControl aircraftControl;
    public SimAircraft aircraft;
    public float airbrakeControl;
    public bool NoDeployWhenGearDown;

    private float animationSpeed = 5f;
    private float throttleMinActivate = 0.1f;
    public float airspdMinActivate = 385.83f;
    public float airspdMinDeactivate = 365.83f;

    public bool AirbrakeDeploy = true;
    public bool useThrottle = true;

    void Start()
    {
        // Publishes the activation speed as top speed: 385.83 m/s × 3.6 ≈ 1389 km/h.
        if (aircraft) { aircraft.topSpeed_kmh = (airspdMinActivate * 3.6f); }
        Invoke("SlowStart", 3f);
        InvokeRepeating("SlowUpdate", 1f, 1f);
    }

    void SlowStart()
    {
        retractAirbrake();
    }

    void SlowUpdate()
    {
        // Set before the decision below, so airbrakeControl reflects the state from the previous
        // second.
        if (AirbrakeDeploy) { airbrakeControl = 1f; }
        else { airbrakeControl = 0f; }
        
        if (aircraftControl)
        {
            // Deploy and retract speeds differ: after deploying above 385.83 m/s with throttle up,
            // the brake stays out until airspeed falls below 365.83 m/s.
            if (((aircraftControl.inputThrottle < throttleMinActivate || Input.GetKey (KeyCode.X)) && useThrottle) || aircraft.fwdAirspeed >= airspdMinActivate) 
            {
                if(NoDeployWhenGearDown && animationMixer.gearDown)
                {
                    retractAirbrake();
                }
                else
                {
                    deployAirbrake();
                }
            }
            else if (((aircraftControl.inputThrottle < throttleMinActivate) &&useThrottle) || aircraft.fwdAirspeed<airspdMinDeactivate)
            {
                retractAirbrake();
                AirbrakeDeploy = false;
            }
        }
    }

	private void Update()
	{
		if(airbrakeSound)
		{
			if(AirbrakeDeploy)
			{
				// Target volume rises with speed: 75 m/s gives 0.5, 125 m/s gives 1.
				airbrakeSound.volume = Mathf.Lerp(airbrakeSound.volume,1 * (aircraft.fwdAirspeed - 25)/100, Time.deltaTime * 2);
			}
			else
			{
				airbrakeSound.volume = Mathf.Lerp(airbrakeSound.volume,0, Time.deltaTime * 2);
			}
		}
	}

    void deployAirbrake()
    {
        if (animationMixer)
        {
            animationMixer.AirbrakeDeploy(true, animationSpeed);
        }
        AirbrakeDeploy = true;

        SendMessageUpwards("SendAirbrakeDeploy", SendMessageOptions.DontRequireReceiver);
    }

    void retractAirbrake()
    {
        if (animationMixer)
        {
            animationMixer.AirbrakeDeploy(false, animationSpeed);
        }
        AirbrakeDeploy = false;
        SendMessageUpwards("SendAirbrakeRetract", SendMessageOptions.DontRequireReceiver);
    }
}
