/*
 * Sets the objective type from a side code sent by message: 0, 1 and 2 map to the three values,
 * and any other code leaves it unchanged.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour {
	
	public enum ObjectiveType{
		NotPrimary,
		PrimarySide1,
		PrimarySide2
	}
	
	public ObjectiveType myObjectiveType;
	
	
	void PrimaryTargetSideCode(int code){
		switch(code){
		case 0:
			myObjectiveType = ObjectiveType.NotPrimary;
			break;
		case 1:
			myObjectiveType = ObjectiveType.PrimarySide1;
			break;
		case 2:
			myObjectiveType = ObjectiveType.PrimarySide2;
			break;
		}
	}
}
