/*
 * Plays the assigned click clip through the linked audio source whenever PlaySound is called.
 */
using UnityEngine;

public class ButtonClickSound : MonoBehaviour {

    public AudioClip clickSound;

    public AudioSource _audioSource;

    public void PlaySound()
    {
        _audioSource.clip = clickSound;
        _audioSource.Play();
    }
}
