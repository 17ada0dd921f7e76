/*
 * Swaps the _DecalTex texture on the target renderers to show damage stages, and applies the same
 * stage to copies identified by part name. Start saves each renderer's original decal. Damage
 * picks stage 1 to 3 from the damage controller's health percentage, sends it through StateSyncNET
 * and applies it locally. Explode applies stage 4 and sets isExplode, so RePair, which restores
 * the saved decals, does nothing after that. The REMOTE_ methods apply a stage only when the part
 * name matches this transform's name.
 */
using UnityEngine;

public class TextureDamageController : MonoBehaviour
{
    private PartialDamageController damageController;
    public Renderer[] targetRenderers;
    public Texture damage1;
    public Texture damage2;
    public Texture damage3;
    public Texture damage4;

    private Texture[] orgTextures;

    [HideInInspector]
    public Rigidbody mainRigid;
    [HideInInspector]
    public StateSyncNET stateSync;
    private bool isExplode;

    private void SetRigidbodyRef(Rigidbody rig)
    {
        // The StateSyncNET found here is what Damage and Explode use to send the stage by part
        // name.
        mainRigid = rig;
        stateSync = mainRigid.GetComponent<StateSyncNET>(); ;
    }

    private void Start()
    {
        damageController = GetComponent<PartialDamageController>();

        orgTextures = new Texture[targetRenderers.Length];

        for(int i=0; i<targetRenderers.Length; i++)
        {
            // Reading .material gives each renderer its own material instance, so the saved
            // originals and later swaps affect only these renderers.
            orgTextures[i] = targetRenderers[i].material.GetTexture("_DecalTex");
        }

    }

    private void Damage(Vector2 vDamage)
    {
        if (damageController.simDamage == null)
        {
            return;
        }
        float h = damageController.myHealthPercentage;

        // Health 97 gives stage 1, 90 gives stage 2 and 80 gives stage 3; at 100 or below 75
        // nothing changes, so the last stage applied stays.
        if (h < 100f && h >= 95f)
        {
            stateSync.ApplyDamageTexture1(transform.name);
            ApplyDamageTexture1();
        }
        else if (h < 95f && h >= 85f)
        {
            stateSync.ApplyDamageTexture2(transform.name);
            ApplyDamageTexture2();
        }
        else if (h < 85f && h >= 75f)
        {
            stateSync.ApplyDamageTexture3(transform.name);
            ApplyDamageTexture3();
        }
    }

    private void ApplyDamageTexture1()
    {
        foreach (Renderer r in targetRenderers)
        {
            r.material.SetTexture("_DecalTex", damage1);
        }
    }

    private void ApplyDamageTexture2()
    {
        foreach (Renderer r in targetRenderers)
        {
            r.material.SetTexture("_DecalTex", damage2);
        }
    }

    private void ApplyDamageTexture3()
    {
        foreach (Renderer r in targetRenderers)
        {
            r.material.SetTexture("_DecalTex", damage3);
        }
    }

    private void ApplyDamageTexture4()
    {
        foreach (Renderer r in targetRenderers)
        {
            r.material.SetTexture("_DecalTex", damage4);
        }
    }

    /// <summary>
    /// The name check keeps a stage meant for one part from changing another part that receives the
    /// same call.
    /// </summary>
    private void REMOTE_ApplyDamageTexture1(string partName)
    {
        if(partName == transform.name)
        {
            ApplyDamageTexture1();
        }
    }

    private void REMOTE_ApplyDamageTexture2(string partName)
    {
        if (partName == transform.name)
        {
            ApplyDamageTexture2();
        }
    }

    private void REMOTE_ApplyDamageTexture3(string partName)
    {
        if (partName == transform.name)
        {
            ApplyDamageTexture3();
        }
    }

    private void REMOTE_ApplyDamageTexture4(string partName)
    {
        if (partName == transform.name)
        {
            ApplyDamageTexture4();
        }
    }

    private void Explode()
    {
        isExplode = true;

        if (stateSync)
        {
            stateSync.ApplyDamageTexture4(transform.name);
        }

        ApplyDamageTexture4();

    }

    private void RePair()
    {
        // After an explosion the stage-4 texture stays even if a repair comes in.
        if(isExplode)
        {
            return;
        }

        for (int i = 0; i < targetRenderers.Length; i++)
        {
            targetRenderers[i].material.SetTexture("_DecalTex", orgTextures[i]);
        }
    }



    

}
