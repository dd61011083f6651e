public class PrestigeManager {

    private static PrestigeManager instance;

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
}
