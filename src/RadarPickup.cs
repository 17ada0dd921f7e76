/*
 * Makes the object radar-detectable only after an RWR sound: Awake moves it to layer 0,
 * RWR_Audible restores its layer and RadarPainted tag, and SlowUpdate reverts it after ten
 * one-second ticks with no new sound.
 */
using UnityEngine;

public class RadarPickup : MonoBehaviour
{
	private int myLayer;
	private int timer;
	private string pickupTag = "RadarPainted";

	void Awake()
	{
		myLayer = gameObject.layer;
		gameObject.layer = 0;
	}

	void Start()
	{
		InvokeRepeating("SlowUpdate", 1, 1);
	}

	private void SlowUpdate()
	{
		if (timer > 0)
		{
			timer--;
			if (timer == 0)
			{
				gameObject.layer = 0;
				gameObject.tag = "Untagged";
			}
		}
	}

	void RWR_Audible(AudioClip sound)
	{
		gameObject.tag = pickupTag;
		gameObject.layer = myLayer;
		timer = 10;
	}

	void RWR_Audible_Loop(AudioClip sound)
	{
		RWR_Audible(sound);
	}
}
