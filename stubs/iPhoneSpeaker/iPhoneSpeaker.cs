// Stand-in for the iOS microphone-permission plug-in: there is no microphone here, so permission is not granted unless a test grants it.
public static class iPhoneSpeaker
{
	static bool microphonePermission;

	public static bool CheckMicrophonePermission()
	{
		return microphonePermission;
	}

	// host side: only a test calls this
	public static void TestSetMicrophonePermission(bool granted)
	{
		microphonePermission = granted;
	}
}
