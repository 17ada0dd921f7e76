using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

//If you're using this in a game/app that's going to be released to an app store avoid using GUI. 
//Using GUILayout's can cause your game to start using more memory than it's supposed to. 
//If you're building a game for release use a system of dialogs or a UI system for a nice looking UI.

public class CrashReporter : MonoBehaviour 
{
	public bool HasPromptedUserToEnableCrashReporting = false;
	public bool CrashReportingEnabled = false;
	public bool ShouldPromptUserToEnable = false;
	/// <summary>
	/// The first CrashReporter to wake keeps this slot and survives scene loads; any later copy
	/// destroys itself in Awake.
	/// </summary>
	private static CrashReporter instance;
    private int reportsSent;
	
	public string ReportURL = "http://reports.example/CrashReporter/crashreport.php";
	public string CustomMessageToIncludeInEmail = "Version 1.0\n";
	public bool IncludeDebugLogCalls = true;
	public bool IncludeDebugLogWarningCalls = true;
	public bool IncludeDebugLogErrorCalls = true;
	public bool SendErrorsFromEditor = true;
	public string PromptMessage = "Oops, looks like a crash just occurred.\nWould you like to enable sending anonymous crash reports?\nThese will help us find and fix issues in a future update.";
	public int AmountOfLogCallsToDisplay = 5;
	public List<string> OutputList = new List<string>();
	
	/// <summary>
	/// With a threshold of 3, only two exceptions are uploaded before the 30-second timeout starts.
	/// </summary>
	private int reportAmountThreshold = 3;
	private float reportTimeThreshold = 5;
	private float timeout = 30;

	/// <summary>
	/// Sized from the screen when the component is created, and not recomputed if the resolution
	/// changes later.
	/// </summary>
	Rect promptRect = new Rect(Screen.width/2-100,Screen.height/2,200,200);

	/// <summary>
	/// Set your Instance variable
	/// </summary>
	void Awake()
	{
		if(string.IsNullOrEmpty(ReportURL) || ReportURL == "http://yourwebsite.com/errorreport.php")
		{
			Debug.LogWarning("'ReportURL' not set, reports will not be enabled.", this);
		}
		
		if (instance == null){
			instance = this;
			//make sure this doesn't get destroyed when we switch levels. Once the instance
			//is set in the first level we can disable this line if we dont't want the
			//debugger to be destroyed when we switch levels
			DontDestroyOnLoad (gameObject);
			
			//Check if we already chose if we want to enable reports or not before and cache them
			HasPromptedUserToEnableCrashReporting = (PlayerPrefs.GetInt("HasPromptedUserToEnableCrashReporting",0)==0) ? false:true;
			// Any nonzero stored value reads as true.
			CrashReportingEnabled = (PlayerPrefs.GetInt("CrashReportingEnabled",0)==0) ? false:true;
		}
		else{
			//Destory reloaded clones
			Debug.LogWarning("Another CrashReporter instance created, destroying it");
			Destroy (gameObject);
		}
	}

	public void OnEnable()
	{
		//Make sure we actually want to register errors from the editor
		if(SendErrorsFromEditor == false && Application.isEditor){return;}
		//Only the surviving instance owns the global log callback
		if(instance != this){return;}
		//Only register the log if report prompt has not been shown, or if we enabled it the prompt
		if(HasPromptedUserToEnableCrashReporting == false || CrashReportingEnabled == true)
		{
			// Once the player has declined, no callback is registered, so nothing is captured at
			// all.
			Application.RegisterLogCallback(HandleLog);
		}
	}

	private void OnDisable()
	{
		if(instance != this){return;}
		Application.RegisterLogCallback(null);
	}

	void OnGUI()
	{
		if(ShouldPromptUserToEnable == true)
		{
			GUILayout.BeginArea(promptRect);
			GUILayout.BeginVertical("box");
			GUILayout.Label(PromptMessage);
			GUILayout.BeginHorizontal();
			if (GUILayout.Button ("Enable"))
			{
				//Switch to enable and cache the setting
				CrashReportingEnabled = true;
				PlayerPrefs.SetInt ("CrashReportingEnabled", 1);
				
				HasPromptedUserToEnableCrashReporting = true;
				PlayerPrefs.SetInt ("HasPromptedUserToEnableCrashReporting", 1);
				// The exception that raised the prompt is already in OutputList, so enabling
				// uploads it at once.
				StartCoroutine(SendDebugToServer());
				
				//Disable the prompt
				ShouldPromptUserToEnable = false;

			}
			if (GUILayout.Button ("Disable"))
			{
				//Switch to disable and cache the setting
				CrashReportingEnabled = false;
				PlayerPrefs.SetInt ("CrashReportingEnabled", 0);
				
				HasPromptedUserToEnableCrashReporting = true;
				PlayerPrefs.SetInt ("HasPromptedUserToEnableCrashReporting", 1);
				
				//Disable the prompt
				ShouldPromptUserToEnable = false;
				//Remove the report callback
				Application.RegisterLogCallback(null);
			}
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
	}

	//Capture debug.Log output
	void HandleLog(string logString, string stackTrace, LogType logType)
	{
		//Make sure we actually want to register logs of this type
		if(logType == LogType.Log && IncludeDebugLogCalls == false ||
		   logType == LogType.Warning && IncludeDebugLogWarningCalls == false || 
		   logType == LogType.Error && IncludeDebugLogErrorCalls == false)
		{
			return;
		}
		
		// The newest entry goes in at index 0, so the trim below always drops the oldest. Real
		// time keeps counting while timeScale is 0.
		OutputList.Insert(0, "---------------------------------------------------\n"+logType.ToString() + " at " + Time.realtimeSinceStartup + " seconds\n" + logString + "\n" + stackTrace);
		
		//Limit list size
		if(OutputList.Count > AmountOfLogCallsToDisplay)
		{
			// Example: with a limit of 5 and 6 entries, RemoveRange(5, 1) drops the single oldest
			// one.
			OutputList.RemoveRange(AmountOfLogCallsToDisplay, OutputList.Count-AmountOfLogCallsToDisplay);
		}
			
		//Throttle reports being sent
		if(logType == LogType.Exception)
		{
			// Before the player has answered, an exception only raises the prompt. It is neither
			// counted nor sent.
			if(HasPromptedUserToEnableCrashReporting == false)
			{
				ShouldPromptUserToEnable = true;
				return;
			}
			else
			{
                reportsSent++;
                if (reportsSent < reportAmountThreshold)
                {
                    // The coroutines are started by name so they can be stopped by name.
                    // Restarting the cooldown makes the 5-second window count from the latest
                    // report.
                    StopCoroutine("StartReportCooldown");
                    StartCoroutine("StartReportCooldown");
                    StartCoroutine(SendDebugToServer());
                }
                else
                {
                    // Every exception past the limit restarts the timeout, so sending resumes only
                    // after 30 seconds with no further exceptions.
                    StopCoroutine("StartReportCooldown");
                    StopCoroutine("StartReportTimeout");
                    Debug.Log("Too many reports sent within threshold range, disabling reporting for " + timeout + "seconds");
                    StartCoroutine("StartReportTimeout");
                }
            }
            if(!Application.isEditor)
            {
                WeCrashed();
            }
		}
	}
	
	private void WeCrashed()
	{
	}
	
	private IEnumerator StartReportCooldown()
	{
		//This is used to throttle reports in the case of a prolonged error causing errors to be sent every frame
		yield return new WaitForSeconds(reportTimeThreshold);
		reportsSent = 0;
	}
	
	private IEnumerator StartReportTimeout()
	{
		//This is used to throttle reports in the case of a prolonged error causing errors to be sent every frame
		yield return new WaitForSeconds(timeout);
		Debug.Log("Error Reporting re-enabled");
		reportsSent = 0;
	}
	
	//Send debug.Log errors to the server
	IEnumerator SendDebugToServer()
	{
		// The body is the custom message followed by the entries, newest first. ASCII encoding
		// turns any non-ASCII character into '?'.
		StringBuilder textToSend = new StringBuilder(CustomMessageToIncludeInEmail);
		for(int i = 0; i < OutputList.Count; i++)
		{
			textToSend.Append(OutputList[i]);
		}
		
		WWW www = new WWW(ReportURL, Encoding.ASCII.GetBytes(textToSend.ToString()));
		yield return www;
		
		//Debug response coming back from server
		Debug.Log("WWW response: " + www.text);
	}
}
