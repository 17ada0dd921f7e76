/*
 * Loads the MainUI scene, replacing the current one, as soon as this object wakes.
 */
using UnityEngine;

public class LaunchGame : MonoBehaviour {
    void Awake()
    {
        // load mainUI
        Application.LoadLevel("MainUI");
        
    }
}
