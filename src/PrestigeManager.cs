public class PrestigeManager {

    private static PrestigeManager instance;

    /// <summary>
    /// Lazily created shared instance.
    /// </summary>
    public static PrestigeManager GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new PrestigeManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Prestige, allowed past stage 50: the run's skill points are given, the prestige counts,
    /// and the game goes on from the prestige save. False when not allowed.
    /// </summary>
    public bool Prestige()
    {
        if (!SkillManager.GetInstance().prestigeAllowed)
        {
            return false;
        }
        // Skill points and the prestige count are updated before PrestigeSave, so the save records
        // both.
        CurrencyManager.GetInstance().AddCurrency("SC", GameEqUtil.SkillPts());
        GameManager.GetInstance().playerData.prestige++;
        AnalyticsManager.GetInstance().TrackPrestige();
        SaveManager.GetInstance().PrestigeSave();
        return true;
    }
}
