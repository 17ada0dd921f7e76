/*
 * At Start, loops musicClip through the player only when the global distribution matches.
 */
using UnityEngine;

public class GameDistMusic : MonoBehaviour {
	public GlobalDist.GameDistribution gameDist;
	public AudioClip musicClip;
	public AudioSource player;
	// Use this for initialization
	void Start () {
		if(GlobalDist.gameDist == gameDist){
			player.clip = musicClip;
			player.loop = true;
			player.Play();
		}
	}
}
