/*
 * Static enums for game title, edition and store platform, plus the selected edition, the selected
 * platform, and store and web link strings.
 */
using UnityEngine;

public class GlobalDist : MonoBehaviour {

	/// <summary>
	/// Global.composeGameVersion puts the member name, such as WW2, into the version string.
	/// </summary>
	public enum GameTitle{
		VIETNAM,
		KOREA,
		WW2
	}

	public enum GameDistribution{
		USAF,
		VPAF,
		USN,
		STRIKE,
		KOREA,
		WW2
	}
	
	public enum PlatformDistribution{
		IOS,
		AMA,
		GOO,
		MAC_STORE
	}
	
	
	public static GlobalDist.GameDistribution gameDist;
	public static GlobalDist.PlatformDistribution platDist;

	public static string AppStore_URL;
	public static string AppStore_FULL_URL;
	
	public static string FaceBookPageURL		="https://social.skyfighters.example/page";
	public static string FaceBookAppURL         ="fb://profile/000000000000000";
	public static string WebsiteURL				="http://www.skyfighters.example";
	
	public static string CustomerSupportURL="http://skyfighters.example/customer-support/";
}
