/*
 * Plays a flip-book animation by toggling GameObjects about six times a second. Run shows one
 * runnings frame at a time in a loop. Sit and Stand hide all run frames and show a single pose.
 */
using UnityEngine;

public class FastAnimation : MonoBehaviour {
	public enum AniMode
	{
		Sit,
		Stand,
		Run
	}

	public GameObject stand;
	public GameObject sit;
	public GameObject[] runnings;
	public AniMode aniMode = AniMode.Stand;
	Renderer[] seq;
	int counter;
	// Use this for initialization
	void Start () {
		InvokeRepeating("SlowUpdate", 0, 0.1667f);
	}
	
	void SlowUpdate()
	{
		switch (aniMode)
		{
		case AniMode.Run:
			stand.SetActive(false);
			sit.SetActive(false);
			// Hides the previous frame, wrapping to the last one. With 3 frames, counter 0 hides
			// [2] and shows [0].
			if (counter-1 >= 0)
			{
				runnings[counter - 1].SetActive(false);
			} else
			{
				runnings[runnings.Length - 1].SetActive(false);
			}

			runnings[counter].SetActive(true);
			counter++;

			if (counter >= runnings.Length)
			{
				counter = 0;
			}
			break;
		case AniMode.Sit:
			turnOffAllRuns();
			sit.SetActive(true);
			stand.SetActive(false);
			break;
		case AniMode.Stand:
			turnOffAllRuns();
			sit.SetActive(false);
			stand.SetActive(true);
			break;
		}
	}

	void turnOffAllRuns()
	{
		foreach (GameObject go in runnings)
		{
			go.SetActive(false);
		}
	}
}
