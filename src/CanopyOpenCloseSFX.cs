using UnityEngine;

/// <summary>
/// Lowers the outdoor sound mixer to -7 while the main camera is on layer 10 and the canopy is
/// closed, and sets it back to 0 otherwise.
/// </summary>
public class CanopyOpenCloseSFX : MonoBehaviour {

    public SimAutoCanopy simAutoCanopy;

	public UnityEngine.Audio.AudioMixerGroup SFX_outdoor_mixer;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (simAutoCanopy != null && Camera.main.gameObject.layer == 10 && !simAutoCanopy.isCanopyOpen)
        {
			SFX_outdoor_mixer.audioMixer.SetFloat("SFX_outdoor_vol", -7);
		}
		else
        {
			SFX_outdoor_mixer.audioMixer.SetFloat("SFX_outdoor_vol", 0);
		}
	}

    void OnDestroy()
    {
		// Restores the level so it does not stay lowered after this object is destroyed.
		SFX_outdoor_mixer.audioMixer.SetFloat("SFX_outdoor_vol", 0);
	}
}
