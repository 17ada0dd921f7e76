/*
 * Hands out formation slots in array order, one per call, then null once used up; three positions
 * give slots 0, 1, 2, then null. Followers also get myRigid to match speed.
 */
using UnityEngine;

public class FormationManager : MonoBehaviour {
    public Rigidbody    myRigid;
    public string teamID;
    public Transform[] formationPositions;

    private int index= 0;

    public ActionManager_AI[] teamMembers;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public Transform requestPosition(){
        if (index <formationPositions.Length){
            index ++;
            return formationPositions[index-1];
        }
        return null;
    }


    public Rigidbody requestRigidbody(){
        return myRigid;
    }
}
