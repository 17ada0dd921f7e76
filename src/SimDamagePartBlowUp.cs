/*
 * Gives a damageable part three one-shot reactions, each reached by a message. Explode spawns an
 * explosion, attaches fire or smoke and hides the listed objects. Destroyed replaces the part with
 * a ruin that keeps its motion, and StruckWater replaces it with a splash. Each reaction has its
 * own flag, so a repeat of the same message does nothing, and isStruckWater also suppresses the
 * explosion effect in Destroyed.
 */
using UnityEngine;

public class SimDamagePartBlowUp : MonoBehaviour
{
    public GameObject ruin_prefab; //Ruin
    public GameObject explosion_prefab; //Explosion Effect
    public GameObject waterSplashPrefab; //Water splash effect

    public bool isDestroyed;

    public GameObject[] fire_smoke_prefabs;
    public GameObject[] gameObjectsToDisableAfterExplode;
    public bool isExplode;
    public bool isStruckWater;


    void Start()
    {
        if (GetComponent<Rigidbody>())
        {
            // Hands this part's Rigidbody to every receiver on this object and its children.
            BroadcastMessage("SetRigidbodyRef", GetComponent<Rigidbody>(), SendMessageOptions.DontRequireReceiver);
        }
    }

    void Destroyed()
    {
        if (!isDestroyed)
        {
            // Layer 0 is set before the early return, so even a part without a ruin leaves its
            // former layer.
            gameObject.layer = 0;
            isDestroyed = true;

            if (explosion_prefab && !isStruckWater)
            {
                Instantiate(explosion_prefab, transform.position, Quaternion.identity);
            }

            if (ruin_prefab == null)
            {
                return;
            }

            GameObject go = (GameObject)Instantiate(ruin_prefab, transform.position, transform.rotation);

            if (go.GetComponent<Rigidbody>() && GetComponent<Rigidbody>())
            {
                // The ruin inherits the part's motion. Continuous detection keeps it from passing
                // through terrain at that speed. Only done when the part itself has a Rigidbody.
                go.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                go.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
                go.GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity;
            }

            Destroy(gameObject);
        }
    }


    void StruckWater()
    {
        if (isStruckWater)
        {
            return;
        }

        isStruckWater = true;
        if (waterSplashPrefab)
        {
            Instantiate(waterSplashPrefab, transform.position, Quaternion.identity);
        }

        if (gameObject)
        {
            Destroy(gameObject);
        }
    }

    void Explode()
    {
        if (isExplode == true)
        {
            return;
        }

        isExplode = true;

        gameObject.layer = 0;
        if (explosion_prefab)
        {
            Instantiate(explosion_prefab, transform.position, Quaternion.identity);
        }



        foreach (GameObject go in fire_smoke_prefabs)
        {
            // Effects spawn with this part's rotation, then are parented and moved to its origin
            // so they follow the burning part.
            GameObject go2 = (GameObject)Instantiate(go, transform.position, transform.rotation);
            go2.transform.parent = transform;
            go2.transform.localPosition = Vector3.zero;
        }

        foreach (GameObject go in gameObjectsToDisableAfterExplode)
        {
            // Every entry must be assigned, because each one is deactivated directly.
            go.SetActive(false);
        }
    }
}
