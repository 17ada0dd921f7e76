/*
 * Adds GetActive to GameObject, reporting whether the object is active in the scene hierarchy,
 * parents included.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target)
	{
		return target.activeInHierarchy;
	}
}
