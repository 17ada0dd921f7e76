/*
 * Cycles the radar through a fixed list of ranges when the range button is tapped. Ranges and
 * displayText are parallel arrays indexed by rangeIndex, and rangeIndex must be valid for both
 * when Start runs. Each change pushes the range to the display and, on taps, to the simulated
 * radar. Landing on radarOffIndex switches the radar camera off and shows the off-screen material.
 */
using UnityEngine;

public class DisplayRange : MonoBehaviour {
	
	public FireRadarDisplay radarDisplay;
	public SimRadar simRadar;
	public float[] Ranges;
	public float currentRange;
		
	public string[] displayText;
	
	public int rangeIndex;
	
	public int radarOffIndex;
	public Camera camRadar;
	public Material mat_radarScreenOff;
	public Material mat_radarScreenOn;
	public Renderer ren_radarScreen;
	
	public bool displayLockButton = true;
	public bool displaySelectButton = true;
	
	private TextMesh rangeDisplay;
	
	
	// Use this for initialization
	void Start () {
		if(displaySelectButton) { Utils.AssignGUIbutton("uiControlRadarSelect" , this.gameObject ); }
		if(displayLockButton) { Utils.AssignGUIbutton("uiControlRadarLock" , this.gameObject ); }
		Utils.AssignGUIbutton("uiControlRadarRange" , this.gameObject );
		rangeDisplay = GameObject.FindGameObjectWithTag("uiDisplayRadarRange").GetComponent<TextMesh>();
		rangeDisplay.gameObject.GetComponent<Renderer>().enabled = true;

		if (radarDisplay)  {
			// Start sets only the display range; simRadar is first set on the first tap.
			radarDisplay.displayRange = Ranges[rangeIndex];
		}
		rangeDisplay.text = displayText[rangeIndex];
		currentRange = Ranges[rangeIndex];
		
		toggleCamRadar();
		
	}
	void OnDestroy () {
		Utils.ReleaseGUIbutton("uiControlRadarRange");
		if(rangeDisplay) {
			Renderer ren = rangeDisplay.gameObject.GetComponent<Renderer>();
			if(ren)
			{
				ren.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Only the "tapRadarRange" source is handled; any other tap is ignored.
	/// </summary>
	void TouchTap(string source) {
		if( source == "tapRadarRange" ) {
			rangeIndex += 1;
			// Wraps round: with three ranges, a tap at index 2 gives index 0.
			if (rangeIndex >= Ranges.Length)
				rangeIndex = 0;
				
			if(simRadar) {
				simRadar.radarRange = Ranges[rangeIndex];
			}
			if (radarDisplay) {
				radarDisplay.displayRange = Ranges[rangeIndex];
			}
			rangeDisplay.text = displayText[rangeIndex];
			currentRange = Ranges[rangeIndex];
			toggleCamRadar();
		}
	}
	
	void toggleCamRadar()
	{
		// Needs both the camera and the screen renderer; if either is unset, taps still change the
		// range but the screen is left as it is.
		if( camRadar != null && ren_radarScreen != null )
		{
			if( rangeIndex == radarOffIndex )
			{
				ren_radarScreen.material = mat_radarScreenOff;
				camRadar.enabled = false;
			}
			else
			{
				camRadar.enabled = true;
				ren_radarScreen.material = mat_radarScreenOn;
			}
		}
	}
	
}
