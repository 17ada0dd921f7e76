/*
 * Starts a yes/no quit prompt by broadcasting the quit text to this object and its children;
 * QuitGame only logs when the result is false.
 */
using UnityEngine;

public class MessageBoxHandler : MonoBehaviour {

    public static string quitMessage = "Are you sure you want to quit the game?";
	
	public void QuitButtonClicked() {
		BroadcastMessage(MessageBoxCaller.MessageBoxYESNO, quitMessage);
	}
	
	public void QuitGame(bool result) {
		
		if (result)
		{
		}
		else
			Debug.Log("No");
	}
	
    //when the OK button is clicked
    void On_MessageBox_Return()
    {
    }


}
