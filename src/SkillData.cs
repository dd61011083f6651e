/*
 * Holds one skill-tree entry, fixed at construction: cost, level cap, effect name with its amount,
 * growth and scale, and prerequisite skills.
 */
using System.Collections.Generic;

/// <summary>
/// One player skill as read from SkillData.xml.
/// </summary>
public class SkillData {
	public EPlayer_Skills id;
	public int cost;
	public int maxLvl;
	public string effect;
	public float amount;
	public float growth;
	public float scale;
	public List<EPlayer_Skills> prereqs;

	public SkillData(EPlayer_Skills pID, int pCost, int pMaxLvl, string pEffect, float pAmount, float pGrowth, float pScale, List<EPlayer_Skills> pPrereqs) {
		id = pID;
		cost = pCost;
		maxLvl = pMaxLvl;
		effect = pEffect;
		amount = pAmount;
		growth = pGrowth;
		scale = pScale;
		// Keeps the caller's list itself, so later changes to it show here.
		prereqs = pPrereqs;
	}
}
