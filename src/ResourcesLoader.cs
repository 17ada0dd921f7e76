/*
 * After a random delay of 2 to 10 seconds, loads a prefab from Resources by name and places it as
 * a child at zero local position and rotation, unless graphics are simplified or the device is low
 * on memory.
 */
using UnityEngine;

public class ResourcesLoader : MonoBehaviour {
    	
	public string assetName;
	
	// Use this for initialization
	void Start () 
	    {
	        Invoke("SlowStart", Random.Range(2.0f, 10.0f));  
	    }
	    
	    void SlowStart()
	    {
			if (GlobalGraphics.simplifyGraphic == 0 && !GlobalGraphics.isLowMemoryDevice) {
	    		GameObject go = Instantiate (Resources.Load(assetName, typeof(GameObject))) as GameObject;
				go.transform.parent = transform;
				
				go.transform.localEulerAngles = Vector3.zero;
				go.transform.localPosition = Vector3.zero;
			}
	    }


}
