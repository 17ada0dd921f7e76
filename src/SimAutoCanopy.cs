/*
 * Keeps the canopy open while slow and closes it once ground speed passes canopyLimitSpeed,
 * checked once a second. canopyOpen turns false as soon as closing starts. isCanopyOpen, and for
 * the player GlobalInput.isCanopyOpen, only turn false after the close animation time has passed.
 */
using UnityEngine;

public class SimAutoCanopy : MonoBehaviour {
    public AnimationMixer aniMixer;
    public SimAircraft acf;
    public float aircraftGNDSpd;
    public bool canopyOpen = true;
    public float canopyLimitSpeed = 15f;
    public float canopyOpenCloseSpeed = 3f;
    public bool isCanopyOpen = true;
    public bool isAI;

    void SetAIAircraft()
    {
        isAI = true;
    }

	// Use this for initialization
	void Start () 
	{
        InvokeRepeating("SlowUpdate", 1f, 1f);
        canopyOpen = true;
        isCanopyOpen = true;
        if (!isAI)
        {
            GlobalInput.isCanopyOpen = true;
        }
		// Without an aircraft, speed -1 stays below limit 0, so OpenCanopy's speed check always
		// passes and SlowUpdate never closes the canopy.
		if(acf == null)
		{
			aircraftGNDSpd = -1;
			canopyLimitSpeed = 0;
		}
	}

    void SlowUpdate()
    {
        if (acf)
        {
            aircraftGNDSpd = acf.vFuseGndSpeed.magnitude;
            // With the default limit, 16 m/s closes the canopy and 15 m/s does not.
            if (aircraftGNDSpd > canopyLimitSpeed)
            {
                CloseCanopy();
            }
        }
    }

	private void OpenCanopy()
    {
		// Opening sets both flags at once, unlike closing.
		if(!canopyOpen && aircraftGNDSpd < canopyLimitSpeed)
		{
			canopyOpen = true;
            isCanopyOpen = true;
            if (!isAI)
            {
                GlobalInput.isCanopyOpen = true;
            }

			aniMixer.CanopyOpenAni(true, canopyOpenCloseSpeed);
            SendMessageUpwards("CanopyOpen", SendMessageOptions.DontRequireReceiver);
		}
    }

    private void CloseCanopy()
    {
        if(canopyOpen)
        {
            // With the default 3 s, the closed flag is published 3 s after the animation starts.
            Invoke("DelayCloseCanopy", canopyOpenCloseSpeed);
            canopyOpen = false;
            
            aniMixer.CanopyOpenAni(false, canopyOpenCloseSpeed);
            SendMessageUpwards("CanopyClose", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void DelayCloseCanopy()
    {
        isCanopyOpen = false;
        if (!isAI)
        {
            GlobalInput.isCanopyOpen = false;
        }
    }

    void InitialStateSync()
    { 
        if (canopyOpen)
        {
            SendMessageUpwards("CanopyOpen", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards("CanopyClose", SendMessageOptions.DontRequireReceiver);
        }
    }
}
