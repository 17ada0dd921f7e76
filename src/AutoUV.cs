/*
 * Holds an apply flag and a texture folder path, and runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoUV : MonoBehaviour
{
	public bool ApplyUV;

	public string texturePath = "Models/Terrains/Santiago/Textures/256/";
}
