/*
 * Places range diamonds in inverse proportion to target distance: with rangeFactor 1, a distance
 * of 500 puts them at 0.002. They stay put in the easy flight model or at zero radar range.
 */
using UnityEngine;

public class GunsightRangeProjector : MonoBehaviour
{
	public SimRangeDisplay rangeDisplay;
	public Transform[] diamonds;
	public float targetDistance;
	public float rangeFactor = 1f;
	
	private void Update()
	{
		if (GlobalInput.easyFlightModel)
		{
			return;
		}
		this.targetDistance = this.rangeDisplay.distance;
		foreach (Transform transform in this.diamonds)
		{
			if (this.rangeDisplay.radarRange > 0f)
			{
				transform.localPosition = new Vector3(0f, 1f / this.targetDistance * this.rangeFactor, 0f);
			}
		}
	}
}
