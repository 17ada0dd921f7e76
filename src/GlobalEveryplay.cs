/*
 * Keeps four recording preferences as static 0/1 integers, mirrors three of them in UI toggles,
 * and stores all four through VelnodexCloud under keys named after the fields. On Start,
 * LoadSettings reads the stored values (or defaults) and then copies them onto the toggles.
 * SaveSettings works the other way: it reads the toggles into the statics and then writes them.
 * The static underscore methods need no instance, so other code can load or save without the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalEveryplay : MonoBehaviour {
    
    /// <summary>
    /// No toggle sets this value, so it is only loaded and saved and keeps whatever the store
    /// holds.
    /// </summary>
    public static int isDontRecordHUD = 0;

    public static int isAutoStartRecorder;
    public static int isAutoStartFacecam; 
    public static int isRecorderAsGuncam;

    public Toggle recorderToggle;
    public Toggle facecamToggle;
    public Toggle guncamToggle;
    

    void Start()
    {
        LoadSettings(); 
    }

    public void SetValue()
    {  
        isAutoStartRecorder = recorderToggle.isOn?1:0;
        isAutoStartFacecam  = facecamToggle.isOn?1:0;
		isRecorderAsGuncam = guncamToggle.isOn?1:0;
    }
    public void SaveSettings()
    {  
        SetValue();
        _SaveSettings();
    }
    public void SetSliderToggleValue()
    {    
        recorderToggle.isOn = isAutoStartRecorder>0?true:false;
        facecamToggle.isOn  = isAutoStartFacecam>0?true:false;
        guncamToggle.isOn = isRecorderAsGuncam>0?true:false;
    }
    public void LoadSettings()
    { 
        _LoadSettings();
        SetSliderToggleValue();
    }
    
    public static void _SaveSettings()
    {  
        VelnodexCloud.SetInt("isDontRecordHUD", isDontRecordHUD);
        VelnodexCloud.SetInt("isAutoStartRecorder", isAutoStartRecorder);
        VelnodexCloud.SetInt("isAutoStartFacecam", isAutoStartFacecam);
        VelnodexCloud.SetInt("isRecorderAsGuncam", isRecorderAsGuncam);
    }
    public static void _LoadSettings()
    {
        // Only the isDontRecordHUD key decides whether all four values are read, since
        // _SaveSettings always writes the four keys together.
        if(VelnodexCloud.HasKey("isDontRecordHUD"))
        {
            isDontRecordHUD = VelnodexCloud.GetInt("isDontRecordHUD");
            isAutoStartRecorder = VelnodexCloud.GetInt("isAutoStartRecorder");
            isAutoStartFacecam = VelnodexCloud.GetInt("isAutoStartFacecam");
            isRecorderAsGuncam = VelnodexCloud.GetInt("isRecorderAsGuncam");
        }
        else
        {
            _LoadDefault();
        }
    }

    public static void _LoadDefault()
    {
        isDontRecordHUD     = 0; 
        isAutoStartRecorder = 0;
        isAutoStartFacecam  = 0;
    }
    
}
