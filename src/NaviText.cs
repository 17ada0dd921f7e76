/*
 * Shows on-screen messages one at a time over the top 30% of the screen. showText starts a single
 * message, and SlowUpdate, run every 0.15 s, counts ticks until that message's time runs out. It
 * then feeds the next entry of a batch queued by showTexts, along with the matching texture when
 * showGUIs has enabled textures. OnGUI draws only while a message is displaying, and pausing hides
 * the current one. The static isBusy flag stays true from showTexts until the batch is used up.
 */
using System.Security.Authentication;
using UnityEngine;
using ForSOLVENOR;

public class NaviText : MonoBehaviour
{
	public float totalTime;
	/// <summary>
	/// Normalized rectangle scaled to the screen in OnGUI: full width, the top 0.3 of the height.
	/// </summary>
	Rect viewPort = new Rect (0, 0, 1, 0.3f);
	float delayFactor = 0.5f;
	float delayTime;
	int counter, multi_text_counter;
	bool isDisplaying;
	string[] multi_texts;
	public static bool isBusy = false;
	Texture[] multi_textures;
	string textToDisplay;
	Texture textureToDisplay;
	public GUIStyle guiStyle;
	public MapPanelController mapPanelControl;
	bool isPaused, isEnabledTextures;

	#region IEnumerators
	public void Start ()
	{
		InvokeRepeating ("SlowUpdate", 0.0f, 0.15f);
	}
	#endregion

	#region Public Method
	public void GamePause ()
	{
		isPaused = true;
	}

	public void GameResume ()
	{
		isPaused = false;
	}

	public void disableTextures ()
	{
		isEnabledTextures = false;
	}

	public void showGUIs (Texture[] textures)
	{
		multi_textures = textures;
		isEnabledTextures = true;
	}

	public void showTexts (string[] texts)
	{
		isBusy = true;
		multi_texts = texts;
		int totalLength = 0;
		foreach (string item in texts) {
			totalLength += item.Length;
		}
		// Batch length estimated from its total character count; the display itself is timed by
		// SlowUpdate ticks.
		totalTime = totalLength * delayFactor * Time.fixedDeltaTime;
	}

	public void showText (string text)
	{
		counter = 0;
		// Display time in SlowUpdate ticks at 0.5 per character: a 20-character text ends on the
		// 11th tick, about 1.65 s.
		delayTime = delayFactor * text.Length;
		textToDisplay = text;
		isDisplaying = true;
		if (GetComponent<AudioSource>()) {
			GetComponent<AudioSource>().Play ();
		}
	}

	public void setMapViewText (string[] texts)
	{
		mapPanelControl.UpdateObjectiveDesc (texts);
	}
	#endregion

	#region Private Method
	void SlowUpdate ()
	{
		if (!isPaused) {
			if (isDisplaying) {
				counter++;
				if (counter > delayTime) {
					isDisplaying = false;
					counter = 0;
				}
			}
	
			if (multi_texts != null) {
				// Once every entry has been shown, the queue is dropped and isBusy is cleared.
				if (multi_text_counter >= multi_texts.Length) {
					multi_texts = null;
					multi_text_counter = 0;
					isBusy = false;
				} else {
					if (!isDisplaying) {
						showText (multi_texts [multi_text_counter]);
						if (isEnabledTextures) {
							// Textures share the text index, so multi_textures needs at least as
							// many entries as the queued texts.
							textureToDisplay = multi_textures [multi_text_counter];
						}
						multi_text_counter++;
					}
				}
			}
		} else {
			isDisplaying = false;
		}
	}

	void OnGUI ()
	{
		if (isDisplaying) {
			Rect screenRect = new Rect (Screen.width * viewPort.x, Screen.height * viewPort.y, 
				                  Screen.width * viewPort.width, Screen.height * viewPort.height);
			Utils.DrawOutline (screenRect, textToDisplay, guiStyle, Color.black, Color.yellow);
			if (isEnabledTextures && multi_textures != null && textureToDisplay != null) {
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), 
					textureToDisplay);
			}
		}
	}
	#endregion
}
