/*
 * Enables the lens flare only while scene fog is on.
 */
using UnityEngine;

public class FlareRenderOnFog : MonoBehaviour {
	public LensFlare lensFlare;

	void Update () {
		if (RenderSettings.fog)
		{
			lensFlare.enabled = true;
		} else
		{
			lensFlare.enabled = false;
		}
	}
}
