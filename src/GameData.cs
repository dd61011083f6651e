using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class GameData {
	private const bool DEBUG = true;

	[JsonProperty]
	public bool ratePanelIsHidden = false;

	public GameData() {
	}

	[JsonProperty]
	public Creo[] partyCreo { get; set; }
	[JsonProperty]
	public int currentStage { get; set; }
	[JsonProperty]
	public int currentSubStage { get; set; }

	/// <summary>
	/// PlayerData
	/// 
	/// Used to save player based data
	/// </summary>
	[JsonProperty]
	public PlayerData playerData { get; set; }

	/// <summary>
	/// The player's storage creo.
	/// Hint: This must be kept public for save.
	/// </summary>
	[JsonProperty]
	public List<ExportCreo> storageCreo { get; set; }

	/// <summary>
	/// The player's items.
	/// </summary>
	[JsonProperty]
	public List<GeneralItem> items { get; set; }

	[JsonProperty]
	public float currencyEXP { get; set; }
	[JsonProperty]
	public float currencySkillPts { get; set; }

	/// <summary>
	/// List of next bosses.
	/// </summary>
	[JsonProperty]
	public Creo[] bossList { get; set; }

	[JsonProperty]
	public int bossIndex { get; set; }

	[JsonProperty]
	public float playTime { get; set; }
	[JsonProperty]
	public int loginCount { get; set; }

	/// <summary>
	/// Used to save player current status in game vs. public server side
	/// </summary>
	[JsonProperty]
	public System.DateTime timeLeft { get; set; }
	[JsonProperty]
	public Dictionary<EDungeon, long> dungeonTimer { get; set; }
	[JsonProperty]
	public String deviceID { get; set; }

	[JsonProperty]
	public List<ECreo_ID> creoCaught { get; set; }

	[JsonProperty]
	public List<ECreo_ID> creoEncountered { get; set; }

	[JsonProperty]
	public bool pageLiked { get; set; }

	public void ResetData() {
		this.DefaultReset ();

		this.items = new List<GeneralItem> ();
		//Fill in starting load out
		this.partyCreo = new Creo[5];
		this.partyCreo[0] = new Creo(ECreo_ID_Helper.GetValues()[0], 1, EAltColor.NONE, true);
		//Fill in stats
		playerData = new PlayerData ();
		// playerData must exist before its skills are reset.
		playerData.ResetSkills ();
		
		playTime = 0f;
		loginCount = 0;
		currencySkillPts = 0f;

		//Fills in Boxes
		this.storageCreo = new List<ExportCreo> ();

		this.creoCaught = new List<ECreo_ID> ();
		this.creoEncountered = new List<ECreo_ID> ();

		this.ratePanelIsHidden = false;
	}

	internal void Prestige() {
		this.DefaultReset ();
		// Party creos go back to level 1 while their rank and evolution history are kept.
		for (int i = 0; i < partyCreo.Length; i++)
		{
			if (partyCreo [i] != null)
			{
				partyCreo [i].Prestige ();
			}
		}
		//Prestiging Achievement
		if(SocialManager.GetInstance().CheckGoogleConnection()) {
			SocialManager.GetInstance().UnlockAchievement("YOUR_PRESTIGE_ACHIEVEMENT_ID");
		}
		StageManager.GetInstance ().initalizeStageData ();
		ELocation_Type location = StageManager.GetInstance ().GetStageLocationType (StageManager.GetInstance().GetStageLocation(0));
		BossManager.GetInstance ().RefreshBoss (location, 0);
		PartyManager.GetInstance ().updatePartyHearts ();
		SkillManager.GetInstance ().UpdateSkills ();

		// Runs last, after stages, the boss, hearts and skills have been rebuilt.
		ExitGame.RestartGlobal (); 
	}

	private void DefaultReset() {
		this.bossIndex = 0;
		// The bosses of the reset stage are made again when the save is next read.
		this.bossList = null;
		this.currencyEXP = 0;
		this.currentStage = 0;
		// Sub-stages start at 1 while stages start at 0.
		this.currentSubStage = 1;
		// The device id is re-read on each reset.
		this.deviceID = SystemInfo.deviceUniqueIdentifier;
	}
}
