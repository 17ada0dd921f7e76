/*
 * Joins this plane to a formation: every 5 s, after a first 5 s wait, it searches all
 * FormationManager objects for one with the same teamID, takes a slot and the leader's rigidbody
 * from it and activates FollowFlight_AI toward that slot.
 */
using UnityEngine;

public class ActionManager_AI : MonoBehaviour {
    public string teamID;
    public Transform    tFormationPosition;

    public FollowFlight_AI followFlightAI;

    void Awake(){
        followFlightAI.gameObject.SetActive(false);
    }


    void Start (){
        InvokeRepeating ("SlowUpdate", 5,5);
    }

    void SlowUpdate (){

        // Searching stops once a slot is held; a full formation returns null, so the search
        // repeats on the next tick.
        if (teamID!=null && tFormationPosition==null){
            FormationManager[] formationManagers =  FindObjectsOfType<FormationManager>();
            foreach (FormationManager fm in formationManagers){
                if (fm.teamID==teamID){
                    tFormationPosition = fm.requestPosition();
                    followFlightAI.targetRigid = fm.requestRigidbody();
                    followFlightAI.tTarget = tFormationPosition;
                    followFlightAI.gameObject.SetActive(true);
                }
            }
        }
    }
}
