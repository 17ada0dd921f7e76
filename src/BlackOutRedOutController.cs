/*
 * Fades a blackout or redout overlay from the g-load in GlobalGameSession.gLoad. Each frame it
 * picks a target opacity and red level, eases alfa and redOut toward them, then shrinks the
 * overlay, sets the audio volume and hides the HUD as the effect deepens. Holding a load at or
 * above maxG also adds g tolerance once per excursion and saves it.
 */
using UnityEngine;

public class BlackOutRedOutController : MonoBehaviour {
	
	public Renderer renderer3;//outer
	
	public Renderer renderer1;//inner
	
	public float maxG;
	
	public float alfa;
	public float maxAlfa;
	
	public float redOut;
	public float maxRedOut;
	
	public float gLoad;
	
	public GameObject player;
	
	bool addG;
	float maxNegG = 1.0f;
	float gSenseFactor = 0.25f;

    public static bool showHUD = true;
	
	void Awake(){
		if(GlobalNetwork.isNoBlackOut){
			// Disables the parent so the whole overlay stays off in sessions without blackout.
			transform.parent.gameObject.SetActive(false);
		}	
	}
	
	// Use this for initialization
	void Start () {
		maxG = GlobalPilotProfile.profileMaxG;
		// A zero profile value is treated as unset, so 2.5 g is used.
		if(maxG == 0){
			maxG = 2.5f;
		}
		GetComponent<AudioSource>().volume = 0;
		
		GetComponent<AudioSource>().mute = false;	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Until a Player exists, all values are reset so the overlay starts clear.
		if(player == null){
			player = GameObject.FindGameObjectWithTag("Player");
			renderer1.enabled = false;
			GetComponent<AudioSource>().volume = 0;
			
			GlobalGameSession.gLoad = 0;
			redOut = 0;
			alfa = 0;
			return;
		}
		
		GetComponent<AudioSource>().volume = alfa;
		
		gLoad = GlobalGameSession.gLoad;
		
		if(gLoad >= maxG){
			maxAlfa = 1;
			maxRedOut = 0;
			
			// addG latches so the gain is added and saved only once each time gLoad stays at or
			// above maxG, and it clears when gLoad drops back; no gain is added once maxG exceeds
			// 9.
			if(!addG && maxG <= 9){
				addG = true;
				GlobalGameSession.gGain += GlobalPilotProfile.gGainFactor;
				GlobalGameSession.save();
			}
			
		} else {
			
			addG = false;
			
			// Below -1 g the overlay targets full opacity and full red, giving a redout instead of
			// a blackout.
			if(gLoad < -maxNegG){
				maxAlfa = 1;
				maxRedOut = 1;
			} else {
				maxAlfa = 0;
				maxRedOut = 0;	
			}	
		}
		
		
		// With gSenseFactor 0.25 at 60 fps, each frame closes about 0.4% of the gap, so a fade
		// takes several seconds.
		redOut = Mathf.Lerp(redOut, maxRedOut, Time.deltaTime * gSenseFactor);
		
		if(alfa > 0.1f){
			renderer1.enabled = true;
		} else {
			renderer1.enabled = false;
		}
		
		if(alfa > 0.7f){
			showHUD = false;
		} else {
			showHUD = true;
		}
		
		alfa = Mathf.Lerp(alfa, maxAlfa, Time.deltaTime * gSenseFactor);
		
		// Scale falls from 1 at alfa 0 to a floor of 0.3, reached at alfa 0.7.
		float scale = Mathf.Max(1.0f - alfa, 0.3f);
		
		transform.localScale = new Vector3(scale, scale, scale);
		
		Color c = new Color(redOut, 0, 0, alfa);
		
		renderer1.material.SetColor("_Color", c);//inner
		renderer3.material.SetColor("_Color", c);//outer
	}
}
