/*
 * Every five seconds, starting five seconds in, shows this object only when Global.playerSide
 * matches mySide, and if isDestroyIfNoHUD is set, destroys it once GlobalNetwork.isNoHUD is true.
 */
using UnityEngine;

public class GameSideInitial : MonoBehaviour {
	
	public int mySide=1;
	
	public bool isDestroyIfNoHUD=true;
	
	void Start(){
		InvokeRepeating("SlowUpdate",5.0f,5.0f);
	}
	
	private void SlowUpdate(){
		if(Global.playerSide!=mySide){
			gameObject.SetActive(false);
		}else{
			gameObject.SetActive(true);
		}
		if(isDestroyIfNoHUD && GlobalNetwork.isNoHUD)Destroy(gameObject);
	}
}
