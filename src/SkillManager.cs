/// <summary>
/// The skill tree: each skill's status, and whether prestige may be bought.
/// </summary>
public class SkillManager {
	public enum SkillStatus {
		LOCKED,
		UNLOCKED
	}

	private static SkillManager instance;

	public bool prestigeAllowed { get; private set; }

	public static SkillManager GetInstance() {
		if (instance == null) {
			instance = new SkillManager();
		}
		return instance;
	}

	public void AllowPrestige(bool pAllow) {
		prestigeAllowed = pAllow;
	}

	/// <summary>
	/// A skill is LOCKED until it is bought (level 1 or more).
	/// </summary>
	public void UpdateSkills() {
		foreach (Skill skill in GameManager.GetInstance().playerData.playerSkills) {
			skill.skillStatus = skill.level > 0 ? SkillStatus.UNLOCKED : SkillStatus.LOCKED;
		}
	}
}
