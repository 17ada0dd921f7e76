/*
 * Plays the attached AudioSource when a CatapultLaunchSoundPlay message arrives.
 */
using UnityEngine;

public class CatapultCockpitSoundPlayer : MonoBehaviour {

    void CatapultLaunchSoundPlay()
    {
        GetComponent<AudioSource>().Play();
    }
}
