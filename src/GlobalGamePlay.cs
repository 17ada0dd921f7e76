/*
 * Manages music and effects volume, voice chat and an aim gyro option. Static fields hold the
 * current values, sliders and toggles display them, and audio mixer parameters apply the volumes.
 * Start finds the object tagged FlightEnvironment, loads stored values and copies them into the
 * UI, and OnEnable repeats that copy each time the component is enabled. Slider changes are
 * delayed into GetUIValue, which reads the controls back, updates the mixer, and either starts the
 * microphone permission flow or broadcasts TurnOffVoiceChat. Volumes are stored in PlayerPrefs and
 * the two switches through VelnodexCloud.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GlobalGamePlay : MonoBehaviour {
     
    /// <summary>
    /// Becomes 1 only inside RequestMicPermission after microphone permission is confirmed; turning
    /// the toggle on does not set it directly.
    /// </summary>
    public static int enableVoiceChat = 0;
	public static int enableAIM_gyro_Control;
    
    public static float musicVol;
    public static float sfxVol;
    
    public AudioMixerGroup musicAudioGroup;
    public AudioMixerGroup sfxAudioGroup;

    public Slider sldMusicVolume;
    public Slider sldEngineSound; 
    public Toggle toggleEnableVoiceChat;
    public Toggle toggleEnableAIMgyroControl;
 
    /// <summary>
    /// Stays null when no object carries the FlightEnvironment tag, which is why every broadcast to
    /// it is guarded.
    /// </summary>
    private GameObject FlightEnv;

    public void Start()
    { 
        FlightEnv   = GameObject.FindGameObjectWithTag("FlightEnvironment" ); 
        LoadSettings();
    } 
    
    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so that first SetUIValue shows
    /// the statics as they were before LoadSettings and with FlightEnv still unset.
    /// </summary>
    void OnEnable() 
    { 
        SetUIValue(); 
    }
    public void GetUIValue()
    {   
        musicVol = sldMusicVolume.value;
        sfxVol = sldEngineSound.value; 
        
        musicAudioGroup. audioMixer. SetFloat("musicVol", musicVol); 
        sfxAudioGroup. audioMixer. SetFloat("sfxVol", sfxVol);  
 
        if (toggleEnableVoiceChat.isOn)
        { 
            // Permission is requested only when voice chat is not already on, so saving again with
            // the toggle on does not prompt twice.
            if(enableVoiceChat == 0)
            {
                // The method named here returns IEnumerator, and Unity runs such a message target
                // as a coroutine on this object and its children.
                BroadcastMessage("RequestMicPermission");
            }
        }
        else
        { 
            enableVoiceChat = 0;
            if(FlightEnv)
            { 
                FlightEnv.BroadcastMessage("TurnOffVoiceChat");
            }
        }
		
		if (toggleEnableAIMgyroControl.isOn)
        { 
			enableAIM_gyro_Control = 1;
        }
        else
        {  
			enableAIM_gyro_Control = 0;
        } 
    }
    public void SetUIValue()
    {  
        sldMusicVolume.value = musicVol;
        sldEngineSound.value = sfxVol; 
 
        // Both branches write the stored value to the mixer unchanged, so the slider's range is
        // the range of the mixer parameter.
        if (musicVol == 0f)
        {
            musicAudioGroup.audioMixer. SetFloat("musicVol", 0f);
			musicVol = 0f;
        }
        else
        {
			musicAudioGroup.audioMixer. SetFloat("musicVol", musicVol);
        }
		
		if (sfxVol == 0f)
		{
			sfxAudioGroup. audioMixer. SetFloat("sfxVol", 0f);
			sfxVol = 0f;
		}
		else
		{
			sfxAudioGroup. audioMixer. SetFloat("sfxVol", sfxVol);
		}
        
        if (enableVoiceChat == 1)
        { 
            toggleEnableVoiceChat.isOn = true;
            if(FlightEnv)
            { 
                FlightEnv.BroadcastMessage("TurnOnVoiceChat");
            }
        }
        else
        {  
            toggleEnableVoiceChat.isOn = false;
            if(FlightEnv)
            {
                FlightEnv.BroadcastMessage("TurnOffVoiceChat");
            }
        }
		
		if (enableAIM_gyro_Control == 1)
		{ 
			toggleEnableAIMgyroControl.isOn = true; 
		}
		else
		{  
			toggleEnableAIMgyroControl.isOn = false; 
		} 

    }

    IEnumerator RequestMicPermission()
    { 
        // In a scene whose name contains "gameplay" and without existing permission, the user is
        // told to enable voice chat from the lobby, the toggle is switched back off, and no
        // authorization is requested.
        if (Application.loadedLevelName.ToLower().Contains("gameplay") && !iPhoneSpeaker.CheckMicrophonePermission())
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please quit this gameplay and \nturn on VoiceChat while in the game lobby.");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            this.toggleEnableVoiceChat.isOn = false;
            yield break;
        }
        // Waits for the authorization prompt, then checks again: only a grant sets enableVoiceChat
        // to 1 and turns voice chat on, otherwise the toggle is reset to off.
        yield return Application.RequestUserAuthorization(UserAuthorization.Microphone);
        if(iPhoneSpeaker.CheckMicrophonePermission())
        { 
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "WARNING! Enable voice chat will slow down gameplays on some devices.\nWARNING! Be aware of your words on voice chat.\nRude players will be PERMANENTLY BANNED.");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            enableVoiceChat = 1;
            if(FlightEnv)
            { 
                FlightEnv.BroadcastMessage("TurnOnVoiceChat");
            }
        }
        else
        {
            this.toggleEnableVoiceChat.isOn = false;
        }
    }
    
    public void SaveSettings()
    {
        // Reading the controls first makes the saved values match what the UI shows.
        GetUIValue();
        _SaveSettings();
    } 
    
    public static void _SaveSettings()
    { 
        PlayerPrefs.SetFloat("musicVol", musicVol);
        PlayerPrefs.SetFloat("sfxVol", sfxVol);
        VelnodexCloud.SetInt("enableVoiceChat", enableVoiceChat);
		VelnodexCloud.SetInt("enableAIM_gyro_Control", enableAIM_gyro_Control);
    }
    public void LoadSettings()
    {
        _LoadSettings();
    	SetUIValue();
    }
    public static void _LoadSettings()
    { 
        // Volumes are read only when the musicVol key exists, otherwise the statics keep their
        // current values; the two switches are read unconditionally.
        if (PlayerPrefs.HasKey("musicVol"))
        {
            sfxVol   = PlayerPrefs.GetFloat("sfxVol");
            musicVol = PlayerPrefs.GetFloat("musicVol"); 
        } 
        enableVoiceChat     = VelnodexCloud.GetInt("enableVoiceChat");
		enableAIM_gyro_Control = VelnodexCloud.GetInt("enableAIM_gyro_Control");
    }
    public void OnSlidersChanged()
    {
        // Schedules a single GetUIValue 0.3 s later and ignores calls while it is pending, so
        // dragging a slider applies changes at most about once per 0.3 s.
        if(!IsInvoking("GetUIValue"))
        {
            Invoke("GetUIValue", 0.3f);
        }
    }
}
