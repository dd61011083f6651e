/*
 * Plays through stages by repeatedly defeating the current boss, then checks what the stage flow
 * shows and saves. WalkToBoss defeats creos until the sub stage equals the stage's count, where
 * the boss stands, and one more defeat completes the stage. The tests also cover the boss timer
 * sending the player to an idle stage, dungeons that pause the main stage, reloads, location
 * wrapping, tutorials, prestige, and social sign-in and achievements.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests {
	private static StageManager Stage {
		get { return StageManager.GetInstance(); }
	}

	/// <summary>
	/// The loop ends only when defeats carry the sub stage up to the count, so each Defeat must
	/// advance it.
	/// </summary>
	private static void WalkToBoss() {
		while (Stage.currentSubStage < Stage.GetSubStageCount()) {
			GameTestHelper.Defeat();
		}
	}

	[Fact]
	public void SubStagesLeadToTheBossAndItsDefeatCompletesTheStage() {
		GameTestHelper.Start();
		GameTestHelper.Defeat();
		// A fresh start is on sub stage 1 of 10, so one defeat reads 2/10 and pays experience.
		Assert.Equal(2, Stage.currentSubStage);
		Assert.Equal("2/10", GameTestHelper.Text("MonsterCount"));
		Assert.True(CurrencyManager.GetInstance().GetCurrency("EX") > 0);
		WalkToBoss();
		Assert.True(Stage.IsBoss());
		Assert.Equal("BOSS", GameTestHelper.Text("MonsterCount"));
		// Reaching the boss plays the boss notification and sets the timer text to 20.
		Assert.Equal("BossNotification", EngineLoop.Find("BossNotification").GetComponent<Animator>().currentState);
		Assert.Same(BossManager.GetInstance().GetCurrentStageBoss(), GameTestHelper.Boss);
		Assert.Equal("20", GameTestHelper.Text("BossTimerText"));

		GameTestHelper.Defeat();
		// Beating the boss moves to stage 1, sub stage 1, writes the save file and posts 1 to the
		// steps leaderboard.
		Assert.Equal(1, Stage.currentStage);
		Assert.Equal(1, Stage.currentSubStage);
		Assert.False(Stage.IsBoss());
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, SaveManager.PATH)));
		Assert.Equal(1, Social.scores["LEADERBOARD_LONGEST_STEPS_ID"]);
		// The new boss list starts at the level CalcBossLevel gives for stage 1.
		Assert.Equal(GameEqUtil.CalcBossLevel(1, 0), BossManager.GetInstance().GetBossCreoList()[0].level);
		// Each stage marker keeps its own number; the newest is first.
		Transform markers = EngineLoop.Find("StageIndicatorSpawn").transform;
		Assert.Equal(new[] { "0", "1", "2" }, Enumerable.Range(0, markers.childCount).Select(i => markers.GetChild(i).GetComponent<StageIndicatorObject>().StageNumber.text));
		Assert.Equal(StageState.FIRST, markers.GetChild(2).GetComponent<StageIndicatorObject>().stageState);

		// Every fifth stage moves to a new location.
		Stage.StageCompleted(4);
		GameTestHelper.Defeat();
		// StageCompleted(4) jumps to stage 4, and after one defeat a plain StageCompleted() moves
		// on to 5, the first stage of the next location.
		Stage.StageCompleted();
		Assert.Equal(5, Stage.currentStage);
		Assert.Equal("Music/plantae", SoundManager.GetInstance().music);
		Assert.Equal("forest", GameTestHelper.Text("StageLocationText"));
		Assert.Equal("Backgrounds/FOREST_SKY", EngineLoop.Find("BackgroundSky").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void BossTimerRunningOutSendsThePlayerToIdle() {
		GameTestHelper.Start();
		WalkToBoss();
		// Waiting past BossTime switches to the idle stage, shows the return button and the
		// boss-fail help, and logs a boss failure.
		Program.Wait(GameEqUtil.BossTime() + 0.5f);
		Assert.True(Stage.IsIdleStageActive());
		Assert.True(EngineLoop.Find("ReturnToActiveButton").activeSelf);
		Assert.Equal(I2.Loc.ScriptLocalization.Get("TutorialStrings/BossFailHelp"), GameTestHelper.Text("MessageText"));
		Assert.Equal(AnalyticsManager.BOSS_FAIL, UnityEngine.Analytics.Analytics.events.Last().Key);

		// Idle mode repeats the normal bosses and keeps the sub stage.
		GameTestHelper.Defeat();
		GameTestHelper.Defeat();
		// Two idle defeats leave the sub stage at the count, and the boss faced is a different
		// object from the stage boss.
		Assert.Equal(Stage.GetSubStageCount(), Stage.currentSubStage);
		Assert.NotSame(BossManager.GetInstance().GetCurrentStageBoss(), GameTestHelper.Boss);

		// Back on the main stage the boss and its timer return.
		Stage.SetIdleStageActive(false);
		Assert.Same(BossManager.GetInstance().GetCurrentStageBoss(), GameTestHelper.Boss);
		// The stage boss returns at full HP.
		Assert.Equal(GameTestHelper.Boss.totalHP, GameTestHelper.Boss.currentHP);
		Assert.Equal("20", GameTestHelper.Text("BossTimerText"));
		GameTestHelper.Defeat();
		Assert.Equal(1, Stage.currentStage);
	}

	[Fact]
	public void DungeonEndsAfterItsLastBossAndStaysClosed() {
		GameTestHelper.Start();
		GameTestHelper.Defeat();
		Creo mainBoss = GameTestHelper.Boss;
		float exp = CurrencyManager.GetInstance().GetCurrency("EX");
		// mainBoss and exp are taken from the main stage so they can be compared once the dungeon
		// is over.
		Assert.True(DungeonManager.GetInstance().EnterDungeon(EDungeon.CARBON_LAB));
		Assert.True(Stage.IsDungeonActive());
		int items = InventoryManager.GetInstance().inventory.Sum(i => i.quantity);
		for (int i = 0; i < DungeonManager.GetInstance().CurrentStageCount(); i++) {
			Assert.True(Stage.IsDungeonActive());
			GameTestHelper.Defeat();
			// Each kill but the last pays for the dungeon boss that comes next.
			if (Stage.IsDungeonActive()) exp += GameEqUtil.ExpCalc(GameTestHelper.Boss, 1f);
		}
		// The dungeon closes by itself after its last boss.
		Assert.False(Stage.IsDungeonActive());
		// The main stage goes on where it was left, and the last dungeon reward stays shown.
		Assert.Same(mainBoss, GameTestHelper.Boss);
		Assert.Equal(1, BossManager.GetInstance().GetBossIndex());
		Assert.Equal("2/10", GameTestHelper.Text("MonsterCount"));
		Assert.Equal(exp, CurrencyManager.GetInstance().GetCurrency("EX"));
		Assert.DoesNotContain("EXP", GameTestHelper.Text("RewardText"));
		// Every dungeon kill adds at least one item to the inventory.
		Assert.True(InventoryManager.GetInstance().inventory.Sum(i => i.quantity) >= items + DungeonManager.GetInstance().CurrentStageCount());
		// The reset timer is held in ticks and lies in the future, so a second entry is refused
		// and the sub stage stays at 2.
		Assert.True(DungeonManager.GetInstance().dungeonResetTimer[EDungeon.CARBON_LAB] > System.DateTime.UtcNow.Ticks);
		Assert.False(DungeonManager.GetInstance().EnterDungeon(EDungeon.CARBON_LAB));
		Assert.Equal(2, Stage.currentSubStage);
	}

	[Fact]
	public void ReloadAfterAStageSwitchGoesOnAtTheFirstSubStage() {
		GameTestHelper.Start();
		WalkToBoss();
		// After the stage is completed and the game restarted, the new stage loads at sub stage 1.
		GameTestHelper.Defeat();
		GameTestHelper.Restart();
		Assert.Equal(1, Stage.currentSubStage);
		Assert.Equal("1/10", GameTestHelper.Text("MonsterCount"));
		WalkToBoss();
		Assert.Same(BossManager.GetInstance().GetCurrentStageBoss(), GameTestHelper.Boss);
		// The reloaded boss has not fainted, so it can be beaten and the run reaches stage 2.
		Assert.False(GameTestHelper.Boss.HasFainted());
		GameTestHelper.Defeat();
		Assert.Equal(2, Stage.currentStage);
	}

	[Fact]
	public void FiveStagesShareALocationAndTheLocationsWrap() {
		GameTestHelper.Start();
		// Each location holds five stages: 0 to 4 are TRAIL_01 and 5 starts FIFTY_ACRE_WOODS.
		// Stage 99 ends on SHADOWHIVE_1 and 100 wraps to TRAIL_01, a cycle of 20 normal locations
		// times 5 stages.
		Assert.Equal(ELocation.TRAIL_01, Stage.GetStageLocation(4));
		Assert.Equal(ELocation.FIFTY_ACRE_WOODS, Stage.GetStageLocation(5));
		Assert.Equal(ELocation.SHADOWHIVE_1, Stage.GetStageLocation(99));
		Assert.Equal(ELocation.TRAIL_01, Stage.GetStageLocation(100));
	}

	[Fact]
	public void TutorialStartsAtItsStage() {
		GameTestHelper.Start();
		GameTestHelper.Defeat();
		// The first defeat starts tutorial 6 and highlights it, and the next defeat runs tutorial
		// 1.
		Assert.Equal(6, HardCodeLab.TutorialMaster.tutorial.running);
		Assert.Equal(6, TutorialManager.GetInstance().highlighted);
		GameTestHelper.Defeat();
		Assert.Equal(1, HardCodeLab.TutorialMaster.tutorial.running);
	}

	[Fact]
	public void PrestigeGivesSkillPointsAndStartsStageZeroFresh() {
		GameTestHelper.Start();
		GameTestHelper.Lead.level = 40;
		// Prestige is refused at stage 3. The test then jumps to stage 51, reaches the boss, lets
		// the timer run out and tries again.
		Stage.StageCompleted(3);
		Assert.False(PrestigeManager.GetInstance.Prestige());
		Stage.StageCompleted(51);
		GameTestHelper.Defeat();
		WalkToBoss();
		Program.Wait(GameEqUtil.BossTime() + 0.5f);
		Assert.True(Stage.IsIdleStageActive());
		// The points are read before prestige and must equal the SC balance afterwards.
		int points = GameEqUtil.SkillPts();
		Assert.True(PrestigeManager.GetInstance.Prestige());
		Assert.Equal(points, CurrencyManager.GetInstance().GetCurrency("SC"));
		Assert.Equal(1, GameManager.GetInstance().playerData.prestige);
		Assert.Equal(AnalyticsManager.PRESTIGE, UnityEngine.Analytics.Analytics.events.Last().Key);
		// Prestige resets the lead to level 1, the run to stage 0 sub stage 1 and EX to 0. It also
		// leaves idle, boss and dungeon modes and clears the boss timer text.
		Assert.Equal(1, GameTestHelper.Lead.level);
		Assert.Equal(0, Stage.currentStage);
		Assert.Equal(1, Stage.currentSubStage);
		Assert.Equal(0, CurrencyManager.GetInstance().GetCurrency("EX"));
		Assert.False(Stage.IsIdleStageActive() || Stage.IsBoss() || Stage.IsDungeonActive());
		Assert.Equal("", GameTestHelper.Text("BossTimerText"));
		Assert.Equal("1/10", GameTestHelper.Text("MonsterCount"));
		Assert.Equal(1, GameTestHelper.Boss.level);
		Transform markers = EngineLoop.Find("StageIndicatorSpawn").transform;
		Assert.Equal("1", markers.GetChild(markers.childCount - 1).GetComponent<StageIndicatorObject>().StageNumber.text);
		// The first run's tutorials do not come back.
		GameTestHelper.Defeat();
		Assert.NotEqual(6, HardCodeLab.TutorialMaster.tutorial.running);
	}

	[Fact]
	public void SocialSignsInAndRecordsAchievements() {
		GameTestHelper.Start();
		Assert.True(SocialManager.GetInstance().CheckGoogleConnection());
		Assert.True(SocialManager.GetInstance().ConnectToGooglePlayServices());
		Assert.True(SocialManager.GetInstance().IsConnectedToGooglePlayService);
		SocialManager.GetInstance().UnlockAchievement("ACHIEVEMENT_TEST");
		Assert.Equal(100.0, Social.achievements["ACHIEVEMENT_TEST"]);
		// The achievement is removed first, so finding it again shows that entering a dungeon
		// unlocks it.
		Social.achievements.Remove("ACHIEVEMENT_NEW_AREA_ID");
		Stage.SetDungeonStageActive(true, new[] { new Creo(ECreo_ID.EMBERKIT, 1, EAltColor.NONE, false) });
		Assert.True(Social.achievements.ContainsKey("ACHIEVEMENT_NEW_AREA_ID"));
	}
}
