/// <summary>
/// How often the game was started, and whether the rate-the-app panel was closed for good.
/// </summary>
public class RateAppManager {
	private static RateAppManager instance;

	public int loginCount { get; set; }
	public bool RatePanelIsHidden { get; set; }

	public static RateAppManager GetInstance() {
		if (instance == null) {
			instance = new RateAppManager();
		}
		return instance;
	}
}
