/*
 * Picks a target wind vector every five seconds from the chosen compass direction and eases the
 * applied wind toward it each physics step. The result is sent as SetWind to the object tagged
 * Player, which is found lazily.
 */
using UnityEngine;

public class SimWind: MonoBehaviour
{
	public enum WindDirection
	{
		N,
		S,
		E,
		W,
		NE,
		NW,
		SE,
		SW,
		Calm
	}

	public Vector3 vWind, v;
	public WindDirection windDir;
	public GameObject player;
	float xDir, zDir;
	public float vWindMax = 10;
	public float vWindMin = 1;

	// Use this for initialization
	void Start()
	{
		InvokeRepeating("SlowUpdate", 0, 5);
	}

	void SlowUpdate()
	{
		switch (windDir)
		{
			case WindDirection.N:
				xDir = 0;
				zDir = 1;
				break;
			case WindDirection.S:
				xDir = 0;
				zDir = -1;
				break;
			case WindDirection.E:
				xDir = 1;
				zDir = 0;
				break;
			case WindDirection.W:
				xDir = -1;
				zDir = 0;
				break;
			case WindDirection.NE:
				xDir = 1;
				zDir = 1;
				break;
			case WindDirection.NW:
				xDir = -1;
				zDir = 1;
				break;
			case WindDirection.SE:
				xDir = 1;
				zDir = -1;
				break;
			case WindDirection.SW:
				xDir = -1;
				zDir = -1;
				break;
			case WindDirection.Calm:
				xDir = 0;
				zDir = 0;
				break;
		}

		// Each axis draws its own speed, so diagonal winds can reach about 14.1 with a maximum of
		// 10, and Calm gives zero.
		v = new Vector3(Random.Range(vWindMin, vWindMax) * xDir, 0, Random.Range(vWindMin, vWindMax) * zDir);
	}


	// Update is called once per frame
	void FixedUpdate()
	{
		// In FixedUpdate, deltaTime is the fixed step; at 0.02 s each step closes 0.2% of the gap,
		// so changes build up over many seconds.
		vWind = Vector3.Lerp(vWind, v, Time.deltaTime * 0.1f);

		if (player == null)
		{
			player = GameObject.FindGameObjectWithTag("Player");
			// The step that finds the player skips the broadcast.
			return;
		}

		player.BroadcastMessage("SetWind", vWind, SendMessageOptions.DontRequireReceiver);
	}
}
