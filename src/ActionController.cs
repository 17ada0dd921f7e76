/*
 * Activates the pilotActions entry at brainActionIndex and deactivates the rest whenever Update
 * sees the index change, so other scripts switch manoeuvres just by writing the index; disabling
 * resets the index to 0 and switches every action off.
 */
using UnityEngine;

public class ActionController : MonoBehaviour {
    public int brainActionIndex = 0;
    private int brainActionIndex_prev;
    public GameObject[] pilotActions;


    void OnEnable () {
        transform.parent.BroadcastMessage ("StartAutoPilot", SendMessageOptions.DontRequireReceiver);
        pilotActions[brainActionIndex].SetActive(true);
	}

    void OnDisable(){
        brainActionIndex = 0;
        foreach (GameObject g in pilotActions){
            g.SetActive(false);
        }

    }

    void Update(){
        if (brainActionIndex!=brainActionIndex_prev){
            brainActionIndex_prev = brainActionIndex;
            foreach (GameObject g in pilotActions){
                g.SetActive(false);
            }
            pilotActions[brainActionIndex].SetActive(true);
        }
    }
}
