/*
 * Once a second, offsets the main texture by this object's horizontal distance from the SeaLevel
 * object divided by 200000 (50000 units gives 0.25), and rotates it around Z to match the
 * aircraft's heading.
 */
using UnityEngine;

public class TextureMapScroller : MonoBehaviour {

	public Transform aircraft;
	public float uv_X;
	public float uv_Y;

	private Transform tSeaLevel;
	private Transform t;

	// Use this for initialization
	void Start () {
		t = transform;
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		InvokeRepeating ("SlowUpdate", 0.5f, 1f);
	}

	void SlowUpdate()
	{
		uv_X = (t.position.x - tSeaLevel.position.x)  / 200000;
		uv_Y = (t.position.z - tSeaLevel.position.z)  / 200000;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex",new Vector2(uv_X,uv_Y));
		t.localEulerAngles = new Vector3(0f,0f,aircraft.eulerAngles.y);
	}
}
