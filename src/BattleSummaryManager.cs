using UnityEngine;

public class BattleSummaryManager : MonoBehaviour {

	public GameObject UnClickablePanel;
	public GlobalGameSession summaryPanel;

	void Awake() {
		// Blocks input at once if the flag is already set, before SlowStart reloads the session.
		if(GlobalGameSession.displaySummaryPanel) {
		UnClickablePanel.SetActive(true);}
	}

	// Use this for initialization
	void Start () {
		Invoke("SlowStart", 1f ); 	// put on panel later to wait gameObject (such as summary reports) initialized
									// otherwise, Strart()... will be called first time summary show up.
	}

	void SlowStart(){
		// Loaded before reading the flag, so the stored session decides.
		GlobalGameSession.load();
		if(GlobalGameSession.displaySummaryPanel) {
			UnClickablePanel.SetActive(true); 
			summaryPanel.gameObject.SetActive(true);
		}
	}
}
