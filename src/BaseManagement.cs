/*
 * Holds one base's owner health, from -100 to 100, where positive values belong to side 1 and
 * negative values to side 2. Players standing in the trigger and heavy damage ask the master
 * client to shift the value. The master clamps it, runs OccupyCheck and pushes the new value to
 * all other clients, which run OccupyCheck too. A joining client requests the current team and
 * health from the master in Start. OccupyCheck turns health changes into the flag texture, team
 * objects, owner id and text notifications.
 */
using UnityEngine;

public class BaseManagement : Photon.MonoBehaviour
{
	private void Start()
	{
		this.flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");
		if (PhotonNetwork.isMasterClient)
		{
			this.OccupyCheck();
			return;
		}
		// Non-master clients ask the master for the active team and current health instead of
		// relying on the serialized default.
		base.photonView.RPC("RPC_Request_OwnerHealth_Update", PhotonTargets.MasterClient, new object[0]);
	}

	private void OnTriggerStay(Collider other)
	{
		// Throttled to one request per second; a side 1 player pushes health up by captureSpeed,
		// and a side 2 player pushes it down.
		if (other.tag == "Player" && Time.time - this.prevTime > 1f)
		{
			this.prevTime = Time.time;
			if (Global.playerSide == 1)
			{
				if (this.ownerHealth < 100f)
				{
					base.photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, new object[]
					{
						BaseManagement.captureSpeed
					});
				}
			}
			else if (Global.playerSide == 2 && this.ownerHealth > -100f)
			{
				base.photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, new object[]
				{
					-BaseManagement.captureSpeed
				});
			}
		}
		// Flag height follows absolute health: -50 gives a target of 2.5 units, and 0 lowers the
		// flag fully.
		this.tFlag.localPosition = Vector3.Lerp(this.tFlag.localPosition, new Vector3(0f, 5f * (Mathf.Abs(this.ownerHealth) / 100f), 0f), Time.deltaTime);
	}

	private void CaptureByDamage(Vector3 _damage)
	{
		if (_damage.x == this.baseID)
		{
			int captureSide = (int)_damage.z;
			// Damage of 2600 rounds to a capture step of 3; since BaseCaptureByDamage drops damage
			// below 1000, its messages give a step of at least 1.
			float captureSpeed = Mathf.Round(_damage.y / 1000f);
			if (captureSide == 1)
			{
				if (this.ownerHealth < 100f)
				{
					base.photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, new object[]
					{
						captureSpeed
					});
					return;
				}
			}
			else if (captureSide == 2 && this.ownerHealth > -100f)
			{
				base.photonView.RPC("RPC_OwnerHealth_Change", PhotonTargets.MasterClient, new object[]
				{
					-captureSpeed
				});
				return;
			}
		}
	}

	private void Update()
	{
	}

	private void OccupyCheck()
	{
		// Milestone notices fire only when the previous value was exactly 99, 75, 50 or 25:
		// dropping from 75 to 74 announces an attack, and rising above 99 announces a capture.
		if (this.prevHealth == 99f || this.prevHealth == 75f || this.prevHealth == 50f || this.prevHealth == 25f)
		{
			if (this.ownerHealth < this.prevHealth)
			{
				this.ShowNotification(BaseManagement.str_under_attack, BaseManagement.str_we_attack);
			}
			else if (this.ownerHealth > 99f)
			{
				this.ShowNotification(BaseManagement.str_we_captured, BaseManagement.str_enemy_captured);
			}
		}
		if (this.prevHealth == -99f || this.prevHealth == -75f || this.prevHealth == -50f || this.prevHealth == -25f)
		{
			if (this.ownerHealth > this.prevHealth)
			{
				this.ShowNotification(BaseManagement.str_we_attack, BaseManagement.str_under_attack);
			}
			else if (this.ownerHealth < -99f)
			{
				this.ShowNotification(BaseManagement.str_enemy_captured, BaseManagement.str_we_captured);
			}
		}
		if (this.ownerHealth < -95f)
		{
			this.go_Team_1.SetActive(false);
		}
		if (this.ownerHealth > 95f)
		{
			this.go_Team_2.SetActive(false);
		}
		// At exactly 0 neither branch runs, so the flag texture and owner keep their last state.
		if (this.ownerHealth < 0f)
		{
			this.renFlag.material.SetTexture("_MainTex", this.team_2_flag);
			if (this.prevHealth == 0f)
			{
				this.ShowNotification(BaseManagement.str_losing_control, BaseManagement.str_taking_control);
			}
			// A side takes ownership at 95 in its direction, which is also passed to the flight
			// environment through OnBaseChangeOnwer.
			if (this.ownerHealth <= -95f)
			{
				this.ownerTeamID = 2;
				this.go_Team_2.SetActive(true);
				this.flightEnv.BroadcastMessage("OnBaseChangeOnwer", SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (this.ownerHealth > 0f)
		{
			this.renFlag.material.SetTexture("_MainTex", this.team_1_flag);
			if (this.prevHealth == 0f)
			{
				this.ShowNotification(BaseManagement.str_taking_control, BaseManagement.str_losing_control);
			}
			if (this.ownerHealth >= 95f)
			{
				this.ownerTeamID = 1;
				this.go_Team_1.SetActive(true);
				this.flightEnv.BroadcastMessage("OnBaseChangeOnwer", SendMessageOptions.DontRequireReceiver);
			}
		}
		this.prevHealth = this.ownerHealth;
		base.BroadcastMessage("SetOwnerHealth", Mathf.Abs(this.ownerHealth).ToString(), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// side_1 is the text for side 1 players and side_2 the text for side 2 players; both need a
	/// spawn location to name the base.
	/// </summary>
	private void ShowNotification(string side_1, string side_2)
	{
		if (Global.playerSide == 1)
		{
			if (this.refSpawnLocation)
			{
				this.flightEnv.SendMessageUpwards("showText", side_1 + this.refSpawnLocation.locationName);
				return;
			}
		}
		else if (Global.playerSide == 2 && this.refSpawnLocation)
		{
			this.flightEnv.SendMessageUpwards("showText", side_2 + this.refSpawnLocation.locationName);
		}
	}

	[RPC]
	private void RPC_OwnerHealth_Change(float captureSpd)
	{
		// Runs on the master; the clamp keeps repeated capture steps inside the -100 to 100 range.
		this.ownerHealth = Mathf.Clamp(this.ownerHealth + captureSpd, -100f, 100f);
		this.OccupyCheck();
		base.photonView.RPC("RPC_OwnerHealth_Update", PhotonTargets.Others, new object[]
		{
			this.ownerHealth
		});
	}

	[RPC]
	private void RPC_Request_OwnerHealth_Update(PhotonMessageInfo info)
	{
		// Replies only to the requesting client, first with the active team object and then with
		// the health.
		if (this.go_Team_1.activeSelf)
		{
			base.photonView.RPC("RPC_Active_Team", info.sender, new object[]
			{
				1
			});
		}
		else
		{
			base.photonView.RPC("RPC_Active_Team", info.sender, new object[]
			{
				2
			});
		}
		base.photonView.RPC("RPC_OwnerHealth_Update", info.sender, new object[]
		{
			this.ownerHealth
		});
	}

	[RPC]
	private void RPC_OwnerHealth_Update(float _ownerHealth)
	{
		this.ownerHealth = _ownerHealth;
		this.OccupyCheck();
		base.BroadcastMessage("OnBaseChangeOnwer", SendMessageOptions.DontRequireReceiver);
	}

	[RPC]
	private void RPC_Active_Team(int team_id)
	{
		// Both objects are turned off first, so one is active for team 1 or 2 and none for any
		// other value.
		this.go_Team_1.SetActive(false);
		this.go_Team_2.SetActive(false);
		if (team_id == 1)
		{
			this.go_Team_1.SetActive(true);
			return;
		}
		if (team_id == 2)
		{
			this.go_Team_2.SetActive(true);
		}
	}

	public int ownerTeamID;

	public SpawnLocation refSpawnLocation;

	public GameObject go_Team_1;

	public GameObject go_Team_2;

	public Texture team_1_flag;

	public Texture team_2_flag;

	public Transform tFlag;

	public Renderer renFlag;

	private GameObject flightEnv;

	public int baseID = 1;

	public float ownerHealth = 100f;

	private float prevTime;

	private float prevHealth;

	/// <summary>
	/// Static, so every base uses the same step per trigger request.
	/// </summary>
	private static float captureSpeed = 1f;

	private static string str_losing_control = "We're losing control of ";

	private static string str_taking_control = "We're about to take control of ";

	private static string str_under_attack = "We are under attack at ";

	private static string str_we_attack = "We are attacking ";

	private static string str_we_captured = "We have secured ";

	private static string str_enemy_captured = "The enemy has captured ";
}
