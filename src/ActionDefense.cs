/*
 * Picks one random evasive action from the array for the current altitude band and activates it;
 * when a child reports ActionCompleted upward, this object deactivates itself, switches off all
 * three arrays and reports OnDefendCompleted.
 */
using UnityEngine;

public class ActionDefense : MonoBehaviour {
    public SimAircraft  aircraft;

    public GameObject[] lowALT_actions;
    public GameObject[] highALT_actions;
    public GameObject[] midALT_actions;

    public float lowALT =2000;
    public float hiALT = 5000;

    void OnEnable(){
        // With the defaults: below 2000 is low, above 5000 high, 2000 to 5000 inclusive mid; an
        // empty array for the chosen band throws, since Random.Range(0,0) returns 0.
        if (aircraft.altitude<lowALT){
            lowALT_actions[Random.Range(0,lowALT_actions.Length)].SetActive(true);
        }else if (aircraft.altitude>hiALT){
            highALT_actions[Random.Range(0,highALT_actions.Length)].SetActive(true);
        }else{
            midALT_actions[Random.Range(0,midALT_actions.Length)].SetActive(true);
        }
    }

    void OnDisable(){
        foreach (GameObject g in lowALT_actions) g.SetActive(false);
        foreach (GameObject g in highALT_actions) g.SetActive(false);
        foreach (GameObject g in midALT_actions) g.SetActive(false);

        SendMessageUpwards("OnDefendCompleted");
    }

    void ActionCompleted(){
        if (gameObject.activeSelf){
            gameObject.SetActive(false);
        }
    }
}
