/*
 * Enum helpers for EStore_Items, including the sprite shown for each store entry.
 */
using UnityEngine;
using System;
public abstract class EStore_Items_Helper {
  public static Array GetValues() { return Enum.GetValues(typeof(EStore_Items)); }

  public static Sprite GetSprite(EStore_Items pID)
  {
    // Two summon entries use icon keys that differ from their enum names; every other entry's icon
    // key is its enum name.
    if (pID.Equals(EStore_Items.ALT_CREO_SUMMON))
    {
      return AssetManager.GetInstance().GetIcon("CREO_SUMMON_ALT");
    }
    else if (pID.Equals(EStore_Items.CREO_SUMMON_PLUS)){
      return AssetManager.GetInstance().GetIcon("CREO_SUMMON_SPECIAL");
    }
    else
    {
      return AssetManager.GetInstance().GetIcon(pID.ToString());
    }
  }

  public static EStore_Items ValueOf(String pValue)
  {
    return (EStore_Items)(Enum.Parse(typeof(EStore_Items), pValue));
  }
}
