/*
 * Enum helpers for EPlayer_Skills, plus per-skill bonus methods that take the values to adjust by
 * ref.
 */
using UnityEngine;
using System;
public abstract class EPlayer_Skills_Helper {
  /// <summary>
  /// Casts the result to EPlayer_Skills[], so callers get typed elements, unlike the Array the
  /// sibling helpers return.
  /// </summary>
  public static EPlayer_Skills[] GetValues() { return (EPlayer_Skills[]) System.Enum.GetValues(typeof(EPlayer_Skills)); }
  /// <summary>
  /// Throws for names that are not exact EPlayer_Skills member names.
  /// </summary>
  public static EPlayer_Skills ValueOf(String pValue)
  {
    return (EPlayer_Skills)(Enum.Parse(typeof(EPlayer_Skills), pValue));
  }
  public static void BonusEvoker(ref int pCaptureBonus, ref int pDamageBonus)
  {

  }public static void BonusBusinessman(ref int pItemBonus)
  {

  }public static void BonusBullseye(ref int pCriticalBonus)
  {

  }public static void BonusFortune(ref EBoons pBoonReward)
  {

  }
  public static void BonusInstructor(ref int pXPBonus)
  {

    }
  public static void BonusDireEvoker(ref float pMoveRechargeBonus)
  {

  }
  public static void BonusRecover()
  {

  }
  public static void BonusHandeler(ref float pCaptureBonus)
  {

  }
  public static void BonusResourceful(ref float pRecycleBonus)
  {

  }
  public static void BonusHunter(ref float pRarityBonus)
  {

  }
  public static void BonusFocusedEvoker(ref float pDominusUpgradeBonus)
  {
  }
  public static void BonusRegen(ref int bonusRegen)
  {
  }
  public static void BonusTraveler(ref int pBonusStageReducer)
  {

  }
  public static void BonusBargainer(ref float pPriceReduction)
  {

  }
  public static void BonusParamedic()
  {

  }
  public static void BonusMasterEvoker()
  {
  }
}
