/*
 * Enum helpers for ENPC_Type, plus a lookup that gives each NPC type a stat multiplier in one of
 * five tiers.
 */
using UnityEngine;
using System;
public abstract class ENPC_Type_Helper {
  /// <summary>
  /// Returns an untyped Array, so callers must cast its elements to ENPC_Type.
  /// </summary>
  public static Array GetValues() { return Enum.GetValues(typeof(ENPC_Type)); }
  /// <summary>
  /// Enum.Parse matches names case-sensitively and throws ArgumentException for an unknown name and
  /// ArgumentNullException for null.
  /// </summary>
  public static ENPC_Type ValueOf(String pValue)
  {
    return (ENPC_Type)(Enum.Parse(typeof(ENPC_Type), pValue));
  }

  /// <summary>
  /// Tiers are 1.5, 2, 5, 7 and 10. For example, MINER gives 1.5f, JOEY 2f, TAKU 5f,
  /// SHADOWHIVE_DRONE 7f and SHADOWHIVE_BOSS 10f.
  /// </summary>
  internal static float StatBoost(ENPC_Type pNPC)
  {
    switch (pNPC)
    {
      case ENPC_Type.BUILDER:
        case ENPC_Type.MINER:
        case ENPC_Type.CREO_FAN:
        case ENPC_Type.PLUMBER:
        case ENPC_Type.ELECTRICIAN:
        case ENPC_Type.GARDENER:
        case ENPC_Type.PROFESSOR:
        case ENPC_Type.EVOKERMAN:
        case ENPC_Type.EVOKERWOMAN:
        case ENPC_Type.SCHOOL_BOY:
        case ENPC_Type.SCHOOL_GIRL:
        case ENPC_Type.TEACHER:
        case ENPC_Type.POLICEMAN:
        case ENPC_Type.EXPLORER:
        case ENPC_Type.FARMER:
        case ENPC_Type.PILOT:
        case ENPC_Type.BUSINESSMAN:
        case ENPC_Type.BUSINESSWOMAN:
        case ENPC_Type.FISHERMAN:
        case ENPC_Type.FIREBREATHER:
        case ENPC_Type.MAGICIAN:
        case ENPC_Type.RINGMASTER:
        case ENPC_Type.ARCHAEOLOGIST:
        return 1.5f;

        case ENPC_Type.FEMALE_PROTAGONIST:
        case ENPC_Type.MALE_PROTAGONIST:
        case ENPC_Type.DEAN:
        case ENPC_Type.JOEY:
        case ENPC_Type.MIO_MORI:
        case ENPC_Type.JSTOVELL:
        case ENPC_Type.ZEPHYRINA:
        case ENPC_Type.MR_WELDON:
        case ENPC_Type.PIASOLA_BODALE:
        case ENPC_Type.ARCON_COX:
        return 2f;

        case ENPC_Type.TAKU:
        case ENPC_Type.DOLDA:
        case ENPC_Type.MAESTRO:
        case ENPC_Type.REINA:
        case ENPC_Type.ODLARE:
        case ENPC_Type.GANZO:
        case ENPC_Type.GRAVARE:
        case ENPC_Type.SALEH:
        case ENPC_Type.ELDARE:
        return 5f;

        case ENPC_Type.ALPHITE_WARRIOR:
        case ENPC_Type.SHADOWHIVE_QUEEN:
        case ENPC_Type.SHADOWHIVE_SOLDIERM:
        case ENPC_Type.SHADOWHIVE_SOLDIERF:
        case ENPC_Type.SHADOWHIVE_SCIENTISTF:
        case ENPC_Type.SHADOWHIVE_SCIENTISTM:
        case ENPC_Type.SHADOWHIVE_DRONE:
        return 7f;

        case ENPC_Type.SHADOWHIVE_BOSS:
        case ENPC_Type.HAFEZ:
        case ENPC_Type.SKYDDA:
        case ENPC_Type.SOCORRO:
        case ENPC_Type.TIAS:
        return 10f;
    }
    // Any type not listed above gets a neutral multiplier of 1.
    return 1f;
  }
}
