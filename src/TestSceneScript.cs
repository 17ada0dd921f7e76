/*
 * Draws a test panel whose buttons produce log, warning, error and exception messages, and lists
 * the entries the assigned CrashReporter has collected. The reporter must be assigned, because
 * OnGUI reads its prompt flag and output list on every call. The list is hidden while the reporter
 * is showing its enable prompt, so the two panels do not overlap.
 */
using UnityEngine;
using System;

public class TestSceneScript : MonoBehaviour
{
	public CrashReporter errorReporter;
	
	private Vector2 scrollPosition;

	void OnGUI()
	{
		int buttonHeight = 50;

		GUILayout.BeginArea(new Rect(20,20,Screen.width-40,Screen.height-40));

		GUILayout.BeginHorizontal();

		if (GUILayout.Button ("Debug.Log", GUILayout.Height(buttonHeight)))
		{
			Debug.Log("Debug.Log call");
		}
		if (GUILayout.Button ("Debug.LogWarning", GUILayout.Height(buttonHeight)))
		{
			Debug.LogWarning("Debug.LogWarning call");
		}
		if (GUILayout.Button ("Debug.LogError", GUILayout.Height(buttonHeight)))
		{
			Debug.LogError("Debug.LogError call");
		}

		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();

		if (GUILayout.Button ("Delete PlayerPrefs", GUILayout.Height(buttonHeight), GUILayout.Width(200)))
		{
			// Clears every saved pref, including the reporter's saved prompt and enable choices.
			PlayerPrefs.DeleteAll();
			Debug.Log("PlayerPrefs deleted, Editor needs to be restarted for changes to take affect.");
		}
		GUILayout.Label("<< This allows the 'do you want to enable reports...' prompt to display again if you disabled it. NOTE: The editor needs to be restarted after this so defaults are properly setup.");
		GUILayout.EndHorizontal();
		if (GUILayout.Button ("Throw Exception", GUILayout.Height(buttonHeight)))
		{
			// The unhandled exception is logged as an Exception, which triggers the reporter's
			// prompt or send logic, and it ends this OnGUI pass early.
			throw new Exception("Unhandled Exception!");
		}

		scrollPosition = GUILayout.BeginScrollView (scrollPosition);
		
		// Newest entries come first, because the reporter inserts at the front of its list.
		if(errorReporter.ShouldPromptUserToEnable == false)
		{
			foreach (var item in errorReporter.OutputList) 
			{
				GUILayout.Label(item);
			}
		}

		GUILayout.EndScrollView();
		
		GUILayout.EndArea();
	}
}
