/*
 * Once the linked part's health reaches zero, the ship is given a 120-second timed destroy and
 * children receive VehicleDestroyed. From then on it sinks 0.5 units per second in world space and
 * tilts by small random amounts.
 */
using UnityEngine;

public class ShipSinkingSimple : MonoBehaviour {

	public SimDamagablePart simDamage;
	public float ALT;

	private Transform t;
	private Transform tSeaLevel;

	private float shinkingSpeed = 0.5f;
	private float rotateSpeed = 0.5f;

	private bool isSetAct;

	// Use this for initialization
	void Start () {
		t = transform;
		tSeaLevel = GameObject.FindGameObjectWithTag ("SeaLevel").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (simDamage.health <= 0) {
			// The flag keeps the timer and the event to a single run.
			if (!isSetAct) {
				isSetAct = true;
				TimedDestroy timedDestroy = gameObject.AddComponent<TimedDestroy>();
				timedDestroy.ApplyTime(120.0f);

				//call event
				BroadcastMessage ("VehicleDestroyed",false,SendMessageOptions.DontRequireReceiver);

			}
			t.Translate (Vector3.down * shinkingSpeed * Time.deltaTime,Space.World);
			t.Rotate (new Vector3 (Random.Range (0.0f, 1.0f), 0, Random.Range (0.0f, 1.0f)) * rotateSpeed * Time.deltaTime);
		}
	}

	string Build_ID_name_recursively(Transform _t){
		string IDname = _t.name;
		
		// The path runs child first: a Hull under Ship under Root gives "Hull/Ship/Root".
		if (_t.parent != null)	IDname = IDname + "/" + Build_ID_name_recursively (_t.parent);
		else					return IDname;
		
		return IDname;
	}
}
