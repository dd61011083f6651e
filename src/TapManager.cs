/// <summary>
/// The player's taps on the battle.
/// </summary>
public class TapManager {
	private static TapManager instance;

	public bool held { get; private set; }

	public static TapManager GetInstance() {
		if (instance == null) {
			instance = new TapManager();
		}
		return instance;
	}

	/// <summary>
	/// Ends a held tap, so a new enemy is not hit by it.
	/// </summary>
	public void DisableHeld() {
		held = false;
	}

	/// <summary>
	/// The percent the Bullseye skill adds to the critical chance.
	/// </summary>
	public float GetCriticalChanceModifier() {
		return (GameEqUtil.SkillBullseye() - 1) * 100;
	}
}
