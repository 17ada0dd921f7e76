/*
 * Fires one bullet per Fire call from a gun mounted on an aircraft. Setter messages store the
 * side, owner, target, timer and the AI or observer mode. Fire spawns the bullet, passes those
 * values to it by message, pushes recoil into the aircraft body and marks every third round as a
 * tracer. It also shows the muzzle flash and shell effects for a tenth of a second.
 */
using UnityEngine;
using System.Collections;

public class SimMachineGun : MonoBehaviour
{
    public int mySide = 1;

    public PhotonPlayer ownerPlayer;

    public Transform myTarget;

    public float timer = 0;

    public SimAircraft simAircraft;
    public Rigidbody aircraftRig;

    public GameObject goBullet;
    public GameObject muzzleFlash;

    public bool bulletOutAtMuzzle = true;

    public Collider[] collidersToIgnore;

    public bool isObserver = false;
    public bool isAI = false;

    public bool testFire = false;

    public ParticleEmitter peShell_emitter;

    public Transform tGunAim;

    Transform t;
    float recoil_factor;

    int tracerIndex;

    void Awake()
    {
        if (muzzleFlash)
        {
            muzzleFlash.SetActive(false);
        }
        if (peShell_emitter)
        {
            peShell_emitter.emit = false;
        }


        // Simplified graphics switch recoil off; otherwise its strength comes from the SimBullet
        // on the bullet prefab.
        if (GlobalGraphics.simplifyGraphic == 1)
        {
            recoil_factor = 0;
        }
        else
        {
            recoil_factor = goBullet.GetComponent<SimBullet>().recoil_Force;
        }
    }

    void Start()
    {
        // A random starting phase from 0 to 3 offsets the tracer rounds between guns.
        tracerIndex = Random.Range(0, 4);

        t = transform;

        if (tGunAim)
        {
            // Points the barrel at the aim point once, at start.
            t.LookAt(tGunAim);
        }

        if (muzzleFlash)
        {
            muzzleFlash.SetActive(false);
        }
    }

    void SetSide(int _mySide) //for Network
    {
        mySide = _mySide;
    }

    void SetOwnerPlayer(PhotonPlayer _ownerPlayer) //Network message
    {
        ownerPlayer = _ownerPlayer;
    }

    void SetAIMode()
    {
        isAI = true;
    }

    void SetObserverMode()
    {
        isObserver = true;
    }

    void SetTarget(Transform target)
    {
        myTarget = target;
    }

    void SetTimer(float _timer)
    {
        timer = _timer;
    }


    void FireWithTarget(Transform target)
    {
        myTarget = target;
        // The target is stored first, so the Fire started by this broadcast passes it on to the
        // bullet.
        BroadcastMessage("Fire");
    }

    IEnumerator Fire()
    {
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Play();
        }

        if (muzzleFlash)
        {
            muzzleFlash.SetActive(true);
        }

        if (peShell_emitter)
        {
            peShell_emitter.emit = true;
        }
        GameObject bullet = null;
        {
            if (bulletOutAtMuzzle)
            {
                // muzzleFlash must be assigned here, because its position is the spawn point.
                bullet = (GameObject)Instantiate(goBullet, muzzleFlash.transform.position, t.rotation);
            }
            else
            {
                bullet = (GameObject)Instantiate(goBullet, t.position, t.rotation);
            }

            // Activated before the ignore pairs are set, as physics takes them only between
            // active colliders, so the bullet cannot hit its own aircraft.
            bullet.SetActive(true);

            foreach (Collider collider in collidersToIgnore)
            {
                if (collider != null && collider.enabled)
                {
                    Physics.IgnoreCollision(bullet.GetComponent<Collider>(), collider);
                }
            }

            if (ownerPlayer != null)
            {
                bullet.BroadcastMessage("SetOwnerPlayer", ownerPlayer, SendMessageOptions.DontRequireReceiver);
            }

            if (isObserver)
            {
                // Bullets fired by an observer carry side -1.
                bullet.BroadcastMessage("SetSide", -1);
            }
            else
            {
                bullet.BroadcastMessage("SetSide", mySide);
            }

            if (simAircraft)
            {
                // When both simAircraft and aircraftRig are set, the bullet receives two start
                // speeds, and the Rigidbody's speed arrives last.
                bullet.BroadcastMessage("SetStartSpeed", simAircraft.vFuseGndSpeed.magnitude, SendMessageOptions.DontRequireReceiver);
            }

            if (aircraftRig)
            {
                bullet.BroadcastMessage("SetStartSpeed", aircraftRig.velocity.magnitude, SendMessageOptions.DontRequireReceiver);

                if (recoil_factor > 0 && !isObserver) //Disable Observer Recoil
                {
                    // Recoil pushes back along the barrel at the gun's position, so a gun mounted
                    // off-centre also adds a turning force.
                    aircraftRig.AddForceAtPosition(-t.forward * recoil_factor, t.position);
                }
            }

            if (myTarget)
            {
                bullet.BroadcastMessage("SetTarget", myTarget, SendMessageOptions.DontRequireReceiver);
            }

            // Every third shot is a tracer: starting from 0, the counter runs 1, 2, 3, and 3
            // resets it and marks the tracer. A starting value of 3 makes the very first shot a
            // tracer.
            ++tracerIndex;
            if (tracerIndex > 2)
            {
                tracerIndex = 0;
                bullet.BroadcastMessage("SetTracer", SendMessageOptions.DontRequireReceiver);
            }
            bullet.BroadcastMessage("SetTimer", timer, SendMessageOptions.DontRequireReceiver);

            // The flash and shell ejection stay on through this pause before they are switched
            // off.
            yield return new WaitForSeconds(0.1f);
        }

        if (muzzleFlash)
        {
            muzzleFlash.SetActive(false);
        }

        if (peShell_emitter)
        {
            peShell_emitter.emit = false;
        }
    }
}
