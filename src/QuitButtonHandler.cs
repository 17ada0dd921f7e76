/*
 * Asks for quit confirmation. It sends the message text, then a yes/no request up the hierarchy,
 * passing this object. A yes calls MsgBoxYesButton_clicked, which quits the application.
 */
using UnityEngine;

public class QuitButtonHandler : MonoBehaviour {

    public static string quitMessage = "Are you sure you want to quit the game?";
	
	public void QuitButtonClicked () {
		SendMessageUpwards(MessageBoxCaller.MessageBox_Text, quitMessage);
		SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);
	}
	
	void MsgBoxYesButton_clicked() {
		Application.Quit();
	}
	
    //when the OK button is clicked
    void On_MessageBox_Return()
    {
    }

}
