using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Singleton kept across scene loads; a later copy destroys its own object. The component turns
/// itself off here, so Update and OnGUI run only after something enables it.
/// </summary>
public class GamePadCursorController : MonoBehaviour
{
	private static GamePadCursorController instance=null; public static GamePadCursorController Instance{ get{return instance;}}
	
	public float curX;
	public float curY;
	public Texture2D cursorIcon;
	
	public Transform tSimCursor;
	
	public bool test=false;
	RaycastHit hit;
	
	
	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;} else {instance = this;}
		DontDestroyOnLoad(this.gameObject);
		
		gameObject.GetComponent<GamePadCursorController>().enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// curX and curY are screen pixels with the origin at top left, as OnGUI draws them.
		curX=Mathf.Clamp(curX,0,Screen.width);
		curY=Mathf.Clamp(curY,0,Screen.height);
		
		
		// Y is negated because GUI y grows downward while local y grows upward.
		tSimCursor.localPosition=new Vector3(curX,-curY,-50);
		
		// One-shot flag, cleared before the raycast, so each set sends one click.
		if(test){
			test=false;
			
			Debug.DrawRay(tSimCursor.position,tSimCursor.forward*100,Color.yellow);
			if(Physics.Raycast(tSimCursor.position,tSimCursor.forward, out hit)){
				Debug.Log(hit.collider.gameObject.name);
				ExecuteEvents.Execute(hit.collider.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			}
		}
	}
	
	void OnGUI(){
		GUI.DrawTexture(new Rect(curX,curY,32,32),cursorIcon);
	}
}
