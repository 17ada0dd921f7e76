/*
 * Switches the text between fully transparent and opaque red every delay seconds, starting after
 * one delay, using a repeating invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBlinking : MonoBehaviour {

	private bool toggle;
	public Text text;
	public float delay = 0.25f;
	// Use this for initialization
	void Start () 
	{
		InvokeRepeating("SlowUpdate",delay,delay);
	}
	
	void SlowUpdate()
	{
		if(toggle)
		{
			toggle=false;
			text.color = new Color(0,0,0,0);
		}
		else{
			toggle=true;
			text.color = new Color(1,0,0,1);
		}
	}
}
