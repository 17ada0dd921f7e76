/*
 * Tracks gamepad connection for the whole game as a persistent singleton. Connect and disconnect
 * messages set the static gamePadAvailable flag, and each is announced through a MessageBoxCaller.
 * Every three seconds it searches the scene for a MessageBoxCaller until one is assigned, so
 * announcements are skipped until one is found.
 */
using UnityEngine;

public class GamePadMainController : MonoBehaviour {
	
	private static GamePadMainController instance=null; public static GamePadMainController Instance{ get{return instance;}}
	
	public GameObject msgBoxCaller;
	
	public static bool gamePadAvailable = false;
	
	void Awake(){
		InvokeRepeating("SlowUpdate",3.0f,3.0f);
		
		gameObject.GetComponent<GamePadCursorController>().enabled=false;
		
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;} else {instance = this;}
		DontDestroyOnLoad(this.gameObject);
	}
	private void SlowUpdate(){
		if(msgBoxCaller==null){
			MessageBoxCaller msgBox=GameObject.FindObjectOfType<MessageBoxCaller>();
			if(msgBox){
				msgBoxCaller=msgBox.gameObject;
			}
		}
	}
	
	public bool act=true;
	public static bool gamePadModeEnable = false;
	
	void OnGamePadConnected(){
		// When act is false, a connect still leaves the pad marked unavailable, so gameplay input
		// stays off.
		if(!act){gamePadAvailable = false;return;}
		gamePadAvailable = true;
		
		if(msgBoxCaller)msgBoxCaller.BroadcastMessage(MessageBoxCaller.MessageBox_Text,"Gamepad connected!");
		
		if(msgBoxCaller)msgBoxCaller.BroadcastMessage(MessageBoxCaller.MessageBoxOKNoReturn, gameObject );
	}
	
	void OnGamePadDisConnected()
	{
		gamePadAvailable = false;
		gameObject.GetComponent<GamePadCursorController>().enabled=false;
		
		if(msgBoxCaller)msgBoxCaller.BroadcastMessage(MessageBoxCaller.MessageBox_Text,"Gamepad disconnected!");
		
		if(msgBoxCaller)msgBoxCaller.BroadcastMessage(MessageBoxCaller.MessageBoxOKNoReturn, gameObject );
	}
	
	void OnGamePadPaused()
	{
		
	}
}
