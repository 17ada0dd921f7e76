/*
 * Once a second, deploys the spoilers when throttle is below 0.1 or X is held, and retracts them
 * otherwise. A single retraction also runs 3 s after start.
 */
using UnityEngine;

public class SimAutoSpoilers : MonoBehaviour {
    public AnimationMixer animationMixer;
	public SimAircraftControl aircraftControl;
    public SimAirfoil[] airfoils;
    public bool isSwingWingsSpoiler;

    private float animationSpeed = 5f;
    private float throttleMinActivate = 0.1f;
    private float spoilerConstant = 0.25f;

	// Use this for initialization
	void Start () 
	{
        Invoke("SlowStart", 3f);
        InvokeRepeating("SlowUpdate", 1f, 1f);
	}

    void SlowStart()
    {
        retractSpoilers();
    }

    void SlowUpdate()
    {
        if (aircraftControl.inputThrottle < throttleMinActivate || Input.GetKey(KeyCode.X))
		{
			// Swing-wing aircraft keep the spoilers in once the wings have swept to 0.25 or more.
			if (isSwingWingsSpoiler && animationMixer.swingWingsPos >= 0.25f)
			{
				retractSpoilers();
			}
			else
			{
				deploySpoilers();
			}
        }
        else
        {
            retractSpoilers();
        }
    }

    void deploySpoilers()
    {
        if (animationMixer)
        {
            animationMixer.SpoilersDeploy(true,animationSpeed);
        }

        foreach (SimAirfoil ss in airfoils)
        {
            // In SimAirfoil, 0.25 cuts Cl by 0.25 × 0.15 = 0.0375 and adds 0.25 to Cd.
            ss.spoiler_constant = spoilerConstant;
        }
    }

    void retractSpoilers()
    {
        if (animationMixer)
        {
            animationMixer.SpoilersDeploy(false, animationSpeed);
        }

        foreach (SimAirfoil ss in airfoils)
        {
            ss.spoiler_constant = 0f;
        }
    }


}
