/*
 * Plays background clips in random order and switches the audio source off while the saved music
 * volume is -40. LateStart pushes the saved music and effects volumes into their mixers after 1
 * second. SlowUpdate runs at 3 seconds and then every 4, rechecks the volume and starts a new clip
 * once the last one has ended.
 */
using UnityEngine;
using UnityEngine.Audio;

public class BGMusicManager : MonoBehaviour {
	public static bool isEnable = true;
	public AudioSource audioSource;
	public AudioClip[] musicSet1;
	public AudioMixerGroup musicAudioGroup;
	public AudioMixerGroup sfxAudioGroup;
	static int playedIndex = -1;

	void Awake () {
		audioSource.enabled = false;
	}
	// Use this for initialization
	void Start () {
		InvokeRepeating ("SlowUpdate",3f,4f);
		Invoke ("LateStart",1f);
	}
	
	void LateStart(){
		musicAudioGroup.audioMixer.SetFloat("musicVol",GlobalGamePlay.musicVol);
		sfxAudioGroup.audioMixer.SetFloat("sfxVol",GlobalGamePlay.sfxVol);
		if(GlobalGamePlay.musicVol==-40f){
			isEnable = false;
		}else{
			isEnable = true;
		}
		audioSource.enabled = isEnable;
	}

	void PlayRandom(){
		int rdm = Random.Range(0,musicSet1.Length);
		// There is only one reroll, so a clip can still repeat; playedIndex is static and is
		// shared by every instance.
		if(rdm == playedIndex){
			rdm = Random.Range(0,musicSet1.Length);
		}
		playedIndex = rdm;
		audioSource.ignoreListenerPause = true;
		audioSource.clip = musicSet1[rdm];
		audioSource.loop = false;
		audioSource.Play();
	}
	void SlowUpdate(){
		if(GlobalGamePlay.musicVol==-40f){
			isEnable = false;
		}else{
			isEnable = true;
		}
		audioSource.enabled = isEnable;

		if(!audioSource.isPlaying && isEnable){
			PlayRandom();
		}
	}
}
