using UnityEngine;

public class SimNegativeGEngineShutoff : MonoBehaviour
{
    public SimTurbineEngine engine;
    public Gmeter gMeter;
    bool act = false;
    bool cutOff;
    void Start()
    {
        // The g check stays off for the first 10 seconds.
        Invoke("SlowStart", 10.0f);
    }
    void SlowStart()
    {
        act = true;
    }

    void Update()
    {
        // Only in Realistic mode. Any negative g stops the engine, and an engine it stopped turns
        // back on as soon as g is zero or more.
        if(GlobalGamePlayInterface.gameDiffMode  == GlobalGamePlayInterface.GameDiffMode.Realistic && act)
        {
            if(gMeter.g < 0.0f)
            {
                cutOff |= engine.engineON;
                engine.engineON = false;
            }
            else if (cutOff)
            {
                engine.engineON = true;
                cutOff = false;
            }
        }
    }
}
