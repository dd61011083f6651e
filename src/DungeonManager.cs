using System;
using System.Collections.Generic;

/// <summary>
/// Dungeons: a run of bosses with item rewards, after which the dungeon stays closed for a while.
/// </summary>
public class DungeonManager {
	private const int DUNGEON_BOSS_COUNT = 5;
	private const int RESET_HOURS = 24;

	private static DungeonManager instance;

	private EDungeon currentDungeon;

	/// <summary>
	/// Per dungeon, the time (UTC ticks) it opens again; kept in the save.
	/// </summary>
	public Dictionary<EDungeon, long> dungeonResetTimer { get; private set; }

	public DungeonManager() {
		dungeonResetTimer = SaveManager.GetInstance().GetData().dungeonTimer ?? new Dictionary<EDungeon, long>();
	}

	public static DungeonManager GetInstance() {
		if (instance == null) {
			instance = new DungeonManager();
		}
		return instance;
	}

	/// <summary>
	/// Starts the dungeon unless it is still closed: its bosses are the current stage's levels,
	/// in its location.
	/// </summary>
	public bool EnterDungeon(EDungeon pDungeon) {
		long opens;
		if (dungeonResetTimer.TryGetValue(pDungeon, out opens) && opens > DateTime.UtcNow.Ticks) {
			return false;
		}
		currentDungeon = pDungeon;
		int stage = StageManager.GetInstance().currentStage;
		Creo[] bosses = new Creo[DUNGEON_BOSS_COUNT];
		for (int i = 0; i < bosses.Length; i++) {
			ECreo_ID[] species = ECreo_ID_Helper.GetValues();
			bosses[i] = new Creo(species[GameManager.random.Next(species.Length - 1)], GameEqUtil.CalcBossLevel(stage, i * 2), GameEqUtil.CalcBossRank(stage), EAltColor.NONE, false);
		}
		StageManager.GetInstance().SetDungeonStageActive(true, bosses);
		return true;
	}

	/// <summary>
	/// What the dungeon's n-th boss (from 1) can drop; later bosses drop the rarer items more.
	/// </summary>
	public RandomCollection<EItem_ID> GetDungeonReward(int pBossNumber) {
		RandomCollection<EItem_ID> rewards = new RandomCollection<EItem_ID>();
		rewards.Add(EItem_ID.SHEFFA_DROP, 100);
		rewards.Add(EItem_ID.LINK, 60);
		rewards.Add(EItem_ID.SHEFFA_VIAL, 10 * pBossNumber);
		rewards.Add(EItem_ID.PHOENIX_DROP, 5 * pBossNumber);
		rewards.Add(EItem_ID.ASCENSIO_STONE, pBossNumber * pBossNumber);
		return rewards;
	}

	public int CurrentStageCount() {
		return DUNGEON_BOSS_COUNT;
	}

	/// <summary>
	/// Ends the dungeon: back to the main stage, and the dungeon closes for RESET_HOURS.
	/// </summary>
	public void DungeonConclusion() {
		dungeonResetTimer[currentDungeon] = DateTime.UtcNow.AddHours(RESET_HOURS).Ticks;
		StageManager.GetInstance().GoToMainStage();
	}
}
