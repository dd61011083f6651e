/*
 * Computes the game's balance numbers and random rolls: experience, level-up and sell values, tap,
 * move and support damage, boss level, rank, rarity, health and hit chances, capture values, loot
 * drops, condition and boon effects, and factors from player skills and creo traits. Many methods
 * read the singleton managers directly, treat slot 0 of the party as the lead creo, and draw
 * randomness from GameManager.random or UnityEngine.Random. Skill methods return factors that
 * other formulas multiply in, for example SkillInstructor inside ExpCalc and SkillDireEvoker
 * inside MoveCoolDown and MoveDuration. The class's only mutable field is the static loot table,
 * refilled on each LootDropItem call. calculateAwayRewards reports through a callback rather than
 * a return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using ArabicSupport;

/// <summary>
/// Holds no per-instance state; every method except SellCreoValue and the constructor is static, so
/// only SellCreoValue needs an instance.
/// </summary>
public class GameEqUtil
{
    private const bool DEBUG = true;

    public GameEqUtil() { }

    /// <summary>
    /// Feeds a defeated creo's level, rank and offset rarity into the integer overload; pBossScalar
    /// passes straight through.
    /// </summary>
    public static int ExpCalc(Creo pDefeatedCreo, float pBossScalar) {
        // The enum value is offset by one so the lowest rarity contributes sqrt(1) = 1 instead of
        // sqrt(0), which would zero the whole product.
        int raritySqr = (int)pDefeatedCreo.GetData().rarity + 1;
        return GameEqUtil.ExpCalc(pDefeatedCreo.level, raritySqr, pDefeatedCreo.rank, pBossScalar);
    }
    /// <summary>
    /// Experience grows with the fourth power of level but only the square root of rarity and rank;
    /// the INSTRUCTOR skill factor and the party's EXP_CUBE item factor then scale the whole sum.
    /// </summary>
    public static int ExpCalc(int pLevel, int pRarity, int pRank, float pBossScalar) {
        // Example: level 10, rarity 1, rank 1, scalar 1 gives 0.5 * 10^4 + 10 + 1 = 5011 before
        // the two factors; the final cast truncates toward zero.
        return (int)((0.5f * pBossScalar * System.Math.Pow(pRarity, 0.5) * System.Math.Pow(pRank, 0.5) * System.Math.Pow(pLevel, 4) + pLevel + 1) * GameEqUtil.SkillInstructor() * PartyManager.GetInstance().GetPartyItemEffects(EItem_Effects.EXP_CUBE));
    }
    /// <summary>
    /// Tome experience per tap is a whole-number multiple of the experience the current stage boss
    /// would give at scalar 1.
    /// </summary>
    public static int TomeExpPerTap(float scalar)
    {
        // The cast applies to the rounded scalar, and Math.Round rounds halves to even, so 2.5
        // becomes 2 and 3.5 becomes 4 before multiplying.
        int amt = (int)Math.Round(scalar) * ExpCalc(BossManager.GetInstance().GetCurrentStageBoss(), 1);
        // Keeps the result at least 1: a scalar of 0.4 rounds to 0, the product is 0, and it is
        // lifted to 1.
        if (amt < 1) amt = 1;
        return amt;
    }
    /// <summary>
    /// Level-up cost mixes a fifth-power term scaled by rarity and rank with a rarity-free 35 *
    /// level^4 term. Example: level 10, rarity offset 1, rank 1 gives 0.5 * 100000 + 350000 + 5 =
    /// 400005.
    /// </summary>
    public static float LevelupCost(Creo pCreo) {
        int raritySqr = (int)pCreo.GetData().rarity + 1;
        return (float)Math.Round(0.5 * Math.Pow(raritySqr, 0.5) * Math.Pow(pCreo.rank, 0.5) * Math.Pow(pCreo.level, 5) + 35 * Math.Pow(pCreo.level, 4) + 5);
    }

    //Creo Util
    public static int SellCreoXP(ExportCreo pCreo) {
        int raritySqr = (int)pCreo.GetData().rarity + 1;
        // The cast wraps the whole sum and the division by 10 is integer division, so fractions
        // are dropped twice. Level 1, rarity offset 1, rank 1: 1 * 5^1 + 1 + 5 = 11, then 11 / 10
        // = 1. The 5^(level^0.71) term makes the value climb steeply with level.
        return (int)(Mathf.Sqrt(raritySqr) * Math.Pow(5, Math.Pow(pCreo.level, 0.71)) + raritySqr * pCreo.rank + 5) / 10;
    }

    /// <summary>
    /// Computes idle rewards from the time since RewardManager's recorded exit time, measured
    /// against a time fetched through PlayFabManager, and hands the amount and the elapsed seconds
    /// to pOnFinish.
    /// </summary>
    public static void calculateAwayRewards(Action<float/*mc*/, float/*timeLeft*/> pOnFinish)
    {
        // Only the stage boss's level varies here; rarity, rank and scalar are fixed at 1, while
        // ExpCalc's skill and item factors still apply.
        float targetAmount = GameEqUtil.ExpCalc(BossManager.GetInstance().GetCurrentStageBoss().level, 1, 1, 1);

        // Read once before the request starts; the lambda below captures this local.
        DateTime timeLastPlayed = RewardManager.GetInstance().timeLeftGame;

        // pOnFinish is called only from inside this callback, so the rewards arrive whenever
        // GetNistTime invokes it, not as this method's result.
        PlayFabManager.GetInstance().GetNistTime((DateTime date) =>
        {
            DateTime nistTimeInUTC = date.ToUniversalTime();

            float timeInSec = (float)nistTimeInUTC.Subtract(timeLastPlayed).TotalSeconds;
            float stage = StageManager.GetInstance().currentStage + 1;
            int minutes = 1;
            // With minutes fixed at 1 this counts elapsed minutes rounded up: 61 seconds gives 2,
            // 3600 seconds gives 60.
            int numOfStages = (int)Math.Ceiling(timeInSec / minutes / 60);
            // The reward grows with the square root of elapsed minutes. Example: 60 minutes and
            // targetAmount 5011 give sqrt(60) * 5111 * 0.5, about 19795.
            pOnFinish.Invoke((float)Math.Round(Math.Sqrt(numOfStages) * (targetAmount + 100) * 0.5f), timeInSec);
            return;
        });
    }

    //Creo Summoning
    internal static int LevelUpStatPts(int pRank, ERarity pRarity) {
        // Stat points per level rise with the cube of the offset rarity and with rank^1.5.
        // Example: lowest rarity and rank 1 give 0.75 + 2 + 5 = 7.75, truncated to 7.
        return (int)(Math.Pow((int)pRarity + 1, 3) * 0.75 + 2 * Math.Pow(pRank, 1.5) + 5);
    }
    /// <summary>
    /// Heart count is clamped to 1..20 and rises with health times level^0.4. Example: health 30 at
    /// level 1 gives ceil(20 * 60 / 600 + 1) = 3 hearts; health 300 at level 1 gives 21, clamped to
    /// 20.
    /// </summary>
    internal static int CreoHearts(Creo pCreo) {
        return (int)(Math.Min(20, Math.Max(1, Math.Ceiling(20f * (2f * (pCreo.GetStat(EStatType.HEALTH) * Math.Pow(pCreo.level, 0.4f))) / 600 + 1))));
    }
    /// <summary>
    /// Recovery time rises 14 per level and falls one per point of tenacity and of health; nothing
    /// clamps it. Example: level 10, tenacity 20, health 30 gives 140 - 50 + 5 = 95.
    /// </summary>
    internal static int CreoFaintRecoveryTime(Creo pCreo) {
        return (int)(14 * pCreo.level - pCreo.GetStat(EStatType.TENACITY) - pCreo.GetStat(EStatType.HEALTH) + 5);
    }
    /// <summary>
    /// Each cutoff bounds the band of the rarity returned beside it, whatever its name: below
    /// 0.0001 PRIME, below 0.05 ASCENDENT, below 0.25 RARE, below 0.6 UNCOMMON, otherwise COMMON.
    /// </summary>
    public static ERarity CreoSummonRarity(bool pRare) {
        float rareCutoff = 0.05f;
        float uncommonCutoff = 0.25f;
        float commonCutoff = 0.6f;
        float ascendentCutoff = 0.0001f;
        
        // A rare summon halves the range, doubling each low band's share. Normal odds: PRIME
        // 0.01%, ASCENDENT about 4.99%, RARE 20%, UNCOMMON 35%, COMMON 40%. Unity's float Range
        // includes its maximum, so with pRare the draw tops out at 0.5 and COMMON cannot come up.
        float rareRand = UnityEngine.Random.Range(0.0f, pRare ? 0.5f : 1.0f);
        
        // The branch order defines the bands; each lower-bound test repeats what the failed
        // earlier test already implies.
        if (rareRand < ascendentCutoff) return ERarity.PRIME;
        else if (rareRand >= ascendentCutoff && rareRand < rareCutoff) return ERarity.ASCENDENT;
        else if (rareRand >= rareCutoff && rareRand < uncommonCutoff) return ERarity.RARE;
        else if (rareRand >= uncommonCutoff && rareRand < commonCutoff) return ERarity.UNCOMMON;
        else return ERarity.COMMON;
    }
    /// <summary>
    /// Picks a creo id whose data rarity matches a freshly rolled rarity.
    /// </summary>
    public static ECreo_ID CreoSummon(bool pRare) {
        ERarity rarity = GameEqUtil.CreoSummonRarity(pRare);
        
        bool found = false;
        ECreo_ID[] creo = ECreo_ID_Helper.GetValues();
        int j = 0;
        // Draws random indices until creoData reports the rolled rarity, so it ends only if a creo
        // of that rarity can be drawn, and rarer rolls may take many draws.
        while (!found) {
            j = UnityEngine.Random.Range(0, creo.Length - 1);
            if (GameManager.GetInstance().creoData[creo[j]].rarity.Equals(rarity)) found = true;
        }
        return creo[j];
    }
    /// <summary>
    /// Rolls a summon rank from a draw in 0..999999; the cutoff chain yields ranks 7 to 10.
    /// </summary>
    internal static int CreoSummonRank(bool pRare) {

        int probability = 1000000;
        int value = GameManager.random.Next(probability);
        // The four cutoffs work out to 250000, 751001, 999000 and 999999.
        int otherCreoChance = (int)(probability-(probability*0.75));
        int legendaryCreoChance = (int)(probability-(probability*0.248999));
        int mythicCreoChance = (int)(probability-(probability*0.001));
        int ultimateCreoChance = (int)(probability-(probability*0.000001));

        // Non-rare odds: rank 7 about 25%, 8 about 50.1%, 9 about 24.8%, 10 about 0.1%. With pRare
        // the first test fails, so draws up to 250000 fall to rank 8, raising it to about 75.1%.
        if (value <= otherCreoChance && pRare == false) return 7;
        else if (value <= legendaryCreoChance) return 8;
        else if (value <= mythicCreoChance) return 9;
        else if (value <= ultimateCreoChance) return 10;

        return GameManager.random.Next(1, 10);
    }

    /// <summary>
    /// Sell value is a fifth of the level-up cost, truncated; a cost of 400005 sells for 80001.
    /// </summary>
    public int SellCreoValue(Creo pCreo) {
        return (int)(GameEqUtil.LevelupCost(pCreo) / 5f);
    }

    //Damage Util
    public static float TapDmg(Creo pMainCreo, Creo pOpponent)
    {
        // Tap damage is sqrt(power) over sqrt(target defense), times the square root of the offset
        // rarity and level^4, halved, plus 1 so a tap always has a base of at least 1 before item
        // factors.
        float myStat = (float)Math.Pow(pMainCreo.GetStat(EStatType.POWER), 0.5f);
        float oponStat = (float)Math.Pow(pOpponent.GetStat(EStatType.DEFENSE), 0.5f);
        float statRatio = myStat / oponStat;
        double rarityMult = Math.Pow(1 + (int)pMainCreo.GetData().rarity, 0.5f);
        double levelMult = Math.Pow(pMainCreo.level, 4f);
        
        // Example: power 16 against defense 4 gives ratio 2; lowest rarity gives 1; level 3 gives
        // 81; so 2 * 81 / 2 + 1 = 82.
        float solution = (float)(statRatio * rarityMult * levelMult / 2f + 1);

        // The attacker's TAP_DAMAGE and ALL_DAMAGE item factors multiply the result, which stays
        // fractional.
        return solution * pMainCreo.GetItemEffect(EItem_Effects.TAP_DAMAGE) * pMainCreo.GetItemEffect(EItem_Effects.ALL_DAMAGE);
    }
    /// <summary>
    /// Decides a tap crit for the lead creo from a 10% base chance.
    /// </summary>
    internal static bool IsTapCritical() {
        float critChanceValue = 1f;
        // The modifier is divided by 100 and added to 1, treating it as a percentage increase.
        float tapCritChance = 1f + TapManager.GetInstance().GetCriticalChanceModifier() / 100;
        Creo creo = PartyManager.GetInstance().partyCreo[0];
        // An empty lead slot means no crit and skips the boon checks.
        if (creo == null) return false;

        // FOCUS multiplies the chance by 1.35 and DEEP_FOCUS by 1.7 through BoonEffectBoost;
        // holding both stacks to about 2.3.
        if (GameEqUtil.CheckBoonArray(creo.boons, EBoons.FOCUS)) {
            critChanceValue *= GameEqUtil.BoonEffectBoost(EBoons.FOCUS, creo);
        }
        if (GameEqUtil.CheckBoonArray(creo.boons, EBoons.DEEP_FOCUS))
        {
            critChanceValue *= GameEqUtil.BoonEffectBoost(EBoons.DEEP_FOCUS, creo);
        }

        // Example: FOCUS only, item factor 1, modifier 0 gives 0.1 * 1.35 = 13.5% per tap; a
        // product of 1 or more always crits since NextDouble stays below 1.
        return 0.1f * critChanceValue * creo.GetItemEffect(EItem_Effects.CRIT_CHANCE) * tapCritChance > GameManager.random.NextDouble();
    }
    /// <summary>
    /// Crit multiplier: 1.5 times the lead creo's CRIT_DAMAGE item factor; the lead slot must be
    /// filled.
    /// </summary>
    internal static float TapCriticalCalc() {
        Creo creo = PartyManager.GetInstance().partyCreo[0];
        return 1.5f * creo.GetItemEffect(EItem_Effects.CRIT_DAMAGE);
    }

    /// <summary>
    /// Move damage is a scaled base from the move's baseDamage, a sqrt(magic)/sqrt(defense) ratio,
    /// the square root of offset rarity and level^4, plus 5% of the defender's total HP added
    /// outside that product.
    /// </summary>
    public static float CreoMoveDmg(MoveData pMove, Creo pAttacker, Creo pDefender)
    {
        int attLevel = pAttacker.level;
        int moveDmg = pMove.baseDamage;
        
        // Example: baseDamage 10 gives (15.85 + 10) / 3, about 8.62; equal magic and defense give
        // ratio 1; lowest rarity and level 2 give 16; so about 137.9, plus 5 against a 100 HP
        // defender.
        float solution = (float)(((Math.Pow(moveDmg, 1.2) + 10) / 3f) * (Math.Pow(pAttacker.GetStat(EStatType.MAGIC), 0.5f) / Math.Pow(pDefender.GetStat(EStatType.DEFENSE), 0.5f)) * Math.Pow((int)pAttacker.GetData().rarity + 1, 0.5f) * Math.Pow(pAttacker.level, 4f) + pDefender.totalHP * 0.05f);

        // The HP term sits inside solution, so ALL_DAMAGE and MOVE_DAMAGE scale it as well.
        return solution * pAttacker.GetItemEffect(EItem_Effects.ALL_DAMAGE) * pAttacker.GetItemEffect(EItem_Effects.MOVE_DAMAGE);
    }
    /// <summary>
    /// Support damage follows the TapDmg formula but multiplies the level term by 1.5 instead of
    /// halving it, and uses the party-wide DPS_DAMAGE factor in place of TAP_DAMAGE.
    /// </summary>
    public static float CreoSupportDmg(Creo pSupportCreo, Creo pDefender)
    {
        float myStat = (float)Math.Pow(pSupportCreo.GetStat(EStatType.POWER), 0.5f);
        float oponStat = (float)Math.Pow(pDefender.GetStat(EStatType.DEFENSE), 0.5f);
        float statRatio = myStat / oponStat;
        double rarityMult = Math.Pow(1 + (int)pSupportCreo.GetData().rarity, 0.5f);
        double levelMult = Math.Pow(pSupportCreo.level, 4f);

        // With the TapDmg example numbers (ratio 2, rarity 1, level 3) this is 2 * 81 * 1.5 + 1 =
        // 244, three times the tap's level term.
        float solution = (float)(statRatio * rarityMult * levelMult * 1.5f + 1);

        return solution * pSupportCreo.GetItemEffect(EItem_Effects.ALL_DAMAGE) * PartyManager.GetInstance().GetPartyItemEffects(EItem_Effects.DPS_DAMAGE);
    }

    /// <summary>
    /// Cooldown is ceil(3 + 20 / tenacity): tenacity 5 gives 7, tenacity 10 gives 5, tenacity 40
    /// gives ceil(3.5) = 4.
    /// </summary>
    public static int CreoSupportAtkCooldown(Creo pSupportCreo)
    {
        float stat = pSupportCreo.GetStat(EStatType.TENACITY);
        return (int)Math.Ceiling(3f + 20f / stat);
    }

    /// <summary>
    /// Cooldown rises with the move's recharge plus one and the square root of the user's level,
    /// then the DIRE_EVOKER factor. Example: recharge 2 at level 4 gives 3 * 2 * 30 = 180 with the
    /// skill unlearned.
    /// </summary>
    internal static float MoveCoolDown(int pLevel, EMove_ID pMove) {
        int value = 30;
        // The int cast truncates before the value is returned as a float, so cooldowns are whole
        // numbers.
        return (int)((GameManager.GetInstance().moveData[pMove].recharge + 1) * Math.Pow(pLevel, 0.5f) * value * GameEqUtil.SkillDireEvoker());
    }
    /// <summary>
    /// Duration starts at recharge * 10 and is reduced by the same fraction that SkillDireEvoker
    /// adds to MoveCoolDown.
    /// </summary>
    internal static float MoveDuration(EMove_ID id) {
        int duration = GameManager.GetInstance().moveData[id].recharge * 10;
        // Equal to duration * (2 - factor): recharge 3 gives 30, and a factor of 1.2 gives 30 - 6
        // = 24.
        return duration - (duration * (GameEqUtil.SkillDireEvoker() - 1));
    }

    // boss attacks
    internal static bool BossEvasivenessCheck()
    {
        // Compares the lead creo's tenacity with the current boss's; the lead slot must be filled.
        Creo creo = PartyManager.GetInstance().partyCreo[0];
        float bossValue = BossManager.GetInstance().GetCurrentBoss().GetStat(EStatType.TENACITY);
        float creoValue = PartyManager.GetInstance().partyCreo[0].GetStat(EStatType.TENACITY);
        int maxRange = 1000;

        // An item NO_MISSED_ATTACKS factor of exactly 2 forces false before any roll.
        if (creo.GetItemEffect(EItem_Effects.NO_MISSED_ATTACKS) == 2) return false;

        int randomValue = GameManager.random.Next(maxRange);

        // True when a draw in 0..999 exceeds 500 * creo / boss + 500. Equal tenacity gives 1000,
        // which no draw exceeds; creo 50 against boss 100 gives 750, so 249 of 1000 draws pass.
        return 500 * creoValue / bossValue + maxRange * 0.5f < randomValue;
    }

    /// <summary>
    /// Boss health depends on the health stat only through its tenth root and mainly on level^5 and
    /// a 12 * level^4 term. Example: health 1, lowest rarity, level 10 gives 30000 + 120000 + 5 =
    /// 150005.
    /// </summary>
    internal static float BossHP(Creo pCreo) {

        float stat = pCreo.GetStat(EStatType.HEALTH);

        return (float)Math.Round (0.3f * Math.Pow (stat, 0.1) * Math.Pow (1 + (int)pCreo.GetData ().rarity, 0.5) * Math.Pow (pCreo.level, 5) + 12 * Math.Pow (pCreo.level, 4) + 5);
    }

    /// <summary>
    /// Fixed boss timer value of 20.
    /// </summary>
    internal static float BossTime() {
        return 20;
    }

    /// <summary>
    /// Chance factor that CanBossAttack applies when the attacker is the stage boss.
    /// </summary>
    internal static float BossBonus() {
        return 1.1f;
    }

    internal static float BossAtkFreq() {
        // Ten times the lead creo's EVASIVENESS item factor, so a neutral factor of 1 gives 10.
        return PartyManager.GetInstance().partyCreo[0].GetItemEffect(EItem_Effects.EVASIVENESS) * 10f;
    }

    /// <summary>
    /// Rolls whether a boss attack lands on pTarget; the chance formula is spelled out below.
    /// </summary>
    internal static bool CanBossAttack(Creo pTarget, Creo pBoss, bool pIsStageBoss) {
        // Stage bosses start from a 1.1 factor, other bosses from 1.
        float bonus = pIsStageBoss ? GameEqUtil.BossBonus() : 1f;
        float targetDefense = pTarget.GetStat(EStatType.TENACITY);
        float bossTenacity = pBoss.GetStat(EStatType.TENACITY);
        float maxRange = 1000f;
        
        float rand = GameManager.random.Next((int)maxRange);
        // Only a boss above the target's level adds to the chance; a negative gap is clamped to 0,
        // which also keeps Math.Pow with exponent 1.25 from seeing a negative base and returning
        // NaN.
        float defenseDiff = pBoss.level - pTarget.level;
        if (defenseDiff < 0) defenseDiff = 0;

        // The bonus is halved at most once: the first listed condition the boss has whose
        // ConditionEffectAttack roll succeeds ends the || chain. SLEEP's roll is always false, so
        // sleep never halves; CHILLED halves 30% of the time, PARALYZED 70%.
        if ((GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.CHILLED) && GameEqUtil.ConditionEffectAttack (EConditions.CHILLED, pBoss)) ||
            (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.PARALYZED) && GameEqUtil.ConditionEffectAttack (EConditions.PARALYZED, pBoss)) ||
                (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.SLEEP) && GameEqUtil.ConditionEffectAttack (EConditions.SLEEP, pBoss)) ||
                    (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.FRIGHTENED) && GameEqUtil.ConditionEffectAttack (EConditions.FRIGHTENED, pBoss)) ||
                        (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.BLINDED)) && GameEqUtil.ConditionEffectAttack (EConditions.BLINDED, pBoss))
            bonus *= .5f;

        // The hit chance per 1000 is 30 * (boss tenacity / target tenacity)^1.5 plus the level
        // gap^1.25, times the bonus. With equal tenacity and equal level that is 30, or 3%. A boss
        // 10 levels higher adds about 17.8.
        return rand < bonus * (30 * (Math.Pow (bossTenacity, 1.5f) / Math.Pow(targetDefense, 1.5f)) + Math.Pow(defenseDiff, 1.25f));
    }

    /// <summary>
    /// Picks a boss rank from a draw in 0..999999 using cutoffs counted down from the top: 800000,
    /// 580000, 280000, 80000, 11111, 1111, 111, 11, 1 and 0.
    /// </summary>
    internal static int CalcBossRank(int pCurrentStage)
    {
        int probability = 1000000;
        int value = GameManager.random.Next(probability);
        int rank1Cutoff = (int)(probability - (probability * 0.2));
        int rank2Cutoff = (int)(rank1Cutoff - (probability * 0.22));
        int rank3Cutoff = (int)(rank2Cutoff - (probability * 0.3));
        int rank4Cutoff = (int)(rank3Cutoff - (probability * 0.2));
        int rank5Cutoff = (int)(rank4Cutoff - (probability * 0.068889));
        int rank6Cutoff = (int)(rank5Cutoff - (probability * 0.01));
        int rank7Cutoff = (int)(rank6Cutoff - (probability * 0.001));
        int rank8Cutoff = (int)(rank7Cutoff - (probability * 0.0001));
        int rank9Cutoff = (int)(rank8Cutoff - (probability * 0.00001));
        int rank10Cutoff = (int)(rank9Cutoff - (probability * 0.000001));
        
        // Odds: rank 1 20%, 2 22%, 3 30%, 4 20%, 5 about 6.89%, 6 1%, 7 0.1%, 8 0.01%, 9 0.001%,
        // and rank 10 on a draw of 0.
        if (value >= rank1Cutoff) return 1;
        else if (value >= rank2Cutoff) return 2;
        else if (value >= rank3Cutoff) return 3;
        else if (value >= rank4Cutoff) return 4;
        else if (value >= rank5Cutoff) return 5;
        else if (value >= rank6Cutoff) return 6;
        else if (value >= rank7Cutoff) return 7;
        else if (value >= rank8Cutoff) return 8;
        else if (value >= rank9Cutoff) return 9;
        else if (value >= rank10Cutoff) return 10;
        
        return GameManager.random.Next(1, 10);
    }
    /// <summary>
    /// Rolls a boss rarity from a draw in 0..9999999, adjusted by the lead creo's item factor and
    /// the HUNTER skill.
    /// </summary>
    public static ERarity BossRarity() {
        Creo creo = PartyManager.GetInstance().partyCreo[0];

        int rand = GameManager.random.Next(10000000);
        // The RARE_CREO_ENCOUNTER factor scales the roll itself, so a factor below 1 pulls rolls
        // down into the rarer, lower bands and a factor above 1 pushes them up.
        rand = (int)(rand * creo.GetItemEffect(EItem_Effects.RARE_CREO_ENCOUNTER));
        ERarity rarity = ERarity.COMMON;

        // Thresholds are checked rarest first, each widened by SkillHunter for that rarity. Base
        // odds: PRIME about 0.001%, ASCENDENT about 0.049%, RARE 9.95%, UNCOMMON 20%, COMMON about
        // 70%.
        if (rand <= 100f * GameEqUtil.SkillHunter(ERarity.PRIME)) rarity = ERarity.PRIME;
        else if (rand <= 5000 * GameEqUtil.SkillHunter(ERarity.ASCENDENT)) rarity = ERarity.ASCENDENT;
        else if (rand <= 1000000 * GameEqUtil.SkillHunter(ERarity.RARE)) rarity = ERarity.RARE;
        else if (rand <= 3000000 * GameEqUtil.SkillHunter(ERarity.UNCOMMON)) rarity = ERarity.UNCOMMON;

        return rarity;

    }
    /// <summary>
    /// Boss level starts at the floor of this stage's curve value and adds a rounded-up share of
    /// the gap to the next stage's, growing with pSub. Example: stage 5 has H(5) = 11 and H(6)
    /// about 13.31; sub 0 adds ceil(2.81 * 0.1) = 1 for level 12, sub 9 adds ceil(2.81) = 3 for
    /// level 14.
    /// </summary>
    internal static int CalcBossLevel(int pCurStage, int pSub) {
        int level = (int)(Math.Floor(HelperCalcBossLevel(pCurStage)) + Math.Ceiling((HelperCalcBossLevel(pCurStage + 1) - HelperCalcBossLevel(pCurStage) + 0.5f) * ((pSub + 1) / 10f)));

        // Results of 0 or below become 1.
        return level > 0 ? level : 1;
    }
    /// <summary>
    /// H(stage) = (stage/5)^1.5 + 2 * stage; the two terms meet at stage 500 (1000 each), after
    /// which the power term dominates.
    /// </summary>
    private static float HelperCalcBossLevel(int pStage) {
        return (float)Math.Pow((pStage / 5f), 1.5f) + 2 * pStage;
    }

    //Capture stuff
    internal static float CaptureTime(Creo pCreo) {
        // Capture window is a fixed 20 regardless of the creo.
        return 20f;
    }
    internal static int CaptureTapValue(ItemData pData, Creo pBoss) { //Item is catching on creo
        int itemLevel = 0;
        // The item's amount[0] counts only when its element matches the boss's first or second
        // element; the boss data must hold at least two elements.
        if (pBoss.GetData().elements[0].Equals(pData.element) || pBoss.GetData().elements[1].Equals(pData.element))
            itemLevel = (int)pData.amount[0];
        // effect[0] must parse as an integer or int.Parse throws; its half is truncated, so "7"
        // gives 3.
        int tapValue = (int)(int.Parse(pData.effect[0]) * 0.5f);
        // Only the tap part is scaled by the lead creo's ATTRACT bonus, the RECOVER bonus for the
        // current boss's conditions and the HANDLER factor; the matching-element amount is added
        // unscaled. Example: matching amount 3 and effect 10 with no bonuses give 3 + 5 = 8.
        return (int)(itemLevel + tapValue * CaptureBoost(PartyManager.GetInstance().partyCreo[0]) * SkillRecover(BossManager.GetInstance().GetCurrentBoss()) * GameEqUtil.SkillHandler());
    }
    /// <summary>
    /// Capture cost grows with rank cubed and the raw rarity value to the sixth power, here without
    /// the +1 offset, plus a flat 10000. Example: rank 2 and rarity value 2 give 2000 + 48000 +
    /// 10000 = 60000.
    /// </summary>
    internal static int CaptureCost(int pLevel, int pRank, ERarity pRarity, ItemData pLink) {
        int rarityMult = 10000;
        return (int)(250 * Math.Pow(pRank, 3f) + 750 * Math.Pow((int)pRarity, 6f) + rarityMult);
    }

    //LootDROP!
    public static bool LootDrop() {
        // Rolls whether any loot drops, scaled by the lead creo's LOOT_DROP_CHANCE factor; the
        // lead slot must be filled.
        Creo creo = PartyManager.GetInstance().partyCreo[0];
        float baseChance = 0.03f;
        float partyLevelMod = 1f;
        // Owning the ancient cube lifts this factor from 1.8 to 2, so the base chance is 5.4% or
        // 6%.
        float gardenLevelMod = 1f + (InventoryManager.GetInstance().ancientCube ? 1f : 0.8f);
        float chanceToDrop = baseChance * partyLevelMod * gardenLevelMod;

        float random = UnityEngine.Random.Range(0f, 1f);

        // Unity's float Range includes 0 and 1 and the test is <=, so a product of 1 or more
        // always drops.
        return random <= chanceToDrop * creo.GetItemEffect(EItem_Effects.LOOT_DROP_CHANCE);   
    }

    /// <summary>
    /// Shared table reused by every LootDropItem call; it is cleared and refilled each time, so
    /// entries do not pile up across calls.
    /// </summary>
    static RandomCollection<EItem_ID> lootItems = new RandomCollection<EItem_ID>();
    public static EItem_ID LootDropItem(int pStage)
    {
        // Clearing first keeps weights from an earlier stage out of this roll.
        lootItems.Clear();

        // scalar = (stage/2)^2: stage 2 gives 1, stage 10 gives 25, stage 0 gives 0.
        float scalar = (float)Math.Pow(pStage * 0.5f, 2);

        // These nine entries keep the same weights at every stage.
        lootItems.Add(EItem_ID.LINK, 50000);
        lootItems.Add(EItem_ID.PHOENIX_DROP, 5000);
        lootItems.Add(EItem_ID.ATACAR_DROP, 10000);
        lootItems.Add(EItem_ID.NIMAH_DROP, 10000);
        lootItems.Add(EItem_ID.SHEFFA_DROP, 50000);
        lootItems.Add(EItem_ID.MINOR_FOCUS_POTION, 5000);
        lootItems.Add(EItem_ID.TAP_MODULE, 5000);
        lootItems.Add(EItem_ID.TATTERED_TOME, 5000);
        lootItems.Add(EItem_ID.CANNON, 5000);

        // Every weight from here on scales with the stage, so higher stages shift the odds toward
        // these items; at stage 10 the SHEFFA_VIAL weight is 125000, above LINK's 50000, and at
        // stage 0 they are all 0.
        lootItems.Add(EItem_ID.SHEFFA_VIAL, 5000f * scalar);
        lootItems.Add(EItem_ID.PHOENIX_VIAL, 500 * scalar);
        lootItems.Add(EItem_ID.ATACAR_VIAL, 1000 * scalar);
        lootItems.Add(EItem_ID.NIMAH_VIAL, 1000 * scalar);
        lootItems.Add(EItem_ID.PYRO_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.HYDRO_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.ATMO_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.TERRA_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.SHOCK_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.PLANTAE_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.PHOTON_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.VOID_LINK, 500 * scalar);
        lootItems.Add(EItem_ID.TAP_COMPUTER, 100 * scalar);
        lootItems.Add(EItem_ID.LEATHER_TOME, 100 * scalar);
        lootItems.Add(EItem_ID.FOCUS_POTION, 100 * scalar);
        lootItems.Add(EItem_ID.DECA_CANNON, 100 * scalar);
        lootItems.Add(EItem_ID.SHEFFA_ORB, 1000 * scalar);
        lootItems.Add(EItem_ID.PHOENIX_ORB, 100 * scalar);
        lootItems.Add(EItem_ID.ATACAR_ORB, 200 * scalar);
        lootItems.Add(EItem_ID.NIMAH_ORB, 200 * scalar);
        lootItems.Add(EItem_ID.TAP_MACHINE, 100 * scalar);
        lootItems.Add(EItem_ID.MAJOR_FOCUS_POTION, 100 * scalar);
        lootItems.Add(EItem_ID.ANCIENT_TOME, 100 * scalar);
        lootItems.Add(EItem_ID.KILO_CANNON, 100 * scalar);
        lootItems.Add(EItem_ID.SHEFFA_STARK, 150 * scalar);
        lootItems.Add(EItem_ID.PHOENIX_STARK, 15 * scalar);
        lootItems.Add(EItem_ID.ATACAR_STARK, 30 * scalar);
        lootItems.Add(EItem_ID.NIMAH_STARK, 30 * scalar);
        lootItems.Add(EItem_ID.TAP_ROBOT, 30 * scalar);
        lootItems.Add(EItem_ID.SUPERIOR_FOCUS_POTION, 30 * scalar);
        lootItems.Add(EItem_ID.MYSTICAL_TOME, 30 * scalar);
        lootItems.Add(EItem_ID.MEGA_CANNON, 30 * scalar);
        lootItems.Add(EItem_ID.ASCENSIO_STONE, 5 * scalar);
        lootItems.Add(EItem_ID.LEGENDARY_TOME, 25 * scalar);
        lootItems.Add(EItem_ID.CONCENTRATED_FOCUS_POTION, 25 * scalar);
        lootItems.Add(EItem_ID.TAP_DESTROYER, 25 * scalar);
        lootItems.Add(EItem_ID.GIGA_CANNON, 25 * scalar);

        return lootItems.Next();
    }

    public static bool GemmaDrop() {

        float random = UnityEngine.Random.Range(0f, 1f);

        // Returns true for draws above 0.25, about three times in four.
        if (random > 0.25f) return true;
        return false;
    }

    //Conditions and Boons && Effects
    internal static float ConditionEffectStats(EConditions pCond, Creo pAfflictedCreo)
    {
        // Stat multiplier for an afflicted creo: CHILLED and PARALYZED give 0.8, FRIGHTENED and
        // VULNERABLE 0.5, any other condition 1.
        switch (pCond)
        {
            case EConditions.CHILLED:
                return 0.8f;
            case EConditions.PARALYZED:
                return 0.8f;
            case EConditions.FRIGHTENED:
                return 0.5f;
            case EConditions.VULNERABLE:
                return 0.5f;
            default:
                return 1;
        }
    }
    /// <summary>
    /// Per-condition roll; CanBossAttack halves its hit factor when this returns true for a
    /// condition the boss carries.
    /// </summary>
    internal static bool ConditionEffectAttack(EConditions pCond, Creo pAfflictedCreo)
    {
        // CONFUSED is true 65% of the time, CHILLED 30%, PARALYZED 70%, FRIGHTENED 10%, BLINDED
        // 45%; SLEEP is never true and unlisted conditions always are.
        switch (pCond)
        {
            case EConditions.CONFUSED:
                return 0.65f > GameManager.random.NextDouble();
            case EConditions.CHILLED:
                return 0.3f > GameManager.random.NextDouble();
            case EConditions.PARALYZED:
                return 0.7f > GameManager.random.NextDouble();
            case EConditions.SLEEP:
                return false;
            case EConditions.FRIGHTENED:
                return 0.1f > GameManager.random.NextDouble();
            case EConditions.BLINDED:
                return 0.45f > GameManager.random.NextDouble();
            default:
                return true;
        }
    }
    /// <summary>
    /// Damage from a condition; the listed HP-based cases floor at 1 and truncate, and the
    /// PARAMEDIC factor scales the final value.
    /// </summary>
    internal static int ConditionDmg(EConditions pCond, Creo pAfflictedCreo)
    {
        float dmg = 0f;
        switch (pCond)
        {
            case EConditions.BURNED:
                // Burn takes 1/120 of total HP and badly burned 1/60: 600 total HP gives 5 and 10.
                dmg = (int)Math.Max(pAfflictedCreo.totalHP / 120f, 1);
                break;
            case EConditions.BADLY_BURNED:
                dmg = (int)Math.Max(pAfflictedCreo.totalHP / 60f, 1);
                break;
            case EConditions.POISONED:
                // Poison scales with current HP as well as total: 400 current and 600 total give 5
                // + 6 = 11, and badly poisoned gives 10 + 6 = 16.
                dmg = (int)Math.Max((pAfflictedCreo.currentHP / 80f) + pAfflictedCreo.totalHP / 100f, 1);
                break;
            case EConditions.BADLY_POISONED:
                dmg = (int)Math.Max((pAfflictedCreo.currentHP / 40f) + pAfflictedCreo.totalHP / 100f, 1);
                break;
            case EConditions.BLEEDING:
                // Bleeding divides total HP by 80 to 179 at random, so 600 HP gives 7 down to 3.
                int rng = GameManager.random.Next(100);
                dmg = (int)Math.Max(pAfflictedCreo.totalHP / (80f + rng), 1);
                break;
            case EConditions.BADLY_BLEEDING:
                // rng was declared in the BLEEDING section; switch sections share one scope, so
                // here it is only reassigned. The divisor runs from 40 to 89.
                rng = GameManager.random.Next(50);
                dmg = (int)Math.Max(pAfflictedCreo.totalHP / (40f + rng), 1);
                break;
            case EConditions.CONFUSED:
                // Confusion makes the creo strike itself with CONFUSED_STRIKE as both attacker and
                // defender, with no floor or truncation before the skill factor.
                dmg = GameEqUtil.CreoMoveDmg(GameManager.GetInstance().moveData[EMove_ID.CONFUSED_STRIKE], pAfflictedCreo, pAfflictedCreo);
                break;
        }
        // Conditions without a case leave dmg at 0, and the result stays 0.
        return (int)(dmg * GameEqUtil.SkillParamedic());
    }

    /// <summary>
    /// Only REGEN heals, 5% of total HP with a floor of 1: 600 HP heals 30.
    /// </summary>
    internal static int BoonHeal(EBoons pBoon, Creo pEnhancedCreo)
    {
        switch (pBoon)
        {
            case EBoons.REGEN:
                return (int)Math.Max(pEnhancedCreo.totalHP / 20f, 1);
            default:
                return 0;
        }
    }
    internal static int BoonDmg(EBoons pBoon, Creo pEnhancedCreo)
    {
        int dmg = 0;
        switch (pBoon)
        {
            case EBoons.MIRROR:
                // MIRROR deals a twelfth of the creo's magic, at least 1, before the PARAMEDIC
                // factor: magic 60 gives 5.
                dmg = (int)Math.Max(pEnhancedCreo.GetStat(EStatType.MAGIC) / 12f, 1);
                break;
        }
        return (int)(dmg * GameEqUtil.SkillParamedic()); 
    }

    /// <summary>
    /// Upgraded boons set gear to 2 and jump to their base case, so a base boon returns 1.35 and
    /// its upgrade 1.7. REGEN and MIRROR return 0.35; anything else returns a neutral 1.
    /// </summary>
    internal static float BoonEffectBoost(EBoons pBoon, Creo pEnhancedCreo)
    {
        int gear = 1;
        switch (pBoon)
        {
            case EBoons.HIGH_AGILITY:
                gear = 2;
                goto case EBoons.AGILITY;
            case EBoons.AGILITY:
                return gear * 0.35f + 1;
            case EBoons.DEEP_FOCUS:
                gear = 2;
                goto case EBoons.FOCUS;
            case EBoons.FOCUS:
                return gear * 0.35f + 1;
            case EBoons.HARDENED_SHELL:
                gear = 2;
                goto case EBoons.SHELL;
            case EBoons.SHELL:
                return gear * 0.35f + 1;
            case EBoons.SUPER_POWER:
                gear = 2;
                goto case EBoons.POWER;
            case EBoons.POWER:
                return gear * 0.35f + 1;
            case EBoons.REGEN:
                return 0.35f;
            case EBoons.MIRROR:
                return 0.35f;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Applies a move's conditions to the defender; conditionsChance is read at the same index, so
    /// it must be at least as long as conditions.
    /// </summary>
    public static void ApplyConditions(MoveData pData, Creo pDefender, CreoAnimManager pDefAnimManager)
    {
        EConditions[] conds = pData.conditions;
        for (int i = 0; i < conds.Length; ++i)
        {
            // NONE slots are skipped before drawing, so they consume no random number.
            if (conds[i].Equals(EConditions.NONE)) continue;
            // Each slot rolls independently: a chance of 0.3 applies 30% of the time, 1 or more
            // every time, 0 or less never.
            if (GameManager.random.NextDouble() < pData.conditionsChance[i]) pDefender.AddCondition(conds[i], pDefAnimManager.condAnim);
        }
    }
    /// <summary>
    /// Same per-slot roll as ApplyConditions, but boons go to the attacker using boonsChance.
    /// </summary>
    public static void ApplyBoons(MoveData pData, Creo pAttacker, CreoAnimManager pAtkAnimManager)
    {
        EBoons[] boons = pData.boons;
        for (int i = 0; i < boons.Length; ++i)
        {
            if (boons[i].Equals(EBoons.NONE)) continue;
            if (GameManager.random.NextDouble() < pData.boonsChance[i]) pAttacker.AddBoon(boons[i], pAtkAnimManager.boonAnim);
        }
    }
    /// <summary>
    /// Same per-slot roll for effects on pTarget using effectsChance.
    /// </summary>
    public static void ApplyEffects(MoveData pData, Creo pTarget, CreoAnimManager pTargetAnimManager)
    {
        EEffects[] effects = pData.effects;
        for (int i = 0; i < effects.Length; ++i)
        {
            if (effects[i].Equals(EEffects.NONE)) continue;
            if (GameManager.random.NextDouble() < pData.effectsChance[i]) pTarget.AddEffect(effects[i], pTargetAnimManager.effectAnim);
        }
    }
    /// <summary>
    /// Heals by the move's baseDamage, restoring fully or converting the new total into whole
    /// hearts.
    /// </summary>
    public static void ApplyHealing(MoveData pData, Creo pTarget, CreoAnimManager pTargetAnimManager)
    {
        float hp = pTarget.totalHP;
        float curHP = pTarget.currentHP;
        float healAmt = pData.baseDamage;
        // Reaching or passing total HP restores fully instead of converting to hearts.
        if (curHP + healAmt >= hp)
        {
            pTarget.restoreHP();
        }
        else
        {
            // Below full health, the restored amount is (current + heal) / total of the heart
            // count, rounded to whole hearts. With 30 + 20 out of 100 and 4 hearts, that is 2.
            pTarget.restoreHearts((int)Math.Round(((curHP + healAmt) / hp) * pTarget.GetHeartCount()));
        }
        // Called after either branch so the party's hearts are refreshed from the new state.
        PartyManager.GetInstance().updatePartyHearts();
    }

    /// <summary>
    /// Skill points come from the current stage and the summed levels of filled party slots.
    /// </summary>
    internal static int SkillPts()
    {
        Creo[] creos = PartyManager.GetInstance().partyCreo;
        int totalLevels = 0;
        // Empty slots are skipped, so a partial party counts only the creos present.
        for (int i = 0; i < creos.Length; ++i)
            if (creos[i] != null)
                totalLevels += creos[i].level;
        int curStage = StageManager.GetInstance().currentStage;
        // Math.Pow(x, 1) is x, so this is stage/2 + levels/8 + 2, truncated. Example: stage 10 and
        // total level 40 give 5 + 5 + 2 = 12.
        return (int)(curStage * 0.5f + (Math.Pow(totalLevels / 8f, 1) + 2));
    }
    /// <summary>
    /// Skill cost is the square of 5 * level * growth / 4.
    /// </summary>
    internal static int SkillCost(Skill pSkill)
    {
        int level = pSkill.level;
        // Level 0 or below is priced as level 1, so an unlearned skill costs the same as its first
        // level.
        if (level <= 0) level = 1;
        // Example: level 2 and growth 2 give 5 * 2 * 2 / 4 = 5, squared to 25.
        return (int)(Math.Pow(5 * level * pSkill.GetData().growth / 4f, 2));
    }

    /// <summary>
    /// Most factor skills follow this shape: at skill level L above 0 the result is 1 + L * amount
    /// from the skill data, otherwise 1. Level 2 with amount 0.05 gives 1.1.
    /// </summary>
    internal static float SkillEvoker()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.EVOKER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.EVOKER);
        if (value > 0)
            return 1f + value * data.amount;
        return 1f;
    }
    /// <summary>
    /// With probability level * amount a random boon is returned; otherwise NONE.
    /// </summary>
    internal static EBoons SkillFortune()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.FORTUNE);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.FORTUNE);
        if (value > 0)
        {
            EBoons[] boons = EBoons_Helper.GetValues();
            // Next(100) is compared with level * amount * 100: level 2 and amount 0.05 pass 10 of
            // 100 draws, and products of 1 or more pass every time.
            if (GameManager.random.Next(100) < data.amount * 100 * value)
            { 
                int index = GameManager.random.Next(boons.Length);
                
                // A drawn index of 11 is redirected to entry 0, so entry 11 never comes out and
                // entry 0 gets twice the weight.
                return boons [index == 11 ? 0 : index];
            }
        }
        
        return EBoons.NONE;
    }
    /// <summary>
    /// Experience factor multiplied into ExpCalc.
    /// </summary>
    internal static float SkillInstructor()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.INSTRUCTOR);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.INSTRUCTOR);
        if (value > 0)
            return 1 + value * data.amount;
        return 1f;
    }
    /// <summary>
    /// Per-call roll that succeeds with probability level * amount, in 1% steps.
    /// </summary>
    internal static bool SkillBusinessman()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel (EPlayer_Skills.BUSINESSMAN);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData (EPlayer_Skills.BUSINESSMAN);
        if (value > 0 && GameManager.random.Next (100) < data.amount * 100 * value)
            return true;
        return false;
    }

    internal static float SkillBullseye()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.BULLSEYE);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.BULLSEYE);
        if (value > 0)
            return 1 + value * data.amount;
        return 1f;
    }
    /// <summary>
    /// Used as a growth factor by MoveCoolDown and as a reduction by MoveDuration.
    /// </summary>
    internal static float SkillDireEvoker()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.DIRE_EVOKER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.DIRE_EVOKER);
        if (value > 0) return 1 + value * data.amount;
        return 1f;
    }
    /// <summary>
    /// The RECOVER bonus grows with how many conditions the boss carries.
    /// </summary>
    internal static float SkillRecover(Creo pBoss)
    {
        int conditionCount = 0;
        // Each slot must hold a Condition object, since .id is read without the null check
        // CheckConditionArray uses; NONE ids are not counted.
        for (int i = 0; i < pBoss.conditions.Length; i++)
            if (!pBoss.conditions[i].id.Equals(EConditions.NONE))
                conditionCount++;
        
        int skillLevel = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.RECOVER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.RECOVER);
        // Example: skill level 2, amount 0.1 and three conditions give 1.6; no conditions give 1.
        if (skillLevel > 0) return 1f + skillLevel * data.amount * conditionCount;
        
        return 1f;
    }
    /// <summary>
    /// Factor applied to capture taps in CaptureTapValue.
    /// </summary>
    internal static float SkillHandler()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.HANDLER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.HANDLER);
        if (value > 0)
            return 1 + value * data.amount;
        return 1f;
    }
    /// <summary>
    /// Succeeds with probability level * amount, in 0.1% steps from Next(1000).
    /// </summary>
    internal static bool SkillResourceful()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.RESOURCEFUL);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.RESOURCEFUL);
        if (value > 0 && GameManager.random.Next(1000) < data.amount * 1000 * value)
            return true;
        return false;
    }
    /// <summary>
    /// Widens BossRarity's thresholds, with a fixed extra per rarity on top of the skill amount.
    /// </summary>
    internal static float SkillHunter(ERarity pCreoRarity)
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.HUNTER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.HUNTER);
        if (value > 0){
            // Example at level 1 and amount 0.01: UNCOMMON 1.1, RARE 1.05, ASCENDENT 1.025, PRIME
            // 1.01; COMMON has no case and returns 1.
            switch (pCreoRarity) {
                case ERarity.UNCOMMON:
                    return 1f + value * (data.amount + 0.09f);
                case ERarity.RARE:
                    return 1f + value * (data.amount + 0.04f);
                case ERarity.ASCENDENT:
                    return 1f + value * (data.amount + 0.015f);
                case ERarity.PRIME:
                    return 1f + value * data.amount;
            }
        }
        return 1f;
    }
    /// <summary>
    /// Same 0.1%-step roll as SkillResourceful.
    /// </summary>
    internal static bool SkillFocusedEvoker()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.FOCUSED_EVOKER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.FOCUSED_EVOKER);
        if (value > 0 && GameManager.random.Next(1000) < data.amount * 1000 * value)
            return true;
        return false;
    }
    internal static float SkillRegen()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.REGEN);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.REGEN);
        if (value > 0)
            return 1 + value * data.amount;
        return 1f;
    }
    /// <summary>
    /// Discount shape: 1 - level * amount, so level 2 and amount 0.1 give 0.8.
    /// </summary>
    internal static float SkillBargainer()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.BARGAINER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.BARGAINER);
        if (value > 0)
            return 1 - value * data.amount;
        return 1f;
    }
    /// <summary>
    /// Scales condition damage in ConditionDmg and MIRROR damage in BoonDmg.
    /// </summary>
    internal static float SkillParamedic()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.PARAMEDIC);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.PARAMEDIC);
        if (value > 0)
            return 1f + value * data.amount;
        return 1f;
    }
    /// <summary>
    /// Returns a whole count, level * amount truncated: level 3 and amount 0.5 give 1.
    /// </summary>
    internal static int SkillTraveler()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.TRAVELER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.TRAVELER);
        if (value > 0)
            return (int)(value * data.amount);
        return 0;
    }
    /// <summary>
    /// Same discount shape as SkillBargainer.
    /// </summary>
    internal static float SkillMasterEvoker()
    {
        int value = GameManager.GetInstance().playerData.GetSkillLevel(EPlayer_Skills.MASTER_EVOKER);
        SkillData data = GameManager.GetInstance().playerData.GetSkillData(EPlayer_Skills.MASTER_EVOKER);
        if (value > 0)
            return 1 - value * data.amount;
        return 1f;
    }

    /// <summary>
    /// Grants 1% per creo level when the move's element equals the element tied to an enabled
    /// elemental trait.
    /// </summary>
    internal static float ElementalMoveDmgBoost(Creo pCreo, EMove_ID pMoveID)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits ();
        EElements elem = EElements.NONE;
        // Later matching traits overwrite elem, so with several elemental traits only the last one
        // in the list counts.
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.VOLCANIC_SKIN:
                    elem = EElements.FIRE;
                    break;
                case ECreo_Traits.DISTILLER:
                    elem = EElements.WATER;
                    break;
                case ECreo_Traits.INDUCTOR:
                    elem = EElements.ELECTRIC;
                    break;
                case ECreo_Traits.GEO_POWER:
                    elem = EElements.EARTH;
                    break;
                case ECreo_Traits.RECYCLE:
                    elem = EElements.NATURE;
                    break;
                case ECreo_Traits.TURBINE:
                    elem = EElements.AIR;
                    break;
                case ECreo_Traits.REFRACT:
                    elem = EElements.LIGHT;
                    break;
                case ECreo_Traits.VOID:
                    elem = EElements.DARK;
                    break;
            }
        }
        // Example: a level 25 creo using a matching move gets 1.25.
        return GameManager.GetInstance().moveData[pMoveID].element.Equals(elem) ? 1f + 0.01f * pCreo.level : 1f;
    }
    /// <summary>
    /// Tap bonus of 1% per level when an enabled trait matches a condition on the boss, or a
    /// doubling roll for CLONE.
    /// </summary>
    internal static float TapDmgBoost(Creo pCreo, Creo pBoss)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits ();
        float boost = 1f + 0.01f * pCreo.level;
        // Traits are checked in list order; the first whose test passes returns, and a failed test
        // moves on to the next trait.
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.SCALE_SKIN:
                    if (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.BLEEDING) || GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.BADLY_BLEEDING))
                        return boost;
                    break;
                case ECreo_Traits.SLEEP_WALK:
                    if (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.SLEEP))
                        return boost;
                    break;
                case ECreo_Traits.HARD_HEAD:
                    if (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.CONFUSED))
                        return boost;
                    break;
                case ECreo_Traits.IMMUNITY:
                    if (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.POISONED) || GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.BADLY_POISONED))
                        return boost;
                    break;
                case ECreo_Traits.GROUNDED:
                    if (GameEqUtil.CheckConditionArray(pBoss.conditions, EConditions.PARALYZED))
                        return boost;
                    break;
                case ECreo_Traits.CLONE:
                    // CLONE doubles with chance 5 * level in 10000: level 20 gives 1%.
                    if (GameManager.random.Next(10000) < 5 * pCreo.level) {
                        return 2f;
                    }
                    break;
			default:
				break;
            }
        }
        return 1f;
    }
    /// <summary>
    /// pCond true selects the condition traits and false the boon traits; the percentage uses the
    /// target's level, not the trait holder's.
    /// </summary>
    internal static float BoonCondDurationBoost(Creo pTraitCreo, Creo pTarget, bool pCond)
    {
        List<ECreo_Traits> traits = pTraitCreo.GetEnabledTraits();
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.HIGH_METABOLISM:
                    // Example: target level 30 gives 0.7 for HIGH_METABOLISM or PRESSURE and 1.3
                    // for VICIOUS or INNER_PEACE; the first matching trait in the list wins.
                    if (pCond)
                        return 1f - 0.01f * pTarget.level;
                    break;
                case ECreo_Traits.VICIOUS:
                    if (pCond)
                        return 1f + 0.01f * pTarget.level;
                    break;
                case ECreo_Traits.INNER_PEACE:
                    if (!pCond)
                        return 1f + 0.01f * pTarget.level;
                    break;
                case ECreo_Traits.PRESSURE:
                    if (!pCond)
                        return 1f - 0.01f * pTarget.level;
                    break;
            }
        }
        return 1f;
    }
    /// <summary>
    /// ATTRACT adds 0.05% per level: level 100 gives 1.05.
    /// </summary>
    internal static float CaptureBoost(Creo pCreo) {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.ATTRACT:
                    return 1f + 0.0005f * pCreo.level;
            }
        }
        return 1f;
    }
    /// <summary>
    /// pMoveType 0 pairs with BIG_FINISH, 1 with DELUGE and 2 with SURVIVOR, each cutting 1% per
    /// level.
    /// </summary>
    internal static float MoveRechargeBoost(Creo pCreo, int pMoveType)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.DELUGE:
                    if (pMoveType == 1)
                        return 1f - 0.01f * pCreo.level;
                    break;
                case ECreo_Traits.SURVIVOR:
                    if (pMoveType == 2)
                        return 1f - 0.01f * pCreo.level;
                    break;
                case ECreo_Traits.BIG_FINISH:
                    if (pMoveType == 0)
                        return 1f - 0.01f * pCreo.level;
                    break;
                // GERMINATE returns 0 with chance level in 1000000: level 50 gives 0.005%.
                case ECreo_Traits.GERMINATE:
                    if (GameManager.random.Next(1000000) < pCreo.level)
                        return 0f;
                    break;
            }
        }
        // Reached only when no trait returns, so the MOVE_RECHARGE item factor is never combined
        // with a trait result.
        return 1f * pCreo.GetItemEffect(EItem_Effects.MOVE_RECHARGE);
    }
    /// <summary>
    /// AFTER_SHOCK returns the creo's level as a flat amount rather than a multiplier; otherwise 0.
    /// </summary>
    internal static float MiscDmgBoost(Creo pCreo)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.AFTER_SHOCK:
                    return 1 * pCreo.level;
            }
        }
        return 0f;
    }
    internal static bool FaintResistanceBoost(Creo pCreo)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.RESPITE:
                    // RESPITE succeeds with chance level in 10000: level 50 gives 0.5%.
                    if (GameManager.random.Next(10000) < pCreo.level)
                        return true;
                    break;
            }
        }
        return false;
    }
    /// <summary>
    /// HARMONIZE cuts damage 1% per level when the opponent shares either of the creo's first two
    /// elements; the creo's elements must hold at least two entries.
    /// </summary>
    internal static float DmgReductionBoost(Creo pCreo, Creo pOpponent)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.HARMONIZE:
                    if (pOpponent.GetData().elements.Contains (pCreo.GetData().elements[0]) || pOpponent.GetData().elements.Contains (pCreo.GetData().elements[1]))
                        return 1f - 0.01f * pCreo.level;
                    break;
            }
        }
        return 1f;
    }

    /// <summary>
    /// pStatType is an int compared with EStatType members. The first matching trait in list order
    /// decides: RELENTLESS, RESOLUTE, REFINED and REPRISAL give 0.5% per level, the others 0.05%.
    /// Example: level 40 gives 1.2 or 1.02.
    /// </summary>
    internal static float StatBoost(Creo pCreo, int pStatType)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.RELENTLESS:
                    if (pStatType == EStatType.POWER)
                        return 1f + 0.005f * pCreo.level;
                    break;
                case ECreo_Traits.RESOLUTE:
                    if (pStatType == EStatType.DEFENSE)
                        return 1f + 0.005f * pCreo.level;
                    break;
                case ECreo_Traits.REFINED:
                    if (pStatType == EStatType.MAGIC)
                        return 1f + 0.005f * pCreo.level;
                    break;
                case ECreo_Traits.REPRISAL:
                    if (pStatType == EStatType.TENACITY)
                        return 1f + 0.005f * pCreo.level;
                    break;
                // JUICED matches TENACITY as REPRISAL does; whichever comes first in the trait
                // list wins, so the smaller bonus can hide the larger.
                case ECreo_Traits.JUICED:
                    if (pStatType == EStatType.TENACITY)
                        return 1f + 0.0005f * pCreo.level;
                    break;
                case ECreo_Traits.BRUTE:
                    if (pStatType == EStatType.POWER)
                        return 1f + 0.0005f * pCreo.level;
                    break;
                case ECreo_Traits.STURDY:
                    if (pStatType == EStatType.DEFENSE)
                        return 1f + 0.0005f * pCreo.level;
                    break;
                case ECreo_Traits.ARCANE:
                    if (pStatType == EStatType.MAGIC)
                        return 1f + 0.0005f * pCreo.level;
                    break;
                case ECreo_Traits.GOGGLES:
                    if (pStatType == EStatType.TENACITY || pStatType == EStatType.POWER)
                        return 1f + 0.0005f * pCreo.level;
                    break;
                case ECreo_Traits.SWARM:
                    if (pStatType == EStatType.TENACITY || pStatType == EStatType.HEALTH)
                        return 1f + 0.0005f * pCreo.level;
                    break;
                case ECreo_Traits.LIFE:
                    if (pStatType == EStatType.HEALTH)
                        return 1f + 0.0005f * pCreo.level;
                    break;
            }
        }
        return 1f;
    }

    /// <summary>
    /// Rolls a trait-driven condition or boon onto pTargetCreo after a tap, passing animations from
    /// the manager on pCreoObject.
    /// </summary>
    internal static bool TapEffectBoost(Creo pCreo, Creo pTargetCreo, GameObject pCreoObject)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        // pCreoObject must carry a CreoAnimManager, since its condAnim and boonAnim are read in
        // every successful branch.
        CreoAnimManager animManager = pCreoObject.GetComponent<CreoAnimManager>();
        float chanceScalar = 5.0f;
        // Chance is 5 * level in 10000000: level 100 gives 500, or 0.005%.
        for (int i = 0; i < traits.Count; ++i)
        {
            // Every listed trait returns whether or not its roll succeeds, so only the first
            // listed trait found in the list is ever rolled.
            switch (traits[i])
            {
                case ECreo_Traits.SMOKE_SCREEN:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.BLINDED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.HEATWAVE:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.BURNED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.CALTROPS:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.BLEEDING, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.FREEZER:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.CHILLED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.REND:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.VULNERABLE, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.CLAMOR:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.FRIGHTENED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.DISTRACT:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.CONFUSED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.STUPEFY:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.PARALYZED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.DETER:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.SHELL, animManager.boonAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.POTENTIAL:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.POWER, animManager.boonAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.ACUTE:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.AGILITY, animManager.boonAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.CORE:
                    if (GameManager.random.Next(10000000) < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.FOCUS, animManager.boonAnim);
                        return true;
                    }
                    return false;
            }
        }
        return false;
    }
    /// <summary>
    /// Move-triggered counterpart of TapEffectBoost with its own trait set; the same
    /// first-listed-trait rule applies.
    /// </summary>
    internal static bool MoveEffectBoost(Creo pCreo, Creo pTargetCreo, GameObject pCreoObject)
    {
        List<ECreo_Traits> traits = pCreo.GetEnabledTraits();
        CreoAnimManager animManager = pCreoObject.GetComponent<CreoAnimManager>();
        // The test is NextDouble() * 100 < 0.0001 * level: level 100 gives 0.01 out of 100, a
        // 0.01% chance.
        float chanceScalar = 0.0001f;
        for (int i = 0; i < traits.Count; ++i)
        {
            switch (traits[i])
            {
                case ECreo_Traits.TOXIC:
                    if (GameManager.random.NextDouble()*100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.POISONED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.WISP:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.BURNED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.LETHARGY:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.SLEEP, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.SHARPENING:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.BLEEDING, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.FROSTY:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.CHILLED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.SHOCKER:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.PARALYZED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.SMOKE:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.BLINDED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.SHATTER:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.VULNERABLE, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.SHRIEK:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddCondition(EConditions.FRIGHTENED, animManager.condAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.HONE:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.FOCUS, animManager.boonAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.AGILE:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.AGILITY, animManager.boonAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.TRAINED:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.POWER, animManager.boonAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.PROTECT:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.SHELL, animManager.boonAnim);
                        return true;
                    }
                    return false;
                case ECreo_Traits.RECOUP:
                    if (GameManager.random.NextDouble() * 100 < chanceScalar * pCreo.level)
                    {
                        pTargetCreo.AddBoon(EBoons.REGEN, animManager.boonAnim);
                        return true;
                    }
                    return false;
            }
        }
        return false;
    }

    public static float RewardNpcFreq() {
        // Returns a whole value from 60 to 119, since Next(60) yields 0 to 59.
        return 60f + GameManager.random.Next(60);
    }
    public static int RewardNpcItemTier()
    {
        int curStage = StageManager.GetInstance().currentStage;
        // Tier rises with stage and approaches 6 without reaching it: stage 0 gives 1, stage 25
        // gives 2, stage 75 gives 3, stage 300 gives 5.
        return (int)Math.Floor(6 - (5f / ((curStage / 75f) + 1)));
    }
    public static float RewardNPCAmount()
    {
        // Same experience the current stage boss yields at scalar 1, including the skill and item
        // factors.
        Creo stageBoss = BossManager.GetInstance().GetCurrentStageBoss();
        return GameEqUtil.ExpCalc(stageBoss, 1);
    }
    public static float RewardNpcPgAmount()
    {
        return 25;
    }

    //Utils
    public static bool CheckConditionArray(Condition[] pArray, EConditions pElement)
    {
        // Linear scan that skips null slots and stops at the first matching id; an empty array
        // gives false.
        for (int i = 0; i < pArray.Length; ++i)
            if (pArray[i] != null && pArray[i].id.Equals(pElement)) return true;
        return false;
    }
    public static bool CheckBoonArray(Boon[] pArray, EBoons pElement)
    {
        // Same null-skipping scan over boons.
        for (int i = 0; i < pArray.Length; ++i)
            if (pArray[i] != null && pArray[i].id.Equals(pElement)) return true;
        return false;
    }
    public static bool CheckEffectArray(Effect[] pArray, EEffects pElement)
    {
        // Same null-skipping scan over effects.
        for (int i = 0; i < pArray.Length; ++i)
            if (pArray[i] != null && pArray[i].id.Equals(pElement)) return true;
        return false;
    }
}
