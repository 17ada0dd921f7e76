using UnityEngine;

public class GlobalAds : MonoBehaviour
{
	
	public static bool disableAds=false;
	
	public static bool displayFullScreenAd=false;	//Play full screen add at Lose screen right now.
	
	/// <summary>
	/// Only true is written. While the key exists, loading gives true whatever its value.
	/// </summary>
	public static void SaveSettings(){
		if(disableAds){
			VelnodexCloud.SetInt("disableAds",1);
		}
	}
	
	public static void _LoadSettings(){
		if(VelnodexCloud.HasKey("disableAds")){
			disableAds=true;
		}else
			disableAds=false;
	}
	
	
}
