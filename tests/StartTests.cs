/*
 * xUnit tests that check the game's start-up state, the XML data parsers, skill buying and
 * data-derived creo stats. Most tests call GameTestHelper.Start first and then read state through
 * the manager singletons. The parser test builds its parsers directly under a comma-decimal
 * culture. The purchase test depends on its order of steps, since each step changes the currency
 * and unlock state the next one sees.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void GameStartsWithDataPartyBossesAndServices() {
		GameTestHelper.Start();
		Assert.Equal(6, GameManager.GetInstance().creoData.Count);
		Assert.Equal(ECreo_ID_Helper.GetValues()[0], GameTestHelper.Lead.id);
		Assert.Equal(1, GameTestHelper.Lead.level);
		// One boss is expected per sub-stage of the stage.
		Assert.Equal(StageManager.GetInstance().GetSubStageCount(), BossManager.GetInstance().GetBossCreoList().Length);
		Assert.Equal(0, StageManager.GetInstance().currentStage);
		// The counter is 1-based, so at stage 0 with, say, 5 sub-stages it reads "1/5".
		Assert.Equal("1/" + StageManager.GetInstance().GetSubStageCount(), GameTestHelper.Text("MonsterCount"));
		Assert.Equal(6, GameManager.GetInstance().GetShopProductData().Count);
		Assert.True(Facebook.Unity.FB.IsInitialized);
		Assert.Equal(1, RateAppManager.GetInstance().loginCount);
		float played = GameManager.GetInstance().playTime;
		Program.Wait(2f);
		// Program.Wait is expected to add the waited seconds to playTime, compared to one decimal
		// place.
		Assert.Equal(played + 2f, GameManager.GetInstance().playTime, 1);
	}

	[Fact]
	public void SkillsParseFromTheShippedData() {
		// The data reads the same on a device whose locale writes decimals with a comma.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Parsing under de-DE catches any number read with the current culture, since "0.05" would
		// not read as 0.05 there.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			var skills = new SkillXmlParser().Parse().GetSkills();
			Assert.Equal(EPlayer_Skills_Helper.GetValues().Length, skills.Count);
			Assert.Equal(new[] { EPlayer_Skills.BULLSEYE }, skills[EPlayer_Skills.FORTUNE].prereqs);
			Assert.Equal(2, skills[EPlayer_Skills.MASTER_EVOKER].prereqs.Count);
			Assert.Empty(skills[EPlayer_Skills.EVOKER].prereqs);
			Assert.Equal(0.05f, skills[EPlayer_Skills.BARGAINER].amount);
			Assert.Equal(0.1f, new MoveXmlParser().Parse().GetMoves()[EMove_ID.BITE].conditionsChance[0]);
			Assert.Equal(0.99f, new ItemXmlParser().Parse().GetShopItems()[EStore_Items.PRIME_GEMMA].cost);
		} finally {
			// Restoring in finally keeps the German culture from leaking into later tests, which
			// run one after another.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void SkillIsBoughtWithSkillPointsOnceItsPrerequisitesAre() {
		GameTestHelper.Start();
		PlayerData player = GameManager.GetInstance().playerData;
		Skill bullseye = player.playerSkills[(int)EPlayer_Skills.BULLSEYE];
		// The purchase fails while no "SC" currency has been added.
		Assert.False(SkillManager.GetInstance().PurchaseSkill(EPlayer_Skills.BULLSEYE));
		CurrencyManager.GetInstance().AddCurrency("SC", 10);
		// Ten "SC" is not enough for FORTUNE, because its prerequisite BULLSEYE is still locked.
		Assert.False(SkillManager.GetInstance().PurchaseSkill(EPlayer_Skills.FORTUNE));
		// The cost is read before the purchase, so the expected balance uses the price charged at
		// that moment.
		int cost = bullseye.GetCost();
		Assert.True(SkillManager.GetInstance().PurchaseSkill(EPlayer_Skills.BULLSEYE));
		Assert.Equal(10 - cost, CurrencyManager.GetInstance().GetCurrency("SC"));
		Assert.Equal(SkillManager.SkillStatus.UNLOCKED, bullseye.skillStatus);
		Assert.True(TapManager.GetInstance().GetCriticalChanceModifier() > 0);
		Assert.True(SkillManager.GetInstance().PurchaseSkill(EPlayer_Skills.FORTUNE));
		// Recover adds level * amount to a catch for each condition that the boss has.
		player.playerSkills[(int)EPlayer_Skills.RECOVER].level = 2;
		Creo boss = GameTestHelper.Boss;
		// With no conditions on the boss, the multiplier stays at 1.
		Assert.Equal(1f, GameEqUtil.SkillRecover(boss));
		boss.AddCondition(EConditions.BURNED, BossManager.GetInstance().creoBoss.GetComponent<CreoAnimManager>().condAnim);
		// One condition at level 2: 1 + 2 × 0.05 = 1.1, compared to three decimals.
		Assert.Equal(1f + 2 * 0.05f, GameEqUtil.SkillRecover(boss), 3);
		// At its max level a skill is not sold again.
		player.playerSkills[(int)EPlayer_Skills.TRAVELER].level = 5;
		CurrencyManager.GetInstance().AddCurrency("SC", 1000);
		// The 1000 "SC" rules out a lack of funds, so the refusal comes from level 5 alone.
		Assert.False(SkillManager.GetInstance().PurchaseSkill(EPlayer_Skills.TRAVELER));
	}

	[Fact]
	public void CreoStatsMovesAndItemsComeFromTheirFiles() {
		GameTestHelper.Start();
		// Rank 5, COMMON: 1 * 0.75 + 2 * 5^1.5 + 5 = 28 points; health is 30 of 100.
		Creo creo = new Creo(ECreo_ID.EMBERKIT, 1, EAltColor.NONE, true);
		// 0.30 × 28 = 8.4 health.
		Assert.Equal(30 / 100f * 28, creo.GetStat(EStatType.HEALTH), 3);
		MoveData kindle = GameManager.GetInstance().moveData[EMove_ID.KINDLE];
		Assert.Equal(EElements.FIRE, kindle.element);
		Assert.Equal(50, kindle.baseDamage);
		Assert.Equal(new[] { EConditions.BURNED }, kindle.conditions);
		Assert.Equal(0.3f, kindle.conditionsChance[0]);
		ItemData bat = GameManager.GetInstance().itemData[EItem_ID.BAT];
		Assert.Equal(EItem_Type.EQUIPABLE, bat.itemType);
		Assert.Equal(new[] { "CRIT_CHANCE", "TAP_DAMAGE" }, bat.effect);
		Assert.Equal(100f, GameManager.GetInstance().shopItemData[EStore_Items.CREO_SUMMON].cost);
	}
}
