/*
 * Holds a player skill's id, level and unlock status. Data, cost, icon and description are looked
 * up from managers when asked for, and the icon is cached after its first load.
 */
using UnityEngine;

public class Skill {
	private const string ABILITY = "ABILITY_";
	private const string DESCRIPTION = "Skill_Descriptions/Skill_";
	public const int PRESTIGE_COST = -1;
	public EPlayer_Skills id;
	public int level;
	public SkillManager.SkillStatus skillStatus;
	/// <summary>
	/// Kept out of JSON; stays null until GetIcon loads it.
	/// </summary>
	[Newtonsoft.Json.JsonIgnore]
	private Sprite thumbnail;

	public Skill(){}

	public Skill (EPlayer_Skills pID)
	{
		id = pID;
		level = 0;
		skillStatus = SkillManager.SkillStatus.LOCKED;
	}

	internal void Upgrade() {
		level++;
	}

	public SkillData GetData () {
		return GameManager.GetInstance ().skillData [id];
	}

	public Sprite GetIcon () {
		// If the asset lookup returns null, it is retried on every call.
		if (thumbnail == null) {
			thumbnail = AssetManager.GetInstance ().GetIcon (ABILITY + id);
		}

		return thumbnail;
	}

	public int GetCost () {
		return GameEqUtil.SkillCost (this);
	}

	public string GetDescription () {
		return I2.Loc.ScriptLocalization.Get (GetI2Key ());
	}

	/// <summary>
	/// GetDescription passes this key to the localization lookup.
	/// </summary>
	public string GetI2Key () {
		string concatenatedName = WordUtil.IDNameCaps (id + "", true, true);
		return DESCRIPTION + concatenatedName;
	}
}
