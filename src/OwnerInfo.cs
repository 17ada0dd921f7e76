/*
 * Keeps a display name and appends a health percentage to the stored base name, so suffixes don't
 * stack. A name shorter than four characters becomes Guest.
 */
using System.Security.Authentication;
using UnityEngine;

public class OwnerInfo : MonoBehaviour
{
	public string ownerName;
	string temp;

	void Awake ()
	{
		temp = ownerName;
	}

	void SetOwnerHealth (string str)
	{
		ownerName = temp + " (" + str + "%)";
	}

	void SetOwnerName (string name)
	{
		if ((name).Length < 4) {
			ownerName = "Guest";
		} else {
			ownerName = name;
		}
		temp = ownerName;
	}
}
