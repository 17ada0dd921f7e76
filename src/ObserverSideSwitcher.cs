/*
 * Puts the object on side 1 or side 2 by moving it to layer 13 or 15 and pointing every gunner
 * radar at that side's target layer. Any other side value only updates mySide.
 */
using System.Security.Authentication;
using UnityEngine;

public class ObserverSideSwitcher : MonoBehaviour
{
	public LayerMask side_1_gunner_target_layer, side_2_gunner_target_layer;
	public SimRadar[] gunnerRadars;
	public int mySide = 1;

	void SetSide (int newSide)
	{
		mySide = newSide;
		switch (mySide) {
		case 1:
			gameObject.layer = 13;
			foreach (SimRadar gr in gunnerRadars) {
				gr.targetLayer = side_1_gunner_target_layer;
			}
			break;
		case 2: 
			gameObject.layer = 15;
			foreach (SimRadar gr in gunnerRadars) {
				gr.targetLayer = side_2_gunner_target_layer;
			}
			break;
		}
	}
}
