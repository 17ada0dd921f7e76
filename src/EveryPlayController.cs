/*
 * Drives an Everyplay gameplay recorder from a UI. A start/stop button follows the recording state
 * each frame, and the edit and share buttons appear only in the MainUI scene. When face cam is
 * enabled, starting first requests camera permission and sets startRecorder; the permission
 * callback then opens and lays out the face-cam preview and starts recording. Recording can also
 * start automatically at Start from saved settings.
 */
using UnityEngine;

public class EveryPlayController : MonoBehaviour {
	public UnityEngine.UI.Image btnStartStopButtonImage;
	public UnityEngine.UI.Text btnStartStopButtonText;
	public UnityEngine.UI.Button buttonEditVideo;
	public UnityEngine.UI.Button buttonShareVideo;
	public GameObject toggTurnOnFaceCam;
	private bool startRecorder = false;

	void Start ()
	{
		if( Application.loadedLevelName!="MainUI"){
			buttonEditVideo.gameObject.SetActive(false);
			buttonShareVideo.gameObject.SetActive(false);
		}
		Everyplay.SetLowMemoryDevice (true);
		// Saved settings must be loaded before SlowStart reads the auto-start flag.
		GlobalEveryplay._LoadSettings();
		if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported ()) {
			
			Everyplay.FaceCamRecordingPermission += CheckForRecordingPermission;
		} else {
		}
		SlowStart ();
	}
	
	void SlowStart ()
	{

		if (GlobalEveryplay.isAutoStartRecorder==1 && !Everyplay.IsRecording()){
			btnStartStopRecordVideo_Click();
		}
	}

	void CheckForRecordingPermission(bool granted)
	{	
		if (granted) {
			Everyplay.FaceCamStartSession();
			Everyplay.FaceCamSetPreviewOrigin(Everyplay.FaceCamPreviewOrigin.TopRight);
			Everyplay.FaceCamSetPreviewScaleRetina(true);
			Everyplay.FaceCamSetPreviewBorderWidth(2);


			// A tablet gets a preview twice the phone's size and vertical offset.
			if (Everyplay.GetUserInterfaceIdiom() == 1) { // Tablet
				Everyplay.FaceCamSetPreviewSideWidth(96);
				Everyplay.FaceCamSetPreviewPositionX(2);
				Everyplay.FaceCamSetPreviewPositionY(48);
				
			} else { // Phone
				Everyplay.FaceCamSetPreviewSideWidth(48);
				Everyplay.FaceCamSetPreviewPositionX(2);
				Everyplay.FaceCamSetPreviewPositionY(24);

			}
			// Recording starts here only when StartRecorder asked for the permission; a request
			// from the face-cam toggle leaves startRecorder false.
			if(startRecorder){
				Everyplay.StartRecording();
				startRecorder = false;
			}
		}else{

		}
	}
	
	public void btnStartStopRecordVideo_Click()
	{

		if(!Everyplay.IsRecordingSupported()){
			// Without recorder support, only a message box is raised through SendMessageUpwards.
			SendMessageUpwards(MessageBoxCaller.MessageBox_Text,"Unable to start recorder.\nGame recording is not supported on this platform.");
			SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
			return;
		}
		
		if(Everyplay.IsRecording()){
			// Stopping also ends any running face-cam session.
			autoStartFaceCamToggle_ValChanged(false);
			Everyplay.StopRecording();
		}else{
			StartRecorder();
		}
	}

	void StartRecorder(){

		// Permission is requested only when face-cam auto-start is on and no session is running
		// yet; otherwise recording starts at once.
		if(GlobalEveryplay.isAutoStartFacecam==1 && !Everyplay.FaceCamIsSessionRunning()){
			startRecorder = true;
			Everyplay.FaceCamRequestRecordingPermission();
		}else{
			Everyplay.StartRecording();
		}
	}

	public void btnEditVideo()
	{
		// Play last recording with Everyplay built-in media player
		Everyplay.PlayLastRecording();

	}
	


	public void btnShareVideo()
	{
		Everyplay.Show();
	}

	void Update ()
	{
		if(!Everyplay.IsRecordingSupported()){
			return;
		}
		if(!Everyplay.IsRecording()){
			btnStartStopButtonImage.color = Color.green;
			btnStartStopButtonText.text = "START\nRecorder";
			toggTurnOnFaceCam.SetActive(true);
		}else{
			btnStartStopButtonImage.color = Color.red;
			btnStartStopButtonText.text = "STOP\nRecorder";		
			toggTurnOnFaceCam.SetActive(false);
		}  
	}

	public void autoStartRecorderToggle_ValChanged(bool val){

	}

	public void autoStartFaceCamToggle_ValChanged(bool val){
		if(!Everyplay.IsRecordingSupported()){
			return;
		}
		if(val){
			 Everyplay.FaceCamRequestRecordingPermission();
		}else{
			if(Everyplay.FaceCamIsSessionRunning()){
				Everyplay.FaceCamStopSession();
			}
		}
	}
}
