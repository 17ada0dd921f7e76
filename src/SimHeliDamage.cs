/*
 * Reacts to hits on a helicopter once its health falls to minimumHealth percent. Damage ignores
 * hits from its own side. On the first low-health hit, it starts a repeating burn and spawns smoke
 * locally and over the network. It also broadcasts Explode and fails a random rotor, with a random
 * engine failing some seconds later. The alarm replays on every low-health hit.
 */
using UnityEngine;

public class SimHeliDamage : MonoBehaviour
{
    public SimDamagablePart simDamagable;
    public GameObject[] smokeFlames;

    public AudioSource alarm;

    public GameObject[] rotors;
    public GameObject[] engines;
    float minimumHealth = 20f;

    bool isExploded;
    bool isBurning;
    public bool test = false;

    void InstantiateSmokeFlames()
    {
        //make sure network instantiate Smoke Particle
        this.SendMessageUpwards("InstantiateSmokeFlamesNET", SendMessageOptions.DontRequireReceiver);


        //Local instantiate
        foreach (GameObject go in smokeFlames)
        {
            GameObject go2 = (GameObject)Instantiate(go);
            go2.transform.parent = transform;
            go2.transform.localPosition = Vector3.zero;
        }
    }

    void Damage(Vector2 vDamage)
    {
        if (simDamagable == null)
        {
            return;
        }

        float mySide = vDamage.y;

        //Unable to damage by friendly
        if (mySide == simDamagable.mySide)
        {
            return;
        }

        //Explode
        if (simDamagable.health_percent <= minimumHealth)
        {
            if (!isBurning)
            {
                isBurning = true;
                // The interval is drawn once, between 2 and 5 seconds, and then kept for the whole
                // burn.
                InvokeRepeating("BurnUpdate", 0, UnityEngine.Random.Range(2f,5f));
            }


            if (alarm)
            {
                alarm.Play();
            }

            if (!isExploded)
            {

                InstantiateSmokeFlames();
                BroadcastMessage("Explode");
                isExploded = true;

                switch (UnityEngine.Random.Range(1, 2))
                {
                    case 1:
                        if(rotors.Length > 0)
                        {
                            rotors[UnityEngine.Random.Range(0, rotors.Length)].BroadcastMessage("RotorFailed");
                            // Random.Range with integers excludes the upper bound, so the engine
                            // fails 5 to 9 seconds after the rotor.
                            Invoke("EngineFailNow", UnityEngine.Random.Range(5, 10));
                        }
                        break;
                    case 2:
                        EngineFailNow();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each tick deals 1% of total health, so a total of 500 loses 5 per tick. Side 0 passes the
    /// friendly check unless this craft's side is 0, and the message also reaches Damage here.
    /// </summary>
    void BurnUpdate() { BroadcastMessage("Damage", new Vector2(0.01f * simDamagable.health_total, 0)); }

    void EngineFailNow()
    {
        if (engines.Length > 0)
        {
            engines[UnityEngine.Random.Range(0, engines.Length)].BroadcastMessage("EngineFailed");
        }
    }
}
