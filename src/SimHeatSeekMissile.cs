/*
 * Flies a guided missile. Fire releases the missile from its mount and, after a delay, lights the
 * motor. FixedUpdate then applies thrust, steers toward myTarget once trackDelay has passed, and
 * removes the missile when engineTime runs out. OnTriggerEnter detonates on a qualifying contact
 * and sends randomized damage to the object hit. Target messages set the lock, filtered by
 * guideMode; heat-seek and active-radar locks can change only before ignition.
 */
using UnityEngine;
using System.Collections;

public class SimHeatSeekMissile : MonoBehaviour
{
    public enum GuideMethod
    {
        ActiveRadar,
        SemiActiveRadar,
        HeatSeek
    }
    public GuideMethod guideMode = GuideMethod.HeatSeek;

    public float rocketMotorForce = 10000;

    public float mySide = 1;
    public float maxSpeed = 680;

    public float damage = 1000;

    public float engineTime = 22;
    public float trackDelay = 1f;
    public float maxPitchFOV = 25f;
    public float maxYawFOV = 25f;
    public float manuFactor = -1f;

    public PhotonPlayer ownerPlayer;

    /// <summary>
    /// EngineStartDelay delays thrust after ignition inside FixedUpdate, while engineStartDelay
    /// delays ignition itself inside Fire.
    /// </summary>
    public float EngineStartDelay;
    public float engineStartDelay;

    public GameObject Explosion_prefab;
    public Collider[] collidersToIgnore;

    public GameObject trailRender;

    public Transform myTarget;
    public Transform tLooker;

    float time;
    bool isArmed;

    bool rockEngineOn;

    float dropTime;
    public bool damagePlayerOnly;
    bool notIgnite;
    bool notLock;

    bool isExploded;

    void Start()
    {
        t = transform;
        trailRender.SetActive(false);
        // Pairs this missile's collider with each listed collider so that the two never collide.
        if (collidersToIgnore != null)
        {
            foreach (Collider collider in collidersToIgnore)
            {
                Physics.IgnoreCollision(gameObject.GetComponent<Collider>(), collider);
            }
        }
    }

    Transform t;
    float targetPitchAngle;
    float targetYawAngle;
    float temp;

    void FixedUpdate()
    {
        if (rockEngineOn)
        {
            // This is the time in seconds since ignition. Every timing check below is measured
            // from dropTime, not from spawn.
            time = Time.time - dropTime;

            if (time > trackDelay && myTarget != null && notLock == false)
            {
                // isArmed is set only here, so OnTriggerEnter does not detonate a missile that
                // never tracked a target.
                isArmed = true;
                TrackTarget();
            }

            if (time > EngineStartDelay)
            {
                // Thrust is applied only while the speed is at or below maxSpeed, which holds the
                // speed near that cap.
                if(GetComponent<Rigidbody>().velocity.magnitude <= maxSpeed)
                {
                    GetComponent<Rigidbody>().AddForce(t.forward * rocketMotorForce);
                }
                else
                {
                    BroadcastMessage("FadeSmokeParticle", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (time > engineTime)
            {
                BroadcastMessage("FadeSmokeParticle", SendMessageOptions.DontRequireReceiver);
                // This call repeats on every later step; the one-second delay lets the smoke fade
                // first.
                Destroy(gameObject, 1);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A hit counts only after the first second since ignition. Colliders on layers 16, 17, 9
        // and 5 and objects with either aim spot tag are ignored.
        if (time > 1 && isArmed == true && other.gameObject.layer != 16 && other.gameObject.layer != 17 && other.gameObject.layer != 9 && other.gameObject.layer !=5 && other.tag != "aimSpotUSA" && other.tag!="aimSpotNVA")
        {
            if (isExploded)
            {
                return;
            }
            isExploded = true;

            if (notIgnite == true)
            {
                rockEngineOn = false;
                return;
            }

            if (ownerPlayer != null)
            {
                other.SendMessageUpwards("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
                other.BroadcastMessage("SetLastDamageByPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
            }


            if (damagePlayerOnly)
            {
                // A random factor from 0.5 to 1.2 scales the damage, so 1000 becomes 500 to 1200.
                // The side travels in y so that receivers can skip friendly hits.
                other.SendMessageUpwards("DamagePlayerOnly", new Vector2(damage * Random.Range(0.5f, 1.2f), mySide), SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                other.SendMessageUpwards("Damage", new Vector2(damage * Random.Range(0.5f, 1.2f), mySide), SendMessageOptions.DontRequireReceiver);
            }

            BroadcastMessage("FadeSmokeParticle", SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject, 1);

            Instantiate(Explosion_prefab, transform.position, Quaternion.identity);
        }
    }

    //For Observer use
    void SetObserverMode()
    {
        mySide = -1;
    }

    void SetSide(int side)
    {
        mySide = side;
    }

    void SetOwnerPlayer(PhotonPlayer _ownerPlayer) //Network message
    {
        ownerPlayer = _ownerPlayer;
    }

    IEnumerator Fire()
    {
        // Removing both mount joints frees the missile from its carrier before the motor starts.
        Destroy(gameObject.GetComponent<FixedJoint>());
        Destroy(gameObject.GetComponent<HingeJoint>());

        yield return new WaitForSeconds(engineStartDelay);

        // A roll from 0 to 100 at or below the global ratio marks the missile as unable to lock,
        // so it never tracks.
        float AARadarMalRatio = Random.Range(0f, 100f);
        if (AARadarMalRatio <= Global.SemiActiveRadarMissileMalRatio)
        {
            notLock = true;
        }

        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Play();
        }

        dropTime = Time.time;
        trailRender.SetActive(true);
        rockEngineOn = true;
    }

    void TrackTarget()
    {
       // Keeps the current speed but points the velocity along the nose, so each turn redirects
       // all of the motion.
       GetComponent<Rigidbody>().velocity = t.forward * GetComponent<Rigidbody>().velocity.magnitude;
        tLooker.LookAt(myTarget);

        // Unity reports these angles from 0 to 360. Shifting values above 180 gives a signed
        // offset, so 350 becomes -10.
        temp = tLooker.localEulerAngles.x;
        if (temp > 180)
        {
            temp -= 360;
        }
        targetPitchAngle = temp;

        temp = tLooker.localEulerAngles.y;
        if (temp > 180)
        {
            temp -= 360;
        }
        targetYawAngle = temp;

        // The target must lie within half of each field of view: with 25 degrees, that is within
        // 12.5 degrees either way.
        if (Mathf.Abs(targetPitchAngle) <= maxPitchFOV / 2 && Mathf.Abs(targetYawAngle) <= maxYawFOV / 2)
        {
            // A manuFactor of -1 snaps the nose onto the target. Any other value turns toward it
            // by a step of deltaTime times manuFactor.
            if (manuFactor == -1)
            {
                t.LookAt(myTarget);
            }
            else
            {
                float anglex = Mathf.LerpAngle(t.eulerAngles.x, tLooker.eulerAngles.x, Time.deltaTime * manuFactor);
                float angley = Mathf.LerpAngle(t.eulerAngles.y, tLooker.eulerAngles.y, Time.deltaTime * manuFactor);
                float anglez = Mathf.LerpAngle(t.eulerAngles.z, tLooker.eulerAngles.z, Time.deltaTime * manuFactor);
                t.eulerAngles = new Vector3(anglex, angley, anglez);
            }
        }
        else
        {
            // Dropping the lock stops tracking until a target message sets a new one, and in
            // heat-seek and active modes no such message is accepted after ignition.
            myTarget = null;
        }
    }

    void SetHeatSeekTarget(Transform target)
    {
        // Heat-seek locks are fixed at ignition, so set or clear messages that arrive later are
        // ignored.
        if (guideMode == GuideMethod.HeatSeek && !rockEngineOn)
        {
            myTarget = target;
        }
    }

    void SetSemiActiveTarget(Transform target)
    {
        // Semi-active guidance accepts targets both before and after ignition.
        if (guideMode == GuideMethod.SemiActiveRadar)
        {
            myTarget = target;
        }
    }

    void SetActiveTarget(Transform target)
    {
        if (guideMode == GuideMethod.ActiveRadar && !rockEngineOn)
        {
            myTarget = target;
        }
    }

    void ClearHeatSeekTarget()
    {
        if (guideMode == GuideMethod.HeatSeek && !rockEngineOn)
        {
            myTarget = null;
        }
    }

    void ClearSemiActiveTarget()
    {
        if (guideMode == GuideMethod.SemiActiveRadar)
        {
            myTarget = null;
        }
    }
}
