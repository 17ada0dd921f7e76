/*
 * Keeps one networked unit as a child of this spawner, matched to it by an id hashed from the
 * spawner's path in the hierarchy. On enable it first adopts any existing AIGroundSyncDamage with
 * that id. Only the master client spawns a new scene object, and only when nothing was found and
 * the spawner has no children. Disabling or destroying the spawner removes its unit.
 */
using UnityEngine;

public class SpawnOnStart : MonoBehaviour
{

    public GameObject prefab;
    public GameObject target;
    public string id;


    void Start()
    {
    }

    void OnEnable()
    {
        CollectChildren();
        if (PhotonNetwork.isMasterClient && target == null && transform.childCount == 0)
        {
            object[] ins = { id };
            // The id is passed to the spawned object as instantiation data.
            target = PhotonNetwork.InstantiateSceneObject(prefab.name, transform.position, transform.rotation, 0, ins);
            target.transform.parent = transform;
            target.transform.localPosition = Vector3.zero;
            target.transform.localEulerAngles = Vector3.zero;
        }
    }

    void CollectChildren()
    {
        // The path runs from this object up to the root. For example, Spawner under Base under Map
        // gives "Spawner/Base/Map", so spawners with the same path get the same id.
        id = GlobalSecurity.Md5Sum(Build_ID_name_recursively(transform));

        AIGroundSyncDamage[] a = GameObject.FindObjectsOfType<AIGroundSyncDamage>();
        // Every match is moved under this spawner, and target ends as the last match found.
        foreach (AIGroundSyncDamage b in a)
        {
            if (b.id == id)
            {
                target = b.gameObject;
                b.gameObject.transform.parent = this.transform;
                b.gameObject.transform.localPosition = Vector3.zero;
                b.gameObject.transform.localEulerAngles = Vector3.zero;
            }

        }
    }

    void OnDisable()
    {
        // when the spawner is being destroyed, we need to destroy the AI units as well.

        if (target)
        {
            // The master client removes the unit across the network; other clients only destroy
            // their local copy.
            if (PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.Destroy(target);
            }
            else
            {
                Destroy(target);
            }
        }
    }

    void OnDestroy()
    {
        OnDisable();
    }

    string Build_ID_name_recursively(Transform _t)
    {
        string id = _t.name;

        if (_t.parent != null)
        {
            id += "/" + Build_ID_name_recursively(_t.parent);
        }
        else
        {
        }

        return id;
    }



}
