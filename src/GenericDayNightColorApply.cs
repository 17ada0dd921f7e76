/*
 * Each frame copies a day-night controller's color into the named property of the renderer's
 * shared material.
 */
using UnityEngine;

public class GenericDayNightColorApply : MonoBehaviour {
	
	public GenericDayNightColorController colorController;
	public Material targetMaterial;
	public Renderer ren;
	public string propertyName="_Color";
	
    void Update () {
		ren.sharedMaterial.SetColor(propertyName, colorController.color);
    }
}
