/*
 * Every two seconds, checks the global realtime shadow setting and, when it has changed, sets the
 * sun light to no shadows or hard shadows.
 */
using UnityEngine;

public class SunLightManager : MonoBehaviour {
	
	/// <summary>
	/// Starting at -1 makes the first poll always apply the current setting.
	/// </summary>
	private int prevShadowSetting = -1;
		
	public Light sunLight;
	
	void Start () {
		InvokeRepeating("SlowUpdate", 0.0f, 2.0f);
	}
	
	void SlowUpdate () {
		
		if (prevShadowSetting != GlobalGraphics.realtimeShadow) {
			prevShadowSetting = GlobalGraphics.realtimeShadow;
			if (GlobalGraphics.realtimeShadow == 0) {
				sunLight.shadows = LightShadows.None;
			} else {
				sunLight.shadows = LightShadows.Hard;
			}
		}
		
	}
	
}
