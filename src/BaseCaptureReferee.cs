/*
 * Tracks the capture progress of every base in a networked match and decides its outcome. The
 * master client spawns network copies of the scene's template bases, which Awake has hidden. Every
 * 3 seconds, SlowUpdate finds those copies and averages their owner health into a percentage per
 * side. It updates the sliders and texts unless combineRefereeMode is set, then reports victory or
 * loss. The result is announced once, and the game stops 5 seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BaseCaptureReferee : MonoBehaviour
{
	private void Awake()
	{
		for (int i = 0; i < this.all_bases.Length; i++)
		{
			this.all_bases[i].gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		if (PhotonNetwork.isMasterClient)
		{
			for (int i = 0; i < this.all_bases.Length; i++)
			{
				// The spawned object is placed under the template's parent with the template's
				// local pose.
				GameObject baseObject = PhotonNetwork.InstantiateSceneObject(this.all_bases[i].name, this.all_bases[i].transform.position, this.all_bases[i].transform.rotation, 0, null);
				baseObject.transform.parent = this.all_bases[i].transform.parent;
				baseObject.transform.localPosition = this.all_bases[i].transform.localPosition;
				baseObject.transform.localEulerAngles = this.all_bases[i].transform.localEulerAngles;
				baseObject.SetActive(true);
			}
		}
		this.refMan = UnityEngine.Object.FindObjectOfType<RefereeManager>();
		this.mapPanelController = this.refMan.mapPanelController;
		if (!this.combineRefereeMode)
		{
			this.text_blue = this.refMan.blueKillCount;
			this.text_red = this.refMan.redKillCount;
			this.slide_blue = this.refMan.blueSlider;
			this.slide_red = this.refMan.redSlider;
			this.text_red.text = (this.text_blue.text = "100%");
			this.slide_blue.value = (this.slide_red.value = 1f);
			// Only the RefereeManager component is destroyed, after its UI references have been
			// copied above.
			UnityEngine.Object.Destroy(this.refMan);
		}
		base.Invoke("SlowStart", 15f);
		base.InvokeRepeating("SlowUpdate", 3f, 3f);
	}

	private void SlowStart()
	{
		base.SendMessageUpwards("showText", this.objectiveText);
		this.mapPanelController.UpdateObjectiveDesc(this.objectiveText);
	}

	private void SlowUpdate()
	{
		// new_bases stays empty until the network copies exist. The first pass that finds them
		// matches each one to a template by name containment and moves it to the template's place;
		// from then on they replace all_bases.
		if (this.new_bases.Length == 0)
		{
			this.new_bases = UnityEngine.Object.FindObjectsOfType<BaseManagement>();
			if (this.new_bases.Length == 0)
			{
				return;
			}
			foreach (BaseManagement newBase in this.new_bases)
			{
				foreach (BaseManagement sceneBase in this.all_bases)
				{
					if (newBase.name.Contains(sceneBase.name))
					{
						newBase.transform.parent = sceneBase.transform.parent;
						newBase.transform.localPosition = sceneBase.transform.localPosition;
						newBase.transform.localEulerAngles = sceneBase.transform.localEulerAngles;
						newBase.BroadcastMessage("CollectChildren", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			this.all_bases = this.new_bases;
		}
		// Positive owner health counts for side 1 and negative for side 2, and each sum is divided
		// by the base count: bases at 100, 100 and -50 give 66.7 for side 1 and 16.7 for side 2.
		float side_1_health = 0f;
		float side_2_health = 0f;
		foreach (BaseManagement baseManagement in this.all_bases)
		{
			if (baseManagement.ownerHealth > 0f)
			{
				side_1_health += baseManagement.ownerHealth;
			}
			if (baseManagement.ownerHealth < 0f)
			{
				side_2_health += Mathf.Abs(baseManagement.ownerHealth);
			}
		}
		this.side_1_percent = Mathf.Clamp(side_1_health / this.all_bases.Length, 0f, 100f);
		this.side_2_percent = Mathf.Clamp(side_2_health / this.all_bases.Length, 0f, 100f);
		// The blue UI always shows the local player's side: side_1_percent for side 1 players and
		// side_2_percent for side 2 players.
		if (Global.playerSide == 1)
		{
			if (!this.combineRefereeMode)
			{
				this.slide_blue.value = this.side_1_percent / 100f;
				this.text_blue.text = Mathf.RoundToInt(this.side_1_percent).ToString() + "%";
				this.slide_red.value = this.side_2_percent / 100f;
				this.text_red.text = Mathf.RoundToInt(this.side_2_percent).ToString() + "%";
			}
			// A side reaches 100 only when every base sits at full health for it, since no single
			// base can exceed 100.
			if (this.side_1_percent == 0f && this.side_2_percent == 100f)
			{
				this.ReportLost();
			}
			if (this.side_2_percent == 0f && this.side_1_percent == 100f)
			{
				this.ReportVictory();
			}
		}
		else
		{
			if (!this.combineRefereeMode)
			{
				this.slide_blue.value = this.side_2_percent / 100f;
				this.text_blue.text = Mathf.RoundToInt(this.side_2_percent).ToString() + "%";
				this.slide_red.value = this.side_1_percent / 100f;
				this.text_red.text = Mathf.RoundToInt(this.side_1_percent).ToString() + "%";
			}
			if (this.side_2_percent == 0f && this.side_1_percent == 100f)
			{
				this.ReportLost();
			}
			if (this.side_1_percent == 0f && this.side_2_percent == 100f)
			{
				this.ReportVictory();
			}
		}
		// In easy mode the master closes and hides the room once either side passes 75 percent.
		if (PhotonNetwork.isMasterClient && GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Easy && (this.side_1_percent > 75f || this.side_2_percent > 75f))
		{
			PhotonNetwork.room.open = false;
			PhotonNetwork.room.visible = false;
		}
	}

	private void ReportVictory()
	{
		this.refMan.noVictoryWhenOtherSideQuit = true;
		// isBattleConcluded makes the announcement and the delayed quit happen only once,
		// whichever report comes first.
		if (this.isBattleConcluded)
		{
			return;
		}
		this.isBattleConcluded = true;
		GlobalGameSession.my_victories = 1;
		base.SendMessageUpwards("showText", GlobalLanguage.get_String(GlobalLanguage.KeyPharses.VICTORY_TO_OUR_TEAM));
		base.Invoke("QuitGame", 5f);
	}

	private void ReportLost()
	{
		if (this.isBattleConcluded)
		{
			return;
		}
		this.isBattleConcluded = true;
		base.SendMessageUpwards("showText", GlobalLanguage.get_String(GlobalLanguage.KeyPharses.BATTLE_LOST));
		base.Invoke("QuitGame", 5f);
	}

	private void QuitGame()
	{
		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.save();
		base.SendMessageUpwards("GameStop");
	}

	public string objectiveText;

	public BaseManagement[] all_bases;

	public bool combineRefereeMode;

	private MapPanelController mapPanelController;

	private Text text_blue;

	private Text text_red;

	private Slider slide_blue;

	private Slider slide_red;

	private RefereeManager refMan;

	public BaseManagement[] new_bases;

	private bool isBattleConcluded;

	private float side_1_percent = 100f;

	private float side_2_percent = 100f;
}
