/*
 * On each enable, copies this RectTransform's sizeDelta onto the parent's, so the parent takes the
 * child's width and height; the parent must have a RectTransform.
 */
using UnityEngine;

public class AutoAdjustWH : MonoBehaviour {
		
		RectTransform targetRectTransform;
		RectTransform myRectTransform;
		
		// Use this for initialization
		void OnEnable () {
			targetRectTransform = transform.parent.GetComponent<RectTransform>();
			myRectTransform = GetComponent<RectTransform>();
			targetRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x , myRectTransform.sizeDelta.y);
		}
	}
