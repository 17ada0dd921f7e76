/*
 * Toggles all child clouds and tints their material. SlowUpdate checks every two seconds and acts
 * only when isRenderCloud has changed, showing the children for a nonzero value and hiding them
 * for 0. Starting from -1 makes the first check always apply. Update copies the day-night color
 * into _Color every frame.
 */
using UnityEngine;

public class GraphicsCloudManager : MonoBehaviour {

    public GenericDayNightColorController colorController;
    public Material cloudMaterial;

    int prevRenderCloud = -1;
    
    public GraphicsCloudManager() {
    }

    void Start() {
        InvokeRepeating("SlowUpdate", 0.0f, 2.0f);
    }
	
	void SlowUpdate(){
		
		if (prevRenderCloud != GlobalGraphics.isRenderCloud) {
			prevRenderCloud = GlobalGraphics.isRenderCloud;
			
			if (GlobalGraphics.isRenderCloud == 0) {
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).gameObject.SetActive(false);
				}
			} else {
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).gameObject.SetActive(true);
				}
			}
		}
	}

    void Update() {
        cloudMaterial.SetColor("_Color", colorController.color);
    }
}
