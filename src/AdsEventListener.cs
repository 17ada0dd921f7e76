/*
 * Component whose enable, disable and interstitial handlers all have empty bodies.
 */
using UnityEngine;

public class AdsEventListener : MonoBehaviour
{
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void interstitialReceivedAdEvent()
	{
	}
}
