/*
 * Turns a part's falling health into fire and then an explosion. Damage reads the health
 * percentage from the PartialDamageController on the same object. Between the explode and fire
 * thresholds the part ignites once: it adds a stats line, spawns fire and smoke children, tells
 * other clients through StateSyncNET and starts a one-second Timer. Below the explode threshold
 * the part breaks once. Timer keeps lowering health, so a burning tank ends in an explosion, and
 * RePair puts out a fire unless the part has exploded.
 */
using UnityEngine;

public class GasTankDamageController : MonoBehaviour {

    public bool isEasyToCatchFire;

    /// <summary>
    /// The thresholds are static, so every tank shares them; one tank with isEasyToCatchFire raises
    /// the fire threshold to 85 for all of them.
    /// </summary>
    static public float maxFireDamage = 75;
    static public float maxExplodeDamage = 50;

    public GameObject[] fire_smoke_prefabs;

    PartialDamageController damageController;
    public PartBreakableController[] partBreaks;

    StatTextManager statsText;
    bool fireEffect;
    bool isExplode;

    Rigidbody mainRigid;

    public GasTankDamageController() {
    }

    void SetRigidbodyRef(Rigidbody rig) {
        mainRigid = rig;
    }

    void Start() {
        statsText = (StatTextManager)FindObjectOfType(typeof(StatTextManager));
        damageController = GetComponent<PartialDamageController>();

        if (isEasyToCatchFire) {
            maxFireDamage = 85;
        }
    }

    void Damage(Vector2 vDamage) {

        if (damageController.simDamage == null) {
            return;
        }

        float myHealth = damageController.myHealthPercentage;

        // With the default thresholds, health 60 ignites, 49 explodes, and 75 or more does
        // nothing.
        if (myHealth >= maxExplodeDamage && myHealth < maxFireDamage) {
            if (!fireEffect) {
                fireEffect = true;

                if (statsText) {
                    statsText.AddText("Gas tank on fire");
                }

                InvokeRepeating("Timer", 1.0f, 1.0f);
                ExecuteFireEffect();

                // tell everyone
                mainRigid.GetComponent<StateSyncNET>().ExecuteFireEffect(this.transform.name);
            }
        } else if (myHealth < maxExplodeDamage && damageController.simDamage != null && !isExplode) {

            // SPLINTER UP!!

            isExplode = true;

            // Without breakable parts the whole damage model receives ExecuteExplode; otherwise
            // each part gets BreakAway with false.
            if (partBreaks.Length == 0) {
                damageController.simDamage.BroadcastMessage("ExecuteExplode", SendMessageOptions.DontRequireReceiver);
            } else {
                foreach (PartBreakableController partBreak in partBreaks) {
                    partBreak.BroadcastMessage("BreakAway", false, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void ExecuteFireEffect() {
        foreach (GameObject fire_smoke in fire_smoke_prefabs) {
            GameObject new_fire = (GameObject)GameObject.Instantiate(fire_smoke, transform.position, transform.rotation);
            new_fire.transform.parent = transform;
            new_fire.transform.localPosition = Vector3.zero;
        }
    }

    void REMOTE_ExecuteFireEffect(string partName) {
        // Matching is by transform name, so any part with the same name lights up too.
        if (partName == this.transform.name) {
            ExecuteFireEffect();
        }
    }

    void Timer() {
        // once something is on fire, it will burn more and more

        damageController.myHealthPercentage -= 1f;
        // Starting from 74, health needs 25 one-second ticks to fall below 50 and explode.
        Damage(Vector2.zero);

    }

    void Explode() {
        isExplode = true;
    }

    void RePair() {
        if (isExplode) {
            return;
        }

        if (IsInvoking("Timer")) {
            CancelInvoke("Timer");
        }
        fireEffect = false;

        // Every child is destroyed, not just the spawned fire effects.
        for (int i = 0; i < transform.childCount; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
