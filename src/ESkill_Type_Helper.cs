/*
 * Converts between ESkill_Type values and their names.
 */
using UnityEngine;
using System;

public abstract class ESkill_Type_Helper{
  public static Array GetValues() { return Enum.GetValues(typeof(ESkill_Type)); }
  public static ESkill_Type ValueOf(String pValue)
  {
    return (ESkill_Type)(Enum.Parse(typeof(ESkill_Type), pValue));
  }
}
