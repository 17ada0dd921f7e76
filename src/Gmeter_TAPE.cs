/*
 * Scrolls a tape texture by G load. It applies its own smoothing and clamp to the gauge's raw
 * reading, not to the gauge's smoothed value.
 */
using UnityEngine;

public class Gmeter_TAPE : MonoBehaviour
{
	public Gmeter gMeter;
	public Renderer objTape;
	public bool isScrollY = true;
	public float scrollFactor_per_dash = 0.04f;
	public float unit_per_dash = 1f;
	public float min = -4f;
	public float max = 10f;
	public float uv_X;
	public float uv_Y;
	private float uv_offset;
	private float gLoad;
	
	private void Start()
	{
	}

	private void Update()
	{
		this.gLoad = Mathf.Lerp(this.gLoad, this.gMeter.GLoad, Time.deltaTime);
		this.gLoad = Mathf.Min(this.gLoad, this.max);
		this.gLoad = Mathf.Max(this.gLoad, this.min);
		// With the defaults, 3 G gives an offset of 0.12. The axis that is not scrolled keeps its
		// inspector value.
		this.uv_offset = this.gLoad * this.scrollFactor_per_dash / this.unit_per_dash;
		if (this.isScrollY)
		{
			this.uv_Y = this.uv_offset;
		}
		else
		{
			this.uv_X = this.uv_offset;
		}
		this.objTape.material.SetTextureOffset("_MainTex", new Vector2(this.uv_X, this.uv_Y));
	}
}
