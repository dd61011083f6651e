/*
 * Enum helpers for ERarity that map each rarity to a display name, a count of enabled moves and a
 * badge icon.
 */
using UnityEngine;
using System;

public abstract class ERarityHelper {
  public static Array GetValues() { return Enum.GetValues(typeof(ERarity)); }
  public static ERarity ValueOf(String pValue)
  {
    return (ERarity)(Enum.Parse(typeof(ERarity), pValue));
  }

  /// <summary>
  /// Any value outside the five named rarities becomes "NONE".
  /// </summary>
  internal static string ToString(ERarity pRarity)
  {
    switch (pRarity)
    {
      case ERarity.COMMON:
      return "COMMON";
      case ERarity.UNCOMMON:
      return "UNCOMMON";
      case ERarity.RARE:
      return "RARE";
      case ERarity.ASCENDENT:
      return "ASCENDENT";
      case ERarity.PRIME:
      return "PRIME";
    }
    return "NONE";
  }
  /// <summary>
  /// The count grows with rarity from 1 to 5; unlisted values fall to the default and get 1, the
  /// same as COMMON.
  /// </summary>
  internal static int GetEnabledMoves(ERarity pCreoRarity)
  {
    switch(pCreoRarity)
    {
      case ERarity.COMMON:
      default:   return 1;
      case ERarity.UNCOMMON:     return 2;
      case ERarity.RARE:         return 3;
      case ERarity.ASCENDENT:    return 4;
      case ERarity.PRIME:        return 5;
    }
  }

  /// <summary>
  /// Builds the icon key from the name, so RARE looks up "BADGE_RARE" and an unknown rarity looks
  /// up "BADGE_NONE".
  /// </summary>
  public static Sprite GetIcon(ERarity pRarity)
  {
    return AssetManager.GetInstance().GetIcon("BADGE_" + ERarityHelper.ToString(pRarity));
  }
}
