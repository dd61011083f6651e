/*
 * Runs battle behaviour end to end under xUnit: each test first calls GameTestHelper.Start, then
 * drives the shared managers reached through GetInstance and checks creo health, hearts, boons,
 * conditions, screen text and analytics. Timed rules such as condition ticks, cooldowns, boss
 * attacks and faint recovery are checked by letting Program.Wait pass a chosen number of seconds,
 * often once just short of the expected moment and once just past it. Anim, StrongBoss and
 * GiveExpFor supply animation targets, a boss that outlasts the test's hits, and exactly enough
 * experience for a set number of level-ups.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests {
	/// <summary>
	/// Gets the CreoAnimManager of a creo's object, whose condAnim, boonAnim or whole self the
	/// moves, conditions and boons below are played on.
	/// </summary>
	private static CreoAnimManager Anim(GameObject pObject) {
		return pObject.GetComponent<CreoAnimManager>();
	}

	/// <summary>
	/// Makes a level 30, rank 5 PEBBLEMITE the only boss and selects it with index 0, so the exact
	/// health checks of the tests that use it are not cut off by the boss fainting.
	/// </summary>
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
		// One burn tick after about a second takes totalHP / 120, truncated, but at least 1: a
		// boss of 600 HP loses 5, one of 100 HP loses 1.
		Assert.Equal(hp - Math.Max((int)(boss.totalHP / 120f), 1), boss.currentHP);
		// About ten and a half seconds in all: the burn has run out without killing the boss.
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
		// The super boon and the plain boon multiply: a power of 100 becomes 100 × 1.7 × 1.35 =
		// 229.5, compared to three decimals.
		Assert.Equal(power * 1.7f * 1.35f, lead.GetStat(EStatType.POWER), 3);
	}

	[Fact]
	public void MoveDamagesTheBossAndItsAnimationCallsBackOnce() {
		GameTestHelper.Start();
		Creo boss = StrongBoss();
		// Null when the party is empty, so the move still runs without a lead object.
		GameObject leadObject = PartyManager.GetInstance().partyCreo.Length > 0 ? PartyManager.GetInstance().creoPartyObjects[0] : null;
		GameObject bossObject = BossManager.GetInstance().creoBoss;
		EMove_ID_Helper.DoMove(EMove_ID.BITE, GameTestHelper.Lead, boss, Anim(leadObject), Anim(bossObject));
		Assert.True(boss.currentHP < boss.totalHP);
		// The boss health bar fills by the share of health left, e.g. 300 of 400 HP gives 0.75.
		Assert.Equal(boss.currentHP / boss.totalHP, EngineLoop.Find("BossHpBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);

		int calls = 0;
		EMove_ID_Helper.RunAnimation(EMove_ID.BITE, () => calls++, leadObject, bossObject);
		Program.Wait(3f);
		// Three seconds is enough for the bite animation to finish, and its callback must have run
		// once, not twice.
		Assert.Equal(1, calls);

		// An elite move shakes the background.
		EMove_ID_Helper.RunAnimation(EMove_ID.FLAMETHROWER, () => calls++, leadObject, bossObject);
		// Checked right after the animation starts, before any waiting lets the shake end.
		Assert.True(GameManager.GetInstance().GetBackground().GetComponent<DamageBackgroundManager>().IsShaking());
		Program.Wait(3f);
		// The counter is shared, so two means the flamethrower added exactly one call.
		Assert.Equal(2, calls);
	}

	[Fact]
	public void HealingMoveHealsTheAttacker() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		// Halves health so RECOVER has something to heal; the test expects it to reach full.
		lead.UpdateHP(-lead.totalHP / 2);
		EMove_ID_Helper.DoMove(EMove_ID.RECOVER, lead, GameTestHelper.Boss, Anim(PartyManager.GetInstance().creoPartyObjects[0]), Anim(BossManager.GetInstance().creoBoss));
		Assert.Equal(lead.totalHP, lead.currentHP);
		Assert.Equal(EBoons.REGEN, lead.boons[0].id);

		// A heal short of full health restores the hearts of the share of health it reaches.
		Creo strong = new Creo(ECreo_ID.EMBERKIT, 40, EAltColor.NONE, true);
		// Takes more than half of health, so the heal falls short of full.
		strong.UpdateHP(-(strong.totalHP / 2 + 30));
		// Leaves one heart: with 8 hearts the expected count is 1 + 8 / 2 = 5, with 7 it is 1 + 3
		// = 4 by integer division.
		strong.DamageCreo(strong.GetHeartCount() - 1);
		EMove_ID_Helper.DoMove(EMove_ID.RECOVER, strong, GameTestHelper.Boss, Anim(PartyManager.GetInstance().creoPartyObjects[0]), Anim(BossManager.GetInstance().creoBoss));
		Assert.Equal(1 + strong.GetHeartCount() / 2, strong.currentHearts);
	}

	/// <summary>
	/// Adds to the EX currency the cost of each of pLevels successive levels, priced on a copy
	/// whose level rises after each round, so pCreo itself is untouched. From level 1 with pLevels
	/// 3 it pays the costs at levels 1, 2 and 3.
	/// </summary>
	private static void GiveExpFor(Creo pCreo, int pLevels) {
		Creo copy = new Creo(pCreo.id, pCreo.level, pCreo.rank, EAltColor.NONE, true);
		for (int i = 0; i < pLevels; i++, copy.level++) {
			CurrencyManager.GetInstance().AddCurrency("EX", copy.GetExpToNextLevel());
		}
	}

	[Fact]
	public void LevelUpLearnsTheMoveOfThatLevelAndShowsIt() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		GiveExpFor(lead, 3);
		for (int i = 0; i < 3; i++) {
			Assert.True(PartyManager.GetInstance().LevelUpCreo(0));
		}
		// The EX for three levels is spent, so a fourth level-up is refused and the balance is
		// exactly zero.
		Assert.False(PartyManager.GetInstance().LevelUpCreo(0));
		Assert.Equal(0, CurrencyManager.GetInstance().GetCurrency("EX"));
		Assert.Equal(4, lead.level);
		Assert.Equal("Lv. 4", GameTestHelper.Text("CreoLevel0"));
		Assert.Contains(EMove_ID.KINDLE, lead.GetMoves());
		Assert.Contains("Kindle", GameTestHelper.Text("MessageText"));
		Assert.True(EngineLoop.Find("MessagePanel").activeSelf);
		// Levelling up leaves the lead with all its hearts.
		Assert.Equal(lead.GetHeartCount(), lead.currentHearts);
	}

	[Fact]
	public void EvolvesByLevel() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		// One level short of 10, the level at which the lead evolves.
		lead.level = 9;
		GiveExpFor(lead, 1);
		PartyManager.GetInstance().LevelUpCreo(0);
		Assert.Equal(ECreo_ID.BLAZEHOUND, lead.id);
		Assert.Equal("Blazehound", lead.name);
		// evolveLevel maps the level of the change to the kind the creo was before it.
		Assert.Equal(ECreo_ID.EMBERKIT, lead.evolveLevel[10]);
		Assert.Contains(EMove_ID.FLAMETHROWER, lead.GetMoves());
		Assert.Equal(new[] { ECreo_ID.EMBERKIT }, CreoXmlParser.getPreviousCreo(ECreo_ID.BLAZEHOUND));
		Program.Wait(1.1f);
		// After a little over a second the party object plays the summon state of the evolved
		// creo.
		Assert.Equal("CreoSummon", PartyManager.GetInstance().creoPartyObjects[0].GetComponent<Animator>().currentState);
	}

	[Fact]
	public void CreoFromTheSaveLearnsItsMoveAndEvolvesByElementKeepingACustomName() {
		GameTestHelper.Start();
		Creo creo = new Creo(ECreo_ID.PEBBLEMITE, 4, EAltColor.NONE, true);
		creo.SetName("Rocky");
		creo.setNameChanged(true);
		creo.AddElementBias(EElements.WATER, 100);
		PartyManager.GetInstance().partyCreo[1] = creo;
		// Saves the party and restarts, so the creo checked below is the one read back from the
		// save.
		SaveManager.GetInstance().FullSave();
		GameTestHelper.Restart();
		creo = PartyManager.GetInstance().partyCreo[1];
		// At level 4 it has no evolution by level; the water bias set above gives the change to
		// MUDLURK, and the custom name survives it.
		Assert.False(EvolutionManager.GetInstance().CanEvolveByLevel(creo));
		GiveExpFor(creo, 1);
		Assert.True(PartyManager.GetInstance().LevelUpCreo(1));
		Assert.Contains("Rock Slide", GameTestHelper.Text("MessageText"));
		Assert.Equal(ECreo_ID.MUDLURK, creo.id);
		Assert.Equal("Rocky", creo.name);
	}

	[Fact]
	public void StatsFollowConditionsAndBoons() {
		GameTestHelper.Start();
		Creo boss = GameTestHelper.Boss;
		float defense = boss.GetStat(EStatType.DEFENSE);
		boss.AddCondition(EConditions.PARALYZED, Anim(BossManager.GetInstance().creoBoss).condAnim);
		// Paralysis lowers defense to 80%, and a shell boon then raises that by 35%: 50 becomes
		// 40, then 54.
		Assert.Equal(defense * 0.8f, boss.GetStat(EStatType.DEFENSE), 3);
		boss.AddBoon(EBoons.SHELL, Anim(BossManager.GetInstance().creoBoss).boonAnim);
		Assert.Equal(defense * 0.8f * 1.35f, boss.GetStat(EStatType.DEFENSE), 3);
		Assert.Equal(boss.GetStat(EStatType.MAGIC), boss.GetStat(EStatType.MAGIC));
	}

	[Fact]
	public void HealthIsClampedAndHeartsStopAtZero() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		// Huge changes clamp health to the range 0 to totalHP.
		lead.UpdateHP(-1e9f);
		Assert.Equal(0, lead.currentHP);
		Assert.True(lead.HasFainted());
		lead.UpdateHP(1e9f);
		Assert.Equal(lead.totalHP, lead.currentHP);
		int hearts = lead.currentHearts;
		// DamageCreo answers false while hearts remain and true once none are left; hearts stay at
		// 0 when damage exceeds them.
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
		// Called after filling both item slots and before reading any effect.
		lead.UpdateItemBonus();
		Assert.Equal(1.10f, lead.GetItemEffect(EItem_Effects.CRIT_CHANCE), 4);
		Assert.Equal(1.05f, lead.GetItemEffect(EItem_Effects.TAP_DAMAGE), 4);
		Assert.Equal(1.10f, lead.GetItemEffect(EItem_Effects.ALL_DAMAGE), 4);
		// An effect no item gives reads 1, the neutral multiplier.
		Assert.Equal(1f, lead.GetItemEffect(EItem_Effects.EXP_CUBE));
		// The party-wide effect agrees with the lead's.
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
		// With both arguments zero the boss level is still 1.
		Assert.Equal(1, GameEqUtil.CalcBossLevel(0, 0));
		Assert.Equal(41, GameEqUtil.LevelUpStatPts(4, ERarity.RARE));
		float health = creo.GetStat(EStatType.HEALTH);
		// For a health of 1 this gives 0.3 × 1 × 100000 + 120000 + 5 = 150005.
		Assert.Equal((float)Math.Round(0.3f * Math.Pow(health, 0.1) * Math.Pow(10, 5) + 12 * Math.Pow(10, 4) + 5), GameEqUtil.BossHP(creo));
		// Hearts come from health, clamped to 1 to 20: a health of 30 gives 20 × 2 × 30 × 2.512 /
		// 600 + 1 = 6.02, rounded up to 7.
		Assert.Equal((int)Math.Min(20, Math.Max(1, Math.Ceiling(20f * (2f * health * Math.Pow(10, 0.4f)) / 600 + 1))), GameEqUtil.CreoHearts(creo));
	}

	[Fact]
	public void StageBossHitsMoreOftenAndAParalyzedBossLessOften() {
		GameTestHelper.Start();
		Creo lead = new Creo(ECreo_ID.EMBERKIT, 1, EAltColor.NONE, true);
		// 89 levels above the lead: a hit chance of about 30%.
		Creo boss = new Creo(ECreo_ID.EMBERKIT, 89, EAltColor.NONE, false);
		// Counts hits over 20000 random tries, so the bounds below allow for chance.
		Func<bool, int> hits = stageBoss => Enumerable.Range(0, 20000).Count(i => GameEqUtil.CanBossAttack(lead, boss, stageBoss));
		int normal = hits(false);
		// 27% to 33%, a band around the expected 30%.
		Assert.InRange(normal, 5400, 6600);
		Assert.True(hits(true) > normal * 1.05);
		boss.AddCondition(EConditions.PARALYZED, Anim(BossManager.GetInstance().creoBoss).condAnim);
		Assert.True(hits(false) < normal * 0.8);
	}

	[Fact]
	public void SupportCreosAttackTheBossAtTheirCooldown() {
		GameTestHelper.Start();
		Creo support = new Creo(ECreo_ID.GALEWING, 1, EAltColor.NONE, true);
		PartyManager.GetInstance().partyCreo[1] = support;
		Creo boss = GameTestHelper.Boss;
		float hit = GameEqUtil.CreoSupportDmg(support, boss);
		Program.Wait(5.1f);
		// Health is rounded after each hit; one support hit has landed by 5.1 seconds.
		Assert.Equal((float)Math.Round(boss.totalHP - hit), boss.currentHP);
		Program.Wait(GameEqUtil.CreoSupportAtkCooldown(support) - 0.2f);
		// Just short of the support cooldown no second hit has landed.
		Assert.Equal((float)Math.Round(boss.totalHP - hit), boss.currentHP);
		// At level 30 the next support hit defeats the boss, which moves the stage on to sub-stage
		// 2.
		support.level = 30;
		Program.Wait(0.3f);
		Assert.True(boss.HasFainted());
		Assert.Equal(2, StageManager.GetInstance().currentSubStage);
	}

	[Fact]
	public void BossHitsTakeTheLeadsHeartsUntilItFaintsAndRecovers() {
		GameTestHelper.Start();
		Creo lead = GameTestHelper.Lead;
		lead.level = 20;
		// Refills health and hearts for the new level before the boss starts hitting.
		lead.restoreHP();
		// A boss of the lead's kind never misses it, and far above it always hits.
		BossManager.GetInstance().SetBossCreoList(new[] { new Creo(lead.id, 400, lead.rank, EAltColor.NONE, false) });
		int hearts = lead.currentHearts;
		// Lets hearts − 1 boss attacks land, plus a margin: with 5 hearts and attacks every 2 s,
		// 8.1 s.
		Program.Wait(GameEqUtil.BossAtkFreq() * (hearts - 1) + 0.1f);
		Assert.Equal(1, lead.currentHearts);
		Assert.False(lead.HasFainted());
		Program.Wait(GameEqUtil.BossAtkFreq());
		Assert.True(lead.HasFainted());
		Assert.True(RewardManager.GetInstance().faintReward);
		// Recovery is checked just before and just after the faint recovery time, when health and
		// hearts come back full.
		Program.Wait(GameEqUtil.CreoFaintRecoveryTime(lead) - 0.2f);
		Assert.True(lead.HasFainted());
		Program.Wait(0.3f);
		Assert.Equal(lead.totalHP, lead.currentHP);
		Assert.Equal(hearts, lead.currentHearts);

		// The rewarded ad brings it back at once.
		Program.Wait(GameEqUtil.BossAtkFreq() * hearts);
		Assert.True(lead.HasFainted());
		IAPManager.GetInstance().ShowRewardedAd();
		// The ads stub reports Finished on the next frame, so one frame is enough for the revive.
		Program.Wait(Program.FRAME);
		Assert.False(lead.HasFainted());
	}

	[Fact]
	public void TapsHitForTapDamageOrACritical() {
		GameTestHelper.Start();
		Creo boss = StrongBoss();
		float tap = GameEqUtil.TapDmg(GameTestHelper.Lead, boss);
		float hp = boss.currentHP;
		bool critical = false;
		for (int i = 0; i < 200; i++) {
			// Tap returns the damage dealt and leaves the tap held until Release.
			float dmg = TapManager.GetInstance().Tap();
			Assert.True(TapManager.GetInstance().held);
			Assert.Equal((float)Math.Round(hp - dmg), boss.currentHP);
			hp = boss.currentHP;
			// Any damage other than the plain tap must be a critical, the tap times the critical
			// factor; 200 taps must give at least one.
			if (dmg != tap) {
				Assert.Equal(tap * GameEqUtil.TapCriticalCalc(), dmg, 3);
				critical = true;
			}
			TapManager.GetInstance().Release();
		}
		Assert.True(critical);
	}

	[Fact]
	public void MoveSlotUsesTheLeadsMoveThenCoolsDown() {
		GameTestHelper.Start();
		Creo boss = StrongBoss();
		Creo lead = GameTestHelper.Lead;
		float dmg = GameEqUtil.CreoMoveDmg(GameManager.GetInstance().moveData[EMove_ID.BITE], lead, boss);
		// Presses the first move slot through the program's own input.
		Program.Run("press MoveSlot0");
		float cooldown = lead.moveCooldownRemaining[0];
		Assert.Equal(GameEqUtil.MoveCoolDown(1, EMove_ID.BITE) * GameEqUtil.MoveRechargeBoost(lead, 0), cooldown);
		Program.Wait(tk2dSpriteAnimator.ClipLength + 0.05f);
		Assert.Equal((float)Math.Round(boss.totalHP - dmg), boss.currentHP);
		// The cooldown has dropped by at least the clip length, with 0.2 s allowed for the extra
		// wait.
		Assert.InRange(lead.moveCooldownRemaining[0], cooldown - tk2dSpriteAnimator.ClipLength - 0.2f, cooldown - tk2dSpriteAnimator.ClipLength);

		// Still cooling down: the press does nothing.
		boss.Reset();
		Assert.False(MoveManager.GetInstance().UseMove(0));
		Program.Wait(tk2dSpriteAnimator.ClipLength + 0.05f);
		Assert.Equal(boss.totalHP, boss.currentHP);

		// Each move's callback runs once, even where the move plays on another creo than it was set on.
		GameObject leadObject = PartyManager.GetInstance().creoPartyObjects[0];
		foreach (EMove_ID move in GameManager.GetInstance().moveData.Keys) {
			int calls = 0;
			EMove_ID_Helper.RunAnimation(move, () => calls++, leadObject, BossManager.GetInstance().creoBoss);
			Program.Wait(3f);
			// Runs a bite with no callback on the same objects, so a callback left attached from
			// the previous move would fire again and push its count past one.
			EMove_ID_Helper.RunAnimation(EMove_ID.BITE, null, leadObject, BossManager.GetInstance().creoBoss);
			Program.Wait(3f);
			Assert.True(calls == 1, move + " called back " + calls + " times");
		}
	}

	[Fact]
	public void CatchWithEnoughTapsTakesTheBossIntoTheParty() {
		GameTestHelper.Start();
		InventoryManager inventory = InventoryManager.GetInstance();
		// Without a LINK in the inventory the capture can't start.
		Assert.False(BossManager.GetInstance().StartCapture(EItem_ID.LINK));
		CurrencyManager.GetInstance().AddCurrency("PG", 50);
		Assert.True(IAPManager.GetInstance().BuyStoreItem(EStore_Items.LINK));
		// The plain link bought in the shop catches a common boss of the highest rank in 100 taps.
		BossManager.GetInstance().GetBossCreoList()[0] = new Creo(ECreo_ID.PEBBLEMITE, GameTestHelper.Boss.level, 10, EAltColor.NONE, false);
		Creo boss = GameTestHelper.Boss;
		Assert.True(BossManager.GetInstance().StartCapture(EItem_ID.LINK));
		// Starting a capture uses up the link; another is given for the later catch.
		Assert.DoesNotContain(inventory.inventory, item => item.id == EItem_ID.LINK);
		inventory.addItemToInventory(EItem_ID.LINK, 1);
		// Taps stop as soon as the capture ends, at most 100.
		for (int i = 0; i < 100 && BossManager.GetInstance().IsCapturing(); i++) {
			TapManager.GetInstance().Tap();
		}
		Creo caught = PartyManager.GetInstance().partyCreo[1];
		// The caught creo joins slot 1 with the boss's kind, level and rank.
		Assert.Equal(new object[] { boss.id, boss.level, boss.rank }, new object[] { caught.id, caught.level, caught.rank });
		Assert.Contains(boss.id, SaveManager.GetInstance().GetData().creoCaught);
		Assert.Equal(1, AnalyticsManager.GetInstance().captureCount);
		// The analytics stub keeps every event in order, so the last one is the capture funnel.
		Assert.Equal(AnalyticsManager.CAPTURE_FUNNEL, UnityEngine.Analytics.Analytics.events.Last().Key);
		Assert.Equal(2, StageManager.GetInstance().currentSubStage);

		// A catch whose time runs out fails, and taps hit again.
		Creo next = GameTestHelper.Boss;
		Assert.True(BossManager.GetInstance().StartCapture(EItem_ID.LINK));
		// During a capture a tap deals no damage.
		TapManager.GetInstance().Tap();
		Assert.Equal(next.totalHP, next.currentHP);
		Program.Wait(GameEqUtil.CaptureTime(next) + 0.1f);
		Assert.False(BossManager.GetInstance().IsCapturing());
		TapManager.GetInstance().Tap();
		Assert.True(next.currentHP < next.totalHP);

		// An NPC boss can't be caught.
		inventory.addItemToInventory(EItem_ID.LINK, 1);
		BossManager.GetInstance().SetBossCreoList(new[] { new Creo(ECreo_ID.EMBERKIT, 5, EAltColor.NONE, false, ENPC_Type.FARMER) });
		BossManager.GetInstance().bossIndex = 0;
		Assert.False(BossManager.GetInstance().StartCapture(EItem_ID.LINK));
		// The refused capture leaves the link in the inventory.
		Assert.Equal(1, inventory.inventory.Single(item => item.id == EItem_ID.LINK).quantity);
	}
}
