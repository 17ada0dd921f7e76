/*
 * Picks a color for the current time of day and eases toward it. Once a second it compares
 * GlobalDayNight.timeOfDay with the global phase thresholds, each shifted by this instance's
 * offset, to set targetColor. Every frame, color moves toward targetColor and can also be written
 * into a material property.
 */
using UnityEngine;

public class GenericDayNightColorController : MonoBehaviour {
	
	public Color colorDawn;
	public Color colorNoon;
	public Color colorDusk;
	public Color colorNight;
	
	public float timeDawn_start_offset=0.0f;
	public float timeNoon_start_offset=0.0f;
	public float timeDusk_start_offset=0.0f;
	public float timeNight_start_offset=0.0f;
	
	
	public float timeOfDay;
	
	public Color targetColor;
	public Color color;
	
	//--Optional assignment--
	//Used for make labels changing color
	public Material targetMaterial;
	private bool enableColorApply=false;
	public string shaderColorName=string.Empty;
	
	void Start () {
		Invoke("LateStart",1.0f); 
		InvokeRepeating("SlowUpdate",1.0f,1.0f);
		
		// This is decided once in Start, so setting shaderColorName later does not turn applying
		// on.
		if(shaderColorName!=null && shaderColorName!=string.Empty){
			enableColorApply=true;
		}
	}
	
	private void LateStart(){
		color=targetColor;
	}
	
	private void SetTargetColor () {
		color=targetColor;
	}
	
	/// <summary>
	/// With zero offsets, 5.0 is night, 6.4 is still dawn, 12 is noon, 16.9 is still noon, 17.0 is
	/// dusk and 17.5 is night.
	/// </summary>
	void SlowUpdate(){
		timeOfDay=GlobalDayNight.timeOfDay;
		if(timeOfDay<(GlobalDayNight.timeDawn_start+timeDawn_start_offset)){							targetColor=colorNight;	//night
		}else
		if(timeOfDay>=(GlobalDayNight.timeDawn_start+timeDawn_start_offset) && timeOfDay <= (GlobalDayNight.timeNoon_start+timeNoon_start_offset)){						targetColor=colorDawn;	//dawn
		}else
		if(timeOfDay > (GlobalDayNight.timeNoon_start+timeNoon_start_offset) && timeOfDay <= (GlobalDayNight.timeDusk_start+timeDusk_start_offset)){							targetColor=colorNoon;	//mid
		}else
		if(timeOfDay>(GlobalDayNight.timeDusk_start+timeDusk_start_offset) && timeOfDay < (GlobalDayNight.timeNight_start+timeNight_start_offset)){	targetColor=colorDusk;	//dusk
		}else
		if(timeOfDay >= (GlobalDayNight.timeNight_start+timeNight_start_offset)){														targetColor=colorNight;	//night
		}
	}
	
	void Update(){
		if(GlobalDifficulty.timeScale==0){
			color=targetColor;
		}else{
			// Each frame closes deltaTime*0.1 of the remaining gap, about a tenth per second, so a
			// phase change fades in over many seconds.
			color=Color.Lerp(color,targetColor,Time.deltaTime*0.1f);
		}
		
		if(enableColorApply)
			targetMaterial.SetColor(shaderColorName, color);
	}
	
	void OnDestroy() {
		color=colorNoon;
	}
}
