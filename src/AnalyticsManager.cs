/*
 * Sends gameplay and store events to Unity Analytics and activates the Facebook SDK app session.
 * GetInstance lazily creates one shared instance. That instance holds three counters, which the
 * matching Funnel methods report as they stand. Nothing in this class raises those counters, so
 * callers must set the public fields before calling FunnelCreoSwitch, FunnelConsumableUsed or
 * FunnelCaptureUsed. Most events attach the current stage and prestige count, read from the
 * StageManager and GameManager singletons at call time. Init and OnPause both reach Facebook
 * through InitFB.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Facebook.Unity;
public class AnalyticsManager
{
  private const int BOSS_REWARD = 10;
  /// <summary>
  /// Event names passed as the first argument to Analytics.CustomEvent, one per tracked action.
  /// </summary>
  public const string STORE_ENTRANCE = "STORE_ENTRANCE";
  public const string STORE_PURCHASE = "STORE_PURCHASE";
  public const string PRESTIGE = "PRESTIGE";
  public const string AD_WATCH = "AD_WATCH";
  public const string STAGE_FUNNEL = "STAGE_FUNNEL";
  public const string BOSS_FAIL = "BOSS_FAIL";
  public const string DUNGEON_ENTRANCE = "DUNGEON_ENTRANCE";
  public const string DUNGEON_FUNNEL = "DUNGEON_FUNNEL";
  public const string CREO_SWITCH_FUNNEL = "CREO_SWITCH_FUNNEL";
  public const string CONSUMABLE_FUNNEL = "CONSUMABLE_FUNNEL";
  public const string CAPTURE_FUNNEL = "CAPTURE_FUNNEL";

  /// <summary>
  /// Running totals that the funnel events report; they start at zero and are only written from
  /// outside this class.
  /// </summary>
  public int creoSwitchCount;
  public int consumableCount;
  public int captureCount;

  static AnalyticsManager instance;
  public AnalyticsManager()
  {
    creoSwitchCount = 0;
    consumableCount = 0;
    captureCount = 0;
  }
  public static AnalyticsManager GetInstance()
  {
    if (instance == null)
    {
      instance = new AnalyticsManager();
    }
    return instance;
  }

  public void Init()
  {
    InitFB();
  }

  public void OnPause(bool pauseStatus)
  {
    // Only a resume (pauseStatus false) reactivates the Facebook app session; going into pause
    // does nothing.
    if (!pauseStatus)
    { InitFB(); }
  }

  public void TrackPurchases(string productId, decimal price, string currency, string receipt, string signature)
  {
    Analytics.Transaction(productId, price, currency, receipt, signature);
  }

  public void TrackStoreEntrance()
  {
    // Records the player's PG balance at the moment the store opens.
    Dictionary<string, object> gemma = new Dictionary<string, object>
    { {"gemma", CurrencyManager.GetInstance().GetCurrency("PG") }
    };
    Analytics.CustomEvent(STORE_ENTRANCE, gemma);
  }
  public void TrackStorePurchase(EStore_Items pItem)
  {
    // Only the five prime-gemma packs count as paid; every other store entry is reported with paid
    // set to false.
    bool paid = pItem.Equals(EStore_Items.PRIME_GEMMA)
    || pItem.Equals(EStore_Items.FEW_PRIME_GEMMA)
    || pItem.Equals(EStore_Items.MANY_PRIME_GEMMA)
    || pItem.Equals(EStore_Items.PILES_OF_PRIME_GEMMA)
    || pItem.Equals(EStore_Items.SOME_PRIME_GEMMA);
    Dictionary<string, object> item = new Dictionary<string, object>
    { {"item", pItem.ToString() },
      {"paid", paid },
      {"stage", StageManager.GetInstance().currentStage },
      {"prestigeCount", GameManager.GetInstance().playerData.prestige }
    };
    Analytics.CustomEvent(STORE_PURCHASE, item);
  }
  public void TrackPrestige()
  {
    Dictionary<string, object> prestige = new Dictionary<string, object>
    {{"stage", StageManager.GetInstance().currentStage },
     {"prestigeCount", GameManager.GetInstance().playerData.prestige }
    };
    Analytics.CustomEvent(PRESTIGE, prestige);
  }
  public void TrackAdWatch()
  {
    Dictionary<string, object> adWatch = new Dictionary<string, object>
    {{"stage", StageManager.GetInstance().currentStage },
     {"prestigeCount", GameManager.GetInstance().playerData.prestige}
    };
    Analytics.CustomEvent(AD_WATCH, adWatch);
  }
  public void TrackBossFail()
  {
    Dictionary<string, object> bossFail = new Dictionary<string, object>
    {{"stage", StageManager.GetInstance().currentStage },
     {"prestigeCount", GameManager.GetInstance().playerData.prestige }
    };
    Analytics.CustomEvent(BOSS_FAIL, bossFail);
  }

  /// <summary>
  /// Reports under DUNGEON_ENTRANCE, and the stage is the dungeon stage passed in, not
  /// StageManager's current stage.
  /// </summary>
  public void FunnelDungeon(int pDungeonStage)
  {
    Dictionary<string, object> dungeon = new Dictionary<string, object>
    {{"stage", pDungeonStage },
     {"prestigeCount", GameManager.GetInstance().playerData.prestige }
    };
    Analytics.CustomEvent(DUNGEON_ENTRANCE, dungeon);
  }

  public void FunnelStage()
  {
    // Adds total play time from the saved data, on top of the stage and prestige fields the other
    // events send.
    Dictionary<string, object> stage = new Dictionary<string, object>
    {{"stage", StageManager.GetInstance().currentStage },
     {"prestigeCount", GameManager.GetInstance().playerData.prestige },
     {"playtime", SaveManager.GetInstance().GetData().playTime }
    };
    Analytics.CustomEvent(STAGE_FUNNEL, stage);
  }

  public void FunnelCreoSwitch()
  {
    Dictionary<string, object> switches = new Dictionary<string, object>
    { {"creoSwitch", creoSwitchCount},
    };
    Analytics.CustomEvent(CREO_SWITCH_FUNNEL, switches);
  }

  public void FunnelConsumableUsed()
  {
    Dictionary<string, object> consumable = new Dictionary<string, object>
    {
      {"consumableUsed",consumableCount},
    };
    Analytics.CustomEvent(CONSUMABLE_FUNNEL, consumable);
  }

  public void FunnelCaptureUsed()
  {
    Dictionary<string, object> capture = new Dictionary<string, object>
    {
      {"captureUsed",captureCount},
    };
    Analytics.CustomEvent(CAPTURE_FUNNEL, capture);
  }

  void InitFB()
  {
    // When the SDK is already up, the app is activated at once; otherwise activation waits for the
    // FB.Init callback, so it happens only after initialization completes.
    if (FB.IsInitialized)
    {
      FB.ActivateApp();
    }
    else
    {
      //Handle FB.Init
      FB.Init(() =>
      {
        FB.ActivateApp();
      });
    }
  }
}
