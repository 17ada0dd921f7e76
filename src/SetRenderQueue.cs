using UnityEngine;

/// <summary>
/// Simplistic MonoBehavior for the quickly setting the render queue of a material in the editor
/// without having to modify or duplicate the shader asset meta info yet.
/// </summary>
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField]
	protected int[] m_queues = new int[]{3000};

	protected void Awake()
	{
		// .materials returns per-renderer copies, so the shared assets keep their own queue.
		// Surplus materials or queue values are ignored. Queue 3000 is Unity's Transparent queue.
		Material[] materials = GetComponent<Renderer>().materials;
		for(int i=0; i < materials.Length && i < m_queues.Length; ++i)
		{
			materials[i].renderQueue = m_queues[i];
		}
	}
}
