/*
 * Checks the message box through the components that call it: NewBox builds the box, NewCaller
 * hangs a caller under it, and each test triggers the caller, then presses the box's buttons by
 * invoking their onClick events. The asserts read the panel's visibility, its text, which buttons
 * show, and what the answer changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MessageBoxTests
{
	// The box as the menu scene holds it: the caller's button sits under the box's object.
	internal static MessageBoxCaller NewBox(string name = "MessageBox")
	{
		GameObject go = new GameObject(name);
		// Unity does not run Awake and OnEnable for components added to an inactive object until
		// that object is activated. Keeping it inactive until every field below is set means the
		// box starts with all its references in place.
		go.SetActive(false);
		MessageBoxCaller box = go.AddComponent<MessageBoxCaller>();
		box.panel = new GameObject("Panel");
		box.panel.transform.SetParent(go.transform);
		box.txtMessage = box.panel.AddComponent<Text>();
		box.btnOK = new GameObject("OK").AddComponent<Button>();
		box.btnYes = new GameObject("Yes").AddComponent<Button>();
		box.btnNo = new GameObject("No").AddComponent<Button>();
		box.btnCancel = new GameObject("Cancel").AddComponent<Button>();
		box.inputField = new GameObject("Input").AddComponent<InputField>();
		// The buttons and the input field go under the panel, so hiding the panel hides them as
		// well.
		foreach (Component c in new Component[] { box.btnOK, box.btnYes, box.btnNo, box.btnCancel, box.inputField })
			c.transform.SetParent(box.panel.transform);
		go.SetActive(true);
		return box;
	}

	/// <summary>
	/// Puts the caller on a child of the box's object, the layout NewBox's comment describes.
	/// </summary>
	static T NewCaller<T>(MessageBoxCaller box) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(box.transform);
		return go.AddComponent<T>();
	}

	[Fact]
	public void QuitAsksYesNoAndYesQuits()
	{
		Host.Reset();
		MessageBoxCaller box = NewBox();
		QuitButtonHandler quit = NewCaller<QuitButtonHandler>(box);

		quit.QuitButtonClicked();
		Assert.True(box.panel.activeSelf);
		Assert.Equal(QuitButtonHandler.quitMessage, box.txtMessage.text);
		// A Yes button shown with OK hidden is how the test tells that a yes/no question is being
		// asked.
		Assert.True(box.btnYes.gameObject.activeSelf);
		Assert.False(box.btnOK.gameObject.activeSelf);

		box.btnYes.onClick.Invoke();
		Assert.False(box.panel.activeSelf);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void NoAnswerDoesNotQuit()
	{
		Host.Reset();
		MessageBoxCaller box = NewBox();
		NewCaller<QuitButtonHandler>(box).QuitButtonClicked();
		box.btnNo.onClick.Invoke();
		Assert.False(Host.QuitRequested);
	}

	[Fact]
	public void TypedAmountReachesTheConverter()
	{
		Host.Reset();
		// Empty PlayerPrefs and a fresh cloud manager ensure the amounts read back from
		// VelnodexCloud come only from this conversion.
		PlayerPrefs.DeleteAll();
		new GameObject("Cloud").AddComponent<VelnodexCloudDataSaveRestoreManager>();
		MessageBoxCaller box = NewBox();
		MedalConverter converter = NewCaller<MedalConverter>(box);
		GlobalPilotProfile.SetGoldAmount(100);
		GlobalPilotProfile.SetSilverAmount(0);

		converter.ConvertMedal();
		Assert.True(box.inputField.gameObject.activeSelf);
		Assert.Equal(5, box.inputField.characterLimit);
		box.inputField.text = "10";
		box.btnOK.onClick.Invoke();

		// the typed amount came back as a YES/NO question about it
		Assert.True(box.panel.activeSelf);
		Assert.Contains("convert 10 GOLD", box.txtMessage.text);
		box.btnYes.onClick.Invoke();
		// Gold starts at 100 and 10 are typed, so 90 remain. Silver starts at 0, so it ends at 10
		// times the ratio.
		Assert.Equal(90, VelnodexCloud.GetInt("player_goldMedal_amount"));
		Assert.Equal(10 * GlobalPilotProfile.gold_silver_ratio, VelnodexCloud.GetInt("player_silverMedal_amount"));
	}
}
