using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The start of the game, first in the scene: Awake loads the data files and the save, Start pushes
/// the save into the managers and sets the services going, Update counts play time.
/// </summary>
public class GameManager : MonoBehaviour {
	public static System.Random random = new System.Random();
	public static RandomString randomString = new RandomString();

	private static GameManager instance = null;

	//The battle background, shaken by elite moves
	public GameObject background;

	public Dictionary<ECreo_ID, CreoData> creoData { get; private set; }
	public Dictionary<EMove_ID, MoveData> moveData { get; private set; }
	public Dictionary<EItem_ID, ItemData> itemData { get; private set; }
	public Dictionary<EStore_Items, ItemData> shopItemData { get; private set; }
	public Dictionary<EPlayer_Skills, SkillData> skillData { get; private set; }
	public PlayerData playerData { get; set; }
	public float playTime { get; set; }
	public bool gameplayPaused { get; private set; }

	private Dictionary<string, ProductMetadata> shopProductData = new Dictionary<string, ProductMetadata>();
	private bool newGame;

	public static GameManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;

		creoData = new CreoXmlParser().Parse().GetCreos();
		moveData = new MoveXmlParser().Parse().GetMoves();
		ItemXmlParser items = new ItemXmlParser().Parse();
		itemData = items.GetItems();
		shopItemData = items.GetShopItems();
		skillData = new SkillXmlParser().Parse().GetSkills();

		// A missing or corrupt save starts a new game. The save is loaded here, before the stage
		// manager reads it in its own Awake.
		SaveManager.GetInstance().LocalLoad((isNew, data, failed) => {
			newGame = isNew || failed;
			if (newGame) {
				SaveManager.GetInstance().ResetData(false);
				// Away time counts from the start of a new game.
				SaveManager.GetInstance().GetData().timeLeft = DateTime.UtcNow;
			}
		});
		// The skills are read by the stage manager's Awake, before the save reaches every manager.
		playerData = SaveManager.GetInstance().GetData().playerData;
	}

	void Start() {
		SaveManager.GetInstance().InitFields();
		if (newGame) {
			StageManager.GetInstance().NewGameSetup();
		}
		RestartFromSave();
		RateAppManager.GetInstance().loginCount++;

		AnalyticsManager.GetInstance().Init();
		SocialManager.GetInstance().Init();
		PlayFabManager.GetInstance().Init();
		PlayFabManager.GetInstance().Login((bool success) => {
			Debug.Log(success ? "Logged in" : "Playing offline");
		});
		IAPManager.GetInstance().InitializeManager();
	}

	/// <summary>
	/// Sets the scene going from the save the managers hold: a stage without bosses gets its boss
	/// list, and the party and the boss are shown.
	/// </summary>
	internal void RestartFromSave() {
		StageManager stage = StageManager.GetInstance();
		if (BossManager.GetInstance().GetBossCreoList() == null) {
			BossManager.GetInstance().RefreshBoss(stage.GetStageLocationType(stage.GetStageLocation()), stage.currentStage);
		}
		PartyManager.GetInstance().InitPartyObjects();
		BossManager.GetInstance().UpdateHpBar(BossManager.GetInstance().GetCurrentBoss());
	}

	void Update() {
		playTime += Time.deltaTime;
	}

	void OnApplicationPause(bool pPaused) {
		AnalyticsManager.GetInstance().OnPause(pPaused);
	}

	public string GetDeviceID() {
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// The store's product metadata by product id, filled when the store initializes.
	/// </summary>
	public Dictionary<string, ProductMetadata> GetShopProductData() {
		return shopProductData;
	}

	/// <summary>
	/// Stops the battle (timers, boons and conditions) while a screen is up.
	/// </summary>
	public void PauseGameplay(bool pPause) {
		gameplayPaused = pPause;
	}

	public GameObject GetBackground() {
		return background;
	}
}
