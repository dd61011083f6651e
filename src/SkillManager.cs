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
	/// Buys a level of the skill with skill points (SC). Refused until its prerequisites are
	/// bought, at its max level, or when the player can't pay its cost.
	/// </summary>
	public bool PurchaseSkill(EPlayer_Skills pSkill) {
		PlayerData player = GameManager.GetInstance().playerData;
		Skill skill = player.playerSkills[(int)pSkill];
		SkillData data = skill.GetData();
		if (data.prereqs.Exists(prereq => player.GetSkillLevel(prereq) == 0) || skill.level >= data.maxLvl || !player.CanPurchaseSkill(skill)) {
			return false;
		}
		CurrencyManager.GetInstance().AddCurrency("SC", -skill.GetCost());
		skill.Upgrade();
		UpdateSkills();
		return true;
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
