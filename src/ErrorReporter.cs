using UnityEngine;
using Ionic.Zlib;

public class ErrorReporter : MonoBehaviour
{
	/// <summary>
	/// test is raised 3 s after Start and cleared on the next frame; nothing else happens.
	/// </summary>
	public bool test = false;
	public ErrorReporter() { }
	
	// Use this for initialization
	void Start ()
	{
		Invoke ("SlowStart", 3f);
	}
	
	void SlowStart ()
	{
		test = true;

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (test) {
			test = false;
			
		}
	}
}
