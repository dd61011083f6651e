/*
 * Holds player level, prestige and one Skill per skill enum value. The array is sized in the
 * constructor but holds null entries until ResetSkills fills each index with the matching value,
 * which lets GetSkillLevel index by the enum cast.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

[Serializable]
public class PlayerData {
	private const bool DEBUG = true;

	public PlayerData() {
		this.playerSkills = new Skill[EPlayer_Skills_Helper.GetValues().Length];
	}

	public int level { get; set; }
	public int prestige { get; set; }
	[JsonProperty]
	public Skill[] playerSkills { get; private set; }

	public bool CanPurchaseSkill(Skill pSkill){
		// A cost equal to the SC currency still counts as affordable.
		if(pSkill.GetCost() > CurrencyManager.GetInstance().GetCurrency("SC")){
			return false;
		}
		return true;
	}

	public int GetSkillLevel(EPlayer_Skills pSkill) {
		return playerSkills [(int)pSkill].level;
	}
	
	public SkillData GetSkillData(EPlayer_Skills pSkill) {
		return playerSkills [(int)pSkill].GetData ();
	}

	public void ResetSkills() {
		EPlayer_Skills[] values = EPlayer_Skills_Helper.GetValues ();
		for(int i = 0; i < this.playerSkills.Length; i++) {
			this.playerSkills [i] = new Skill (values [i]);
		}
	}
}
