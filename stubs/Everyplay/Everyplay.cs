// Stand-in for Everyplay video recording: nothing is captured; the recording and face-cam states are kept as values.
public static class Everyplay
{
	public enum FaceCamPreviewOrigin
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}

	public delegate void FaceCamRecordingPermissionDelegate(bool granted);

	public static event FaceCamRecordingPermissionDelegate FaceCamRecordingPermission;

	static bool recordingSupported = true;
	static bool faceCamPermission;
	static bool recording;
	static bool paused;
	static bool faceCamSession;

	// host side: only a test calls this
	public static void TestSetSupport(bool isRecordingSupported, bool faceCamPermissionGranted)
	{
		recordingSupported = isRecordingSupported;
		faceCamPermission = faceCamPermissionGranted;
	}

	public static bool IsSupported() { return recordingSupported; }
	public static bool IsRecordingSupported() { return recordingSupported; }
	public static bool IsRecording() { return recording; }
	public static bool IsPaused() { return recording && paused; }

	// 0 is a phone; a headless machine has no tablet idiom.
	public static int GetUserInterfaceIdiom() { return 0; }

	public static void SetLowMemoryDevice(bool state) { }

	public static void StartRecording()
	{
		if (recordingSupported)
		{
			recording = true;
			paused = false;
		}
	}

	public static void StopRecording()
	{
		recording = false;
		paused = false;
	}

	public static void PauseRecording()
	{
		paused = recording;
	}

	public static void ResumeRecording()
	{
		paused = false;
	}

	// There is no recorded video to play or share.
	public static void PlayLastRecording() { }
	public static void Show() { }

	public static void FaceCamRequestRecordingPermission()
	{
		if (FaceCamRecordingPermission != null)
		{
			FaceCamRecordingPermission(faceCamPermission);
		}
	}

	public static bool FaceCamIsSessionRunning() { return faceCamSession; }

	public static void FaceCamStartSession()
	{
		faceCamSession = faceCamPermission;
	}

	public static void FaceCamStopSession()
	{
		faceCamSession = false;
	}

	// The preview is never drawn, so its layout is not kept.
	public static void FaceCamSetPreviewOrigin(FaceCamPreviewOrigin origin) { }
	public static void FaceCamSetPreviewScaleRetina(bool autoScale) { }
	public static void FaceCamSetPreviewBorderWidth(int width) { }
	public static void FaceCamSetPreviewSideWidth(int width) { }
	public static void FaceCamSetPreviewPositionX(int x) { }
	public static void FaceCamSetPreviewPositionY(int y) { }
}
