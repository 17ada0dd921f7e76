/*
 * Shows radar warning bearings and plays warning sounds for the lock, launch and search messages
 * sent by SimRWRTrans. Each message points a hidden child transform at the emitter and spawns a
 * timed indicator rotated by that bearing. Lock plays a looping tone that SlowUpdate stops once
 * five one-second ticks pass without a new lock. Launch and search play one-shot sounds.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SimRWRReceiver : MonoBehaviour {
	public float blipDelay = 1.0f;
	public float volume = 0.75f;
	public GameObject vector_LOCK_prefab;
	public GameObject vector_LAUNCH_prefab;
	public GameObject vector_SEARCH_prefab;
	public AudioClip aud_LOCK;
	public AudioClip aud_LAUNCH;
	public AudioClip aud_SEARCH;
	
	private Transform t;
	private Transform tLooker;
	private Transform tSeaLevel;
	
	/// <summary>
	/// Number of one-second ticks left before the lock loop is stopped. It is set to 5 by PlayLoop.
	/// </summary>
	private int timer;
	
	public enum RWRType
	{
		LOCK, LAUNCH, SEARCH
	}
	
	void Start () {
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		
		GetComponent<AudioSource>().volume = volume;
		
		InvokeRepeating("SlowUpdate", 1.0f,1.0f);
		// The prefabs are hidden because they are only templates. DrawVector activates each clone
		// it makes.
		if (vector_LOCK_prefab) {
			vector_LOCK_prefab.SetActive(false);
		}
		if (vector_LAUNCH_prefab) {
			vector_LAUNCH_prefab.SetActive(false);
		}
		if (vector_SEARCH_prefab) {
			vector_SEARCH_prefab.SetActive(false);
		}
		
		t = transform;
		// tLooker sits at this object's origin as a child, so after LookAt its local yaw is the
		// emitter's bearing relative to this object's heading.
		tLooker = new GameObject().transform;

		tLooker.parent = t;
		tLooker.localPosition = Vector3.zero;
	}
	
	void SlowUpdate()
	{
		if (timer > 0)
		{
			timer -= 1;
			// The sound stops only on the tick that reaches zero. Any lock received before then
			// resets the count to 5.
			if (timer == 0)
			{
				GetComponent<AudioSource>().Stop();
				GetComponent<AudioSource>().loop = false;
			}
		}
	}
	
	void PlayLoop(AudioClip sound)
	{
			GetComponent<AudioSource>().clip = sound;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play();
			timer = 5;
	}
	
	void RWR_Vector_LOCK(Vector3 relPos)
	{	
		// The sender subtracts the SeaLevel position, so adding it back here rebuilds the
		// emitter's world position.
		Vector3 worldPos= relPos + tSeaLevel.position;
		tLooker.LookAt(worldPos);
		if (vector_LOCK_prefab) {
			// With the default blipDelay of 1, each indicator lasts 5 seconds before
			// AutoDestroySharp removes it.
			DrawVector (vector_LOCK_prefab,blipDelay*5.0f);
		}
		PlayLoop(aud_LOCK);
	}
	
	void RWR_Vector_LAUNCH(Vector3 relPos)
	{
		Vector3 worldPos = relPos + tSeaLevel.position;
		tLooker.LookAt(worldPos);
		if (vector_LAUNCH_prefab) {
			DrawVector (vector_LAUNCH_prefab,blipDelay*5.0f);
		}
		GetComponent<AudioSource>().PlayOneShot(aud_LAUNCH);
	}
	
	void RWR_Vector_SEARCH(Vector3 relPos)
	{
		Vector3 worldPos= relPos + tSeaLevel.position;
		tLooker.LookAt(worldPos);
		if (vector_SEARCH_prefab) {
			DrawVector (vector_SEARCH_prefab,blipDelay*5.0f);
		}
		GetComponent<AudioSource>().PlayOneShot(aud_SEARCH);
	}
	
	void DrawVector(GameObject vector_prefab, float _blipDelay)
	{
		GameObject vector = (GameObject)Instantiate(vector_prefab);
		vector.SetActive(true);
		vector.transform.parent = t;
		vector.transform.localPosition = Vector3.zero;
		// The bearing is negated, so the indicator turns about z in the opposite sense to the yaw.
		// For example, an emitter at yaw 90 draws at z −90.
		vector.transform.localEulerAngles = new Vector3(0,0, -tLooker.localEulerAngles.y);
		AutoDestroySharp autoDestroy = vector.AddComponent<AutoDestroySharp>();
		autoDestroy.time = _blipDelay;
	}
	
	void PilotEjected()
	{
		Destroy(gameObject);	
	}
}
