/*
 * Builds hex hash strings: device IDs from the device identifier, and keyed digests of messages
 * through an MD5-then-SHA-256 chain with two private strings appended.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
	
public class GlobalSecurity : MonoBehaviour {

	private static string SecretKey1="SECRET_KEY_1";
	private static string SecretKey2="SECRET_KEY_2";
	
	
	public static string OldDeviceID(){
		return Md5Sum(SystemInfo.deviceUniqueIdentifier);
	}
	
	/// <summary>
	/// Adding the device model makes this differ from OldDeviceID on the same device.
	/// </summary>
	public static string DeviceID(){
		return Md5Sum(SystemInfo.deviceUniqueIdentifier+SystemInfo.deviceModel);
	}
	
	public static string StringEnc(string message){
		// Takes the MD5 of the message plus the first string as 32 hex characters, appends the
		// second string, then hashes that with SHA-256 to get 64 lowercase hex characters.
		return Sha256(Md5Sum(message+SecretKey1)+SecretKey2);
	}
	
	public static string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, so 0x0A gives "0a".
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
	
	public static string Sha256(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		SHA256CryptoServiceProvider Sha256ext = new SHA256CryptoServiceProvider();
		byte[] hashBytes = Sha256ext.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
	
}
