/*
 * Plays a random hit sound when a Damage message arrives. It picks from the big-damage clips when
 * the amount in vDamage.x reaches bigDamage and such clips exist, and from the ordinary clips
 * otherwise. For example, 250 against a bigDamage of 200 picks a big clip.
 */
using UnityEngine;

public class SimDamageSoundEffects : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] audioClips;
    public AudioClip[] audioClip_bigDamage;
    public float bigDamage = 200;

    void Damage(Vector2 vDamage)
    {
        if (audioSource == null)
        {
            return;
        }

        if (vDamage.x >= bigDamage && audioClip_bigDamage.Length > 0)
        {
            PlayBigDamageSound();
        }
        else
        {
            PlaySmallDamageSound();
        }
    }

    void PlayBigDamageSound()
    {
        audioSource.PlayOneShot(audioClip_bigDamage[Random.Range(0, audioClip_bigDamage.Length)]);
    }

    void PlaySmallDamageSound()
    {
        audioSource.PlayOneShot(audioClips[Random.Range(0, audioClips.Length)]);
    }
}
