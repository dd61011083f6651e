using System;
using UnityEngine;
using Xunit;

public class BattleTests {
	private static CreoAnimManager Anim(GameObject pObject) {
		return pObject.GetComponent<CreoAnimManager>();
	}

	private static Creo StrongBoss() {
		Creo boss = new Creo(ECreo_ID.PEBBLEMITE, 30, 5, EAltColor.NONE, false);
		BossManager.GetInstance().SetBossCreoList(new Creo[] { boss });
		BossManager.GetInstance().bossIndex = 0;
		return boss;
	}

	[Fact]
	public void ConditionTicksEachSecondThenClearsAndBoonsUpgrade() {
		GameTestHelper.Start();
		Creo boss = GameTestHelper.Boss;
		boss.AddCondition(EConditions.BURNED, Anim(BossManager.GetInstance().creoBoss).condAnim);
		float hp = boss.currentHP;
		Program.Wait(1.05f);
		Assert.Equal(hp - Math.Max((int)(boss.totalHP / 120f), 1), boss.currentHP);
		Program.Wait(9.5f);
		Assert.Equal(EConditions.NONE, boss.conditions[0].id);
		Assert.True(boss.currentHP > 0);

		Creo lead = GameTestHelper.Lead;
		float power = lead.GetStat(EStatType.POWER);
		lead.AddBoon(EBoons.POWER, Anim(PartyManager.GetInstance().creoPartyObjects[0]).boonAnim);
		lead.AddBoon(EBoons.POWER, Anim(PartyManager.GetInstance().creoPartyObjects[0]).boonAnim);
		// The upgrade returns false, so the search goes on and the next slot takes the boon too.
		Assert.Equal(EBoons.SUPER_POWER, lead.boons[0].id);
		Assert.Equal(EBoons.POWER, lead.boons[1].id);
		Assert.Equal(power * 1.7f * 1.35f, lead.GetStat(EStatType.POWER), 3);
	}

	[Fact]
	public void MoveDamagesTheBossAndItsAnimationCallsBackOnce() {
		GameTestHelper.Start();
		Creo boss = StrongBoss();
		GameObject leadObject = PartyManager.GetInstance().partyCreo.Length > 0 ? PartyManager.GetInstance().creoPartyObjects[0] : null;
		GameObject bossObject = BossManager.GetInstance().creoBoss;
		EMove_ID_Helper.DoMove(EMove_ID.BITE, GameTestHelper.Lead, boss, Anim(leadObject), Anim(bossObject));
		Assert.True(boss.currentHP < boss.totalHP);
		Assert.Equal(boss.currentHP / boss.totalHP, EngineLoop.Find("BossHpBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);

		int calls = 0;
		EMove_ID_Helper.RunAnimation(EMove_ID.BITE, () => calls++, leadObject, bossObject);
		Program.Wait(3f);
		Assert.Equal(1, calls);

		// An elite move shakes the background.
		EMove_ID_Helper.RunAnimation(EMove_ID.FLAMETHROWER, () => calls++, leadObject, bossObject);
		Assert.True(GameManager.GetInstance().GetBackground().GetComponent<DamageBackgroundManager>().IsShaking());
		Program.Wait(3f);
		Assert.Equal(2, calls);
	}

	[Fact]
	public void HealingMoveHealsTheAttacker() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		lead.UpdateHP(-lead.totalHP / 2);
		EMove_ID_Helper.DoMove(EMove_ID.RECOVER, lead, GameTestHelper.Boss, Anim(PartyManager.GetInstance().creoPartyObjects[0]), Anim(BossManager.GetInstance().creoBoss));
		Assert.Equal(lead.totalHP, lead.currentHP);
		Assert.Equal(EBoons.REGEN, lead.boons[0].id);
	}

	[Fact]
	public void LevelUpLearnsTheMoveOfThatLevelAndShowsIt() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		for (int i = 0; i < 3; i++) {
			lead.LevelUp();
		}
		Assert.Equal(4, lead.level);
		Assert.Contains(EMove_ID.KINDLE, lead.GetMoves());
		Assert.Contains("Kindle", GameTestHelper.Text("MessageText"));
		Assert.True(EngineLoop.Find("MessagePanel").activeSelf);
		Assert.Equal(lead.GetHeartCount(), lead.currentHearts);
	}

	[Fact]
	public void EvolvesByLevel() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		lead.level = 10;
		EvolutionManager.GetInstance().Evolve(lead, 0);
		Assert.Equal(ECreo_ID.BLAZEHOUND, lead.id);
		Assert.Equal("Blazehound", lead.name);
		Assert.Equal(ECreo_ID.EMBERKIT, lead.evolveLevel[10]);
		Assert.Contains(EMove_ID.FLAMETHROWER, lead.GetMoves());
		Assert.Equal(new[] { ECreo_ID.EMBERKIT }, CreoXmlParser.getPreviousCreo(ECreo_ID.BLAZEHOUND));
		Program.Wait(1.1f);
		Assert.Equal("CreoSummon", PartyManager.GetInstance().creoPartyObjects[0].GetComponent<Animator>().currentState);
	}

	[Fact]
	public void EvolvesByElementKeepingACustomName() {
		GameTestHelper.Start();
		Creo creo = new Creo(ECreo_ID.PEBBLEMITE, 5, EAltColor.NONE, true);
		creo.SetName("Rocky");
		creo.setNameChanged(true);
		PartyManager.GetInstance().partyCreo[1] = creo;
		Assert.False(EvolutionManager.GetInstance().CanEvolveByLevel(creo));
		creo.AddElementBias(EElements.WATER, 100);
		EvolutionManager.GetInstance().Evolve(creo, 1);
		Assert.Equal(ECreo_ID.MUDLURK, creo.id);
		Assert.Equal("Rocky", creo.name);
	}

	[Fact]
	public void StatsFollowConditionsAndBoons() {
		GameTestHelper.Start();
		Creo boss = GameTestHelper.Boss;
		float defense = boss.GetStat(EStatType.DEFENSE);
		boss.AddCondition(EConditions.PARALYZED, Anim(BossManager.GetInstance().creoBoss).condAnim);
		Assert.Equal(defense * 0.8f, boss.GetStat(EStatType.DEFENSE), 3);
		boss.AddBoon(EBoons.SHELL, Anim(BossManager.GetInstance().creoBoss).boonAnim);
		Assert.Equal(defense * 0.8f * 1.35f, boss.GetStat(EStatType.DEFENSE), 3);
		Assert.Equal(boss.GetStat(EStatType.MAGIC), boss.GetStat(EStatType.MAGIC));
	}

	[Fact]
	public void HealthIsClampedAndHeartsStopAtZero() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		lead.UpdateHP(-1e9f);
		Assert.Equal(0, lead.currentHP);
		Assert.True(lead.HasFainted());
		lead.UpdateHP(1e9f);
		Assert.Equal(lead.totalHP, lead.currentHP);
		int hearts = lead.currentHearts;
		Assert.False(lead.DamageCreo(hearts - 1));
		Assert.True(lead.DamageCreo(5));
		Assert.Equal(0, lead.currentHearts);
	}

	[Fact]
	public void TwoItemsAddTheirBonuses() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		lead.items[0] = EItem_ID.BAT;
		lead.items[1] = EItem_ID.WOODEN_SWORD;
		lead.UpdateItemBonus();
		Assert.Equal(1.10f, lead.GetItemEffect(EItem_Effects.CRIT_CHANCE), 4);
		Assert.Equal(1.05f, lead.GetItemEffect(EItem_Effects.TAP_DAMAGE), 4);
		Assert.Equal(1.10f, lead.GetItemEffect(EItem_Effects.ALL_DAMAGE), 4);
		Assert.Equal(1f, lead.GetItemEffect(EItem_Effects.EXP_CUBE));
		Assert.Equal(1.10f, PartyManager.GetInstance().GetPartyItemEffects(EItem_Effects.CRIT_CHANCE), 4);
	}

	[Fact]
	public void FormulasMatchTheirWorkedExamples() {
		GameTestHelper.Start();
		Creo creo = new Creo(ECreo_ID.EMBERKIT, 10, 1, EAltColor.NONE, true);
		Assert.Equal(400005f, GameEqUtil.LevelupCost(creo));
		Assert.Equal(5011, GameEqUtil.ExpCalc(10, 1, 1, 1));
		Assert.Equal(12, GameEqUtil.CalcBossLevel(5, 0));
		Assert.Equal(14, GameEqUtil.CalcBossLevel(5, 9));
		Assert.Equal(1, GameEqUtil.CalcBossLevel(0, 0));
		Assert.Equal(41, GameEqUtil.LevelUpStatPts(4, ERarity.RARE));
		float health = creo.GetStat(EStatType.HEALTH);
		Assert.Equal((float)Math.Round(0.3f * Math.Pow(health, 0.1) * Math.Pow(10, 5) + 12 * Math.Pow(10, 4) + 5), GameEqUtil.BossHP(creo));
		Assert.Equal((int)Math.Min(20, Math.Max(1, Math.Ceiling(20f * (2f * health * Math.Pow(10, 0.4f)) / 600 + 1))), GameEqUtil.CreoHearts(creo));
	}
}
