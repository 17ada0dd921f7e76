using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's message box. A UI object under this one asks for a box with
/// SendMessageUpwards(MessageBoxCaller.X, arg): MessageBox_Color and MessageBox_Text first (and the
/// input limit and content type for an input box), then the kind of box with the object that gets
/// the answer. The static strings are the names of the receivers below. A click hides the panel,
/// puts the text colour and the input settings back, and then sends that object
/// MsgBoxOKButton_clicked, MsgBoxYesButton_clicked, MsgBoxNoButton_clicked,
/// MsgBoxCancelButton_clicked or MsgBoxOKInputButton_clicked(text), so a receiver may open the
/// next box. The panel must be a child: this object stays active to receive.
/// </summary>
public class MessageBoxCaller : MonoBehaviour
{
	public static string MessageBox_Text = "_MessageBox_Text";
	public static string MessageBox_Color = "_MessageBox_Color";
	public static string MessageBoxOK = "_MessageBoxOK";
	public static string MessageBoxOKNoReturn = "_MessageBoxOKNoReturn";
	public static string MessageBoxYESNO = "_MessageBoxYESNO";
	public static string MessageBoxOKCancel = "_MessageBoxOKCancel";
	public static string MessageBoxInput = "_MessageBoxInput";
	public static string MessageBoxInputLimit = "_MessageBoxInputLimit";
	public static string MessageBoxInputContentType = "_MessageBoxInputContentType";
	public static string MessageBoxError = "_MessageBoxError";

	public GameObject panel;
	public Text txtMessage;
	public Button btnOK;
	public Button btnYes;
	public Button btnNo;
	public Button btnCancel;
	public InputField inputField;
	public Color errorColor = Color.red;

	private GameObject target;	// gets the answer; null when none is asked for
	private bool answerUpwards;	// YES/NO asked with a text: On_MessageBox_Return(bool) goes up
	private bool isInput;
	private Color textColor = Color.white;
	private int inputLimit;
	private InputField.ContentType inputContentType;

	void Awake()
	{
		if (txtMessage)
			textColor = txtMessage.color;
		if (inputField)
		{
			inputLimit = inputField.characterLimit;
			inputContentType = inputField.contentType;
		}
		if (btnOK)
			btnOK.onClick.AddListener(OKClicked);
		if (btnYes)
			btnYes.onClick.AddListener(() => Answer("MsgBoxYesButton_clicked", true, null));
		if (btnNo)
			btnNo.onClick.AddListener(() => Answer("MsgBoxNoButton_clicked", false, null));
		if (btnCancel)
			btnCancel.onClick.AddListener(() => Answer("MsgBoxCancelButton_clicked", false, null));
		if (panel)
			panel.SetActive(false);
	}

	void _MessageBox_Text(string text)
	{
		if (txtMessage)
			txtMessage.text = text;
	}

	void _MessageBox_Color(Color color)
	{
		if (txtMessage)
			txtMessage.color = color;
	}

	void _MessageBoxOK(GameObject caller)
	{
		Open(caller, false, btnOK);
	}

	// Sent with the caller or with nothing; neither form is answered.
	void _MessageBoxOKNoReturn()
	{
		Open(null, false, btnOK);
	}

	void _MessageBoxOKNoReturn(GameObject caller)
	{
		Open(null, false, btnOK);
	}

	// A GameObject gets MsgBoxYes/NoButton_clicked. A string is the question itself, and the
	// answer goes up from here as On_MessageBox_Return(bool) to the sender, which broadcast it.
	void _MessageBoxYESNO(object caller)
	{
		string question = caller as string;
		if (question != null)
			_MessageBox_Text(question);
		Open(caller as GameObject, false, btnYes, btnNo);
		answerUpwards = question != null;
	}

	void _MessageBoxOKCancel(GameObject caller)
	{
		Open(caller, false, btnOK, btnCancel);
	}

	void _MessageBoxInput(GameObject caller)
	{
		Open(caller, true, btnOK, btnCancel);
	}

	void _MessageBoxInputLimit(int limit)
	{
		if (inputField)
			inputField.characterLimit = limit;
	}

	void _MessageBoxInputContentType(InputField.ContentType contentType)
	{
		if (inputField)
			inputField.contentType = contentType;
	}

	void _MessageBoxError(string text)
	{
		_MessageBox_Text(text);
		_MessageBox_Color(errorColor);
		Open(null, false, btnOK);
	}

	void Open(GameObject caller, bool input, params Button[] shown)
	{
		target = caller;
		answerUpwards = false;
		isInput = input;
		foreach (Button button in new Button[] {btnOK, btnYes, btnNo, btnCancel})
		{
			if (button)
				button.gameObject.SetActive(System.Array.IndexOf(shown, button) >= 0);
		}
		if (inputField)
		{
			inputField.text = string.Empty;
			inputField.gameObject.SetActive(input);
		}
		if (panel)
			panel.SetActive(true);
	}

	void OKClicked()
	{
		if (isInput)
			Answer("MsgBoxOKInputButton_clicked", true, inputField ? inputField.text : string.Empty);
		else
			Answer("MsgBoxOKButton_clicked", true, null);
	}

	void Answer(string receiver, bool yes, string input)
	{
		GameObject caller = target;
		bool upwards = answerUpwards;
		target = null;
		answerUpwards = false;
		isInput = false;
		if (panel)
			panel.SetActive(false);
		if (txtMessage)
			txtMessage.color = textColor;
		if (inputField)
		{
			inputField.characterLimit = inputLimit;
			inputField.contentType = inputContentType;
		}
		if (upwards)
			SendMessageUpwards("On_MessageBox_Return", yes, SendMessageOptions.DontRequireReceiver);
		else if (caller && input != null)
			caller.SendMessage(receiver, input, SendMessageOptions.DontRequireReceiver);
		else if (caller)
			caller.SendMessage(receiver, SendMessageOptions.DontRequireReceiver);
	}
}
