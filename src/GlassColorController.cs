/*
 * Each frame tints the inside glass with the inside controller's color. The outside controller's
 * alpha is used as a grey level for the reflection and rim colors and as the advanced reflection
 * amount.
 */
using UnityEngine;

public class GlassColorController : MonoBehaviour {
	
	public GenericDayNightColorController outsideColorController;
	public GenericDayNightColorController insideColorController;
	
	public Color glass_color;
	
	public Material glassInsideMaterial;
	public Material glassOutsideMaterial;
	public Material glassOutsideMaterial_Advanced;
	
	void Update () {
		glassInsideMaterial.SetColor("_Color", insideColorController.color);
		// An alpha of 0.3 gives the opaque grey (0.3, 0.3, 0.3, 1).
		glassOutsideMaterial.SetColor("_ReflColor", new Color(outsideColorController.color.a,outsideColorController.color.a,outsideColorController.color.a));
		glassOutsideMaterial.SetColor("_RimColor", new Color(outsideColorController.color.a,outsideColorController.color.a,outsideColorController.color.a));
		glassOutsideMaterial_Advanced.SetFloat("_Reflection", outsideColorController.color.a);
	}
}
