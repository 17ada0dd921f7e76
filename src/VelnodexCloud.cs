/*
 * Static wrapper over the P31Prefs store. Every key is encoded with GlobalSecurity.StringEnc
 * before it reaches the store, while each set or get also records the value under the plain key in
 * the save-restore manager's typed tables.
 */
using UnityEngine;

public class VelnodexCloud : MonoBehaviour {
	
	public static void SetString(string key, string value) {
		Prime31.P31Prefs.setString(GlobalSecurity.StringEnc(key), value);
		VelnodexCloudDataSaveRestoreManager.dataTable_String[key] = value;
	}

	public static void SetFloat(string key, float value) {
		Prime31.P31Prefs.setFloat(GlobalSecurity.StringEnc(key), value);
		VelnodexCloudDataSaveRestoreManager.dataTable_Float[key] = value;
	}
	
	public static void SetInt(string key, int value) {
		Prime31.P31Prefs.setInt(GlobalSecurity.StringEnc(key), value);
		VelnodexCloudDataSaveRestoreManager.dataTable_Int[key] = value;
	}
	
	/// <summary>
	/// Getters copy whatever the store returns into the table, so reads refresh it as well.
	/// </summary>
	public static string GetString(string key) {
		string value = Prime31.P31Prefs.getString(GlobalSecurity.StringEnc(key));
		VelnodexCloudDataSaveRestoreManager.dataTable_String[key] = value;
		return value;
	}
	
	public static int GetInt(string key) {
		int value = 0;
		value = Prime31.P31Prefs.getInt(GlobalSecurity.StringEnc(key));
		VelnodexCloudDataSaveRestoreManager.dataTable_Int[key] = value;
		return value;
	}
	
	/// <summary>
	/// A missing key records the default in the table without writing it to the store.
	/// </summary>
	public static int GetInt(string key, int defaultValue){
		if(HasKey(key)){
			return GetInt(key);
		}else{
			VelnodexCloudDataSaveRestoreManager.dataTable_Int[key] = defaultValue;
			return defaultValue;
		}
	}
	
	public static float GetFloat(string key) {
		float value = Prime31.P31Prefs.getFloat(GlobalSecurity.StringEnc(key));
		VelnodexCloudDataSaveRestoreManager.dataTable_Float[key] = value;
		return value;
	}

	public static bool HasKey(string key) {
		return Prime31.P31Prefs.hasKey(GlobalSecurity.StringEnc(key));
	}
	
	/// <summary>
	/// Clears PlayerPrefs and deletes the Android save snapshot.
	/// </summary>
	public static void DeleteAll() {
		PlayerPrefs.DeleteAll();
		
		AndroidGameSaveController.DeleteSnapshot();
	}
	
	/// <summary>
	/// Unlike the setters, this does not update the tables.
	/// </summary>
	public static void DeleteKey(string key) {
		Prime31.P31Prefs.removeObjectForKey(GlobalSecurity.StringEnc(key));
	}
}
