/*
 * Handles failure, smoke and repair for one engine, using the object's name to match messages. A
 * local hit with a PartialDamageController rolls for failure at once, while a remote hit only
 * forwards the engine name upward. A failure broadcasts EngineFailed to goEngine and spawns smoke
 * both here and through an upward message. Repair clears the failure and smoke unless the engine
 * has exploded.
 */
using UnityEngine;

public class SimEngineDamageManager : MonoBehaviour {
    public bool isRemote;
    public bool isEngineFailed = false;
    public GameObject goEngine;
    public SimDamagablePart simDamage;

    /// <summary>
    /// Static, so one value is shared by every engine.
    /// </summary>
    public static float maxEngineDamage = 75f;

	private Transform t;
    private bool isExplode = false;

    public GameObject[] prefab_SmokeFlames;
    private PartialDamageController partialDamageController;

	// Use this for initialization
	void Start () 
	{
		t = transform;
        partialDamageController = GetComponent<PartialDamageController>();
	}

    void Damage(Vector2 vDamage)
    {
        // Without a PartialDamageController, a local non-remote hit changes nothing.
        if (isRemote)
        {
            SendMessageUpwards("EngineDamage", t.name, SendMessageOptions.DontRequireReceiver); 
        }
        else
        {
            if (partialDamageController)
            {
                REMOTE_EngineDamage(t.name);
            }
        }
    }
	
    void REMOTE_EngineDamage(string engineName)
    {
		if(engineName == t.name)
		{
	        float chance = 100f;
			if(partialDamageController)
			{
				chance = partialDamageController.myHealthPercentage;
			}
			else
			if(simDamage)
			{
				chance = simDamage.health_percent;
			}
	
	        // Fails when a random value between 0 and 75 exceeds health: at 40% health about 47%
	        // of rolls fail, and at 75% or more none do.
	        if(!isEngineFailed && Random.Range(0, maxEngineDamage) > chance)
	        {
	            isEngineFailed = true;
	            if(goEngine)
	            {
	                goEngine.BroadcastMessage("EngineFailed",SendMessageOptions.DontRequireReceiver);
	            }
	
	            REMOTE_EngineFireSmokeEffects(t.name);
				SendMessageUpwards("EngineFireSmokeEffects", t.name, SendMessageOptions.DontRequireReceiver);
	        }
		}
    }

    void REMOTE_EngineFireSmokeEffects(string engineName)
    {
		if(engineName == t.name)
		{
	        foreach (GameObject go in prefab_SmokeFlames)
	        {
	            GameObject smk = (GameObject)Instantiate(go);
	            smk.transform.parent = t;
	            smk.transform.localPosition = Vector3.zero;
	            // The fixed name is how RemoveAllSmokes finds these children later.
	            smk.name = "SmokeFlame";
	        }
		}
    }

    void REMOTE_RepairEngine(string engineName)
    {
        isEngineFailed = false;
        RemoveAllSmokes();
    }

    void RemoveAllSmokes()
    {
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.name == "SmokeFlame")
            {
                // Destroy takes effect after the frame, so child indices stay valid while looping.
                Destroy(t.GetChild(i).gameObject);
            }
        }
    }

    void Explode()
    {
        isExplode = true;
        RemoveAllSmokes();
    }

    void RePair()
    {
        if(isExplode) { return; }

        // Objects whose name contains _downed_part are not repaired.
        if (!t.name.Contains("_downed_part"))
        {
            SendMessageUpwards("RepairEngine", t.name, SendMessageOptions.DontRequireReceiver);
            REMOTE_RepairEngine(t.name);
        }
    }

}
