using UnityEngine;

/// <summary>
/// Holds one list of parts to disable and one to enable.
/// </summary>
public class PlatformSpecificPartRenderManager : MonoBehaviour
{
	public GameObject[] partsToDisable;
	public GameObject[] partsToEnable;

	// Use this for initialization
	void Start ()
	{	
	}
}
