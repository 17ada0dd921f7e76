/*
 * Turns damage into a plane's downing sequence. Each Damage message waits half a second, then
 * checks health against minimumHealth. The first time health is at or below it, the plane starts
 * burning, broadcasts Explode and a jettison tap, and stops being a target unless it is the
 * player. It also fails every engine and breaks off one random section. PlaneDamageSync performs
 * each visible break and forwards its name upward.
 */
using UnityEngine;
using System.Collections;

public class SimPlaneDamage : MonoBehaviour
{
    public GameObject[] smokeFlames;

    public GameObject[] LeftWings;
    public GameObject[] RightWings;
    public GameObject[] Engines;
    public GameObject[] Elevators;

    public GameObject[] leftWingRenders;
    public GameObject[] rightWingRenders;
    public GameObject[] rearFuseRenders;

    public SimDamagablePart simDamagable;

    public AudioSource alarm;

    public float minimumHealth = 0;

    bool isExploded;

    public bool test = false;
    public bool testBig = false;
    public bool testSmall = false;

    void Start()
    {
        // Overrides the inspector value, so the sequence starts at 30 percent health.
        minimumHealth = 30;
    }

    IEnumerator Damage(Vector2 vDamage)
    {
        // Health is read after this pause, not at the moment of the hit.
        yield return new WaitForSeconds(0.5f);


        if (simDamagable != null && simDamagable.health_percent <= minimumHealth)
        {
            if (GetComponent<Rigidbody>())
            {
                // With zero angular drag, any spin the wreck has continues unchecked.
                GetComponent<Rigidbody>().angularDrag = 0;
            }

            if (alarm)
            {
                alarm.Play();
            }

            if (!isExploded)
            {
                // The burn starts after one second and repeats every second.
                InvokeRepeating("BurnUpdate",1,1);
                BroadcastMessage("Explode");
                BroadcastMessage("TouchTap", "tapJettison");



                isExploded = true;

                // Other planes drop to layer 0 and lose their tag, while the player keeps both.
                if (gameObject.tag != "Player")
                {
                    gameObject.layer = 0;
                    gameObject.tag = "Untagged";
                }
                gameObject.name = gameObject.name + "_Downed";

                PlaneDamageSync("ShowSmoke");

                // The upper bound is exclusive for integers, so the roll gives 1, 2 or 3, one for
                // each case below.
                int breakPart = Random.Range(1, 4);

                foreach (GameObject go in Engines)
                {
                    go.BroadcastMessage("EngineFailed", SendMessageOptions.DontRequireReceiver);
                }

                switch (breakPart)
                {
                    case 1:
                        PlaneDamageSync("LeftWing");
                        break;
                    case 2:
                        PlaneDamageSync("RightWing");
                        break;
                    case 3:
                        PlaneDamageSync("RearFuse");
                        break;
                }
            }
        }
    }

    void PlaneDamageSync(string partName)
    {
        // The part name is sent upward first, and the local effect follows for every name,
        // including ShowSmoke.
        this.SendMessageUpwards("PlaneDamageSyncNET", partName, SendMessageOptions.DontRequireReceiver);

        switch (partName)
        {
            case "LeftWing":
                foreach (GameObject go in LeftWings)
                {
                    go.SetActive(false);
                }
                foreach (GameObject go in leftWingRenders)
                {
                    Utils.PartBreakOff(go, 500, GetComponent<Rigidbody>().velocity);
                }
                break;
            case "RightWing":
                foreach (GameObject go in RightWings)
                {
                    go.SetActive(false);
                }

                foreach (GameObject go in rightWingRenders)
                {
                    Utils.PartBreakOff(go, 500, GetComponent<Rigidbody>().velocity);
                }
                break;
            case "RearFuse":
                foreach (GameObject go in Elevators)
                {
                    go.SetActive(false);
                }

                foreach (GameObject go in rearFuseRenders)
                {
                    Utils.PartBreakOff(go, 500, GetComponent<Rigidbody>().velocity);
                }
                break;
            case "ShowSmoke":
                foreach (GameObject go in smokeFlames)
                {
                    GameObject go2 = (GameObject)Instantiate(go);
                    go2.transform.parent = transform;
                    go2.transform.localPosition = Vector3.zero;
                }
                break;
        }
    }

    /// <summary>
    /// Each tick removes 1% to 5% of total health, so a total of 1000 loses 10 to 50.
    /// </summary>
    void BurnUpdate() { simDamagable.health -= UnityEngine.Random.Range(0.01f, 0.05f) * simDamagable.health_total; }


}
