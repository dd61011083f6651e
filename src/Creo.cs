/*
 * Models one creature's battle and progress state. Identity, level and rank drive the stats and a
 * move list, both rebuilt from the shared creature data tables. HP, hearts, the three condition,
 * boon and effect slots, item multipliers and element bias change during play. Derived data such
 * as stats, moves, frames, traits and item effects is not saved and is rebuilt lazily: GetStat and
 * GetMoves call UpdateCreoInfo on first use, GetFrames loads sprites, and GetEnabledTraits fills
 * traits through GetAllTraits. LevelUp, evolve and Prestige change the level or id and then
 * rebuild. Lookups go through GameManager's creoData, itemData and moveData, which must hold
 * entries for this creo's id and items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class Creo {
	private const bool DEBUG = false;

	/// <summary>
	/// These are variables that must be updated each time a unit levels up
	/// </summary>
	[JsonIgnore]
	private float[] stats;
	/// <summary>
	/// Move list built by UpdateCreoInfo from the forms this creo has passed through. It stays null
	/// until GetMoves, GetStat, LevelUp or evolve first rebuilds it, and the stats array above is
	/// filled by the same call.
	/// </summary>
	[JsonIgnore]
	private List<EMove_ID?> moves;

	/// <summary>
	/// Video game stuff that don't need to be saved
	/// </summary>
	[JsonIgnore]
	private Sprite[] frames;
	/// <summary>
	/// Seconds left before CanAttack returns true again; it starts at 5 in the full constructor and
	/// is reloaded from the support attack cooldown.
	/// </summary>
	[JsonProperty]
	private float mAttackTime;
	/// <summary>
	/// Set through setNameChanged; ExportCreo keeps the name only when this is true.
	/// </summary>
	[JsonProperty]
	private bool customName;

	/// <summary>
	/// Two item slots; UpdateItemBonus reads exactly these two entries, NONE included, from
	/// itemData.
	/// </summary>
	[JsonProperty]
	public EItem_ID[] items = new EItem_ID[]{EItem_ID.NONE, EItem_ID.NONE};//Used to hold items this creo holds

	[JsonProperty]
	public float[] moveCooldownRemaining = new float[5];//How long left until this move can be used

	/// <summary>
	/// Stays NONE for capturable creos; CanBeCaptured checks this, and GetStat multiplies every
	/// stat by the boost for this type.
	/// </summary>
	[JsonIgnore]
	private ENPC_Type npc = ENPC_Type.NONE;//NPC type
	/// <summary>
	/// Multiplier per item effect, 1 when neutral; ResetItemModifiers gives every effect a key,
	/// which the += in UpdateItemBonus relies on.
	/// </summary>
	[JsonIgnore]
	private Dictionary<EItem_Effects, float> itemEffects = new Dictionary<EItem_Effects, float>();//Used to hold the effects of items
	/// <summary>
	/// Keyed by the level at which the trait is learned, so only one trait per level is kept.
	/// </summary>
	[JsonIgnore]
	private Dictionary<int, ECreo_Traits> traits = new Dictionary<int, ECreo_Traits>();//Holds all traits this creo learns
	/// <summary>
	/// Reused list returned by GetEnabledTraits; it is cleared and refilled on each call, so
	/// results returned earlier change too.
	/// </summary>
	[JsonIgnore]
	private List<ECreo_Traits> enabledTraits = new List<ECreo_Traits>();//Holds the creos traits that the creo should have at its current level

	public Creo() {
	}

	/// <summary>
	/// BossHP and GetHeartCount receive this creo after the identity fields are set but before
	/// element bias and the slot arrays are filled. Every slot starts as a NONE entry so that
	/// Update and Reset can call into all three arrays.
	/// </summary>
	public Creo(string pName, string pKey, ECreo_ID pID, int pLevel, int pRank, EAltColor pColor, bool pFront, ENPC_Type pNPC = ENPC_Type.NONE) {
		this.id = pID;
		this.color = pColor;
		this.front = pFront;
		this.mAttackTime = 5;
		this.name = pName;
		this.level = pLevel;
		this.rank = pRank;
		this.key = pKey;
		this.npc = pNPC;

		this.evolveLevel = new SortedDictionary<int, ECreo_ID>();
		this.elementBias = new Dictionary<EElements, int>();

		this.conditions = new Condition[3];
		this.boons = new Boon[3];
		this.effects = new Effect[3];

		this.totalHP = GameEqUtil.BossHP(this);
		this.currentHP = totalHP;

		this.currentHearts = this.GetHeartCount();
		this.ResetItemModifiers();

		EElements[] values = EElementsHelper.GetValues();
		foreach(EElements element in values) {
			this.elementBias.Add(element, 0);
		}

		for (int i = 0; i < conditions.Length; i++) {
			conditions[i] = new Condition(EConditions.NONE);
			boons[i] = new Boon(EBoons.NONE);
			effects[i] = new Effect(EEffects.NONE);
		}
	}

	/// <summary>
	/// Defaults the rank to 5.
	/// </summary>
	public Creo(ECreo_ID pID, int pLevel, EAltColor pColor, bool pFront, ENPC_Type pNPC = ENPC_Type.NONE) : this(pID, pLevel, 5, pColor, pFront, pNPC){
	}

	/// <summary>
	/// Builds the display name from the id text and takes a random key from the shared generator.
	/// </summary>
	public Creo(ECreo_ID pID, int pLevel, int pRank, EAltColor pColor, bool pFront, ENPC_Type pNPC = ENPC_Type.NONE) : this(WordUtil.IDName(pID.ToString(), false, true), GameManager.randomString.NextString(), pID, pLevel, pRank, pColor, pFront, pNPC){
	}

	/// <summary>
	/// Copies identity fields only; HP, slots and bias are built fresh, and the NPC type falls back
	/// to NONE.
	/// </summary>
	public Creo(Creo pCreo) : this(pCreo.name, pCreo.key, pCreo.id, pCreo.level, pCreo.rank, pCreo.color, pCreo.front){
	}

	// VALUE

	public EAltColor color {
		get;
		set;
	}
	public ECreo_ID id {
		get;
		set;
	}
	public String key {
		get;
		set;
	}
	public String name {
		get;
		set;
	}
	public bool front {
		get;
		set;
	}
	public int level {
		get;
		set;
	}
	public int loyalty {
		get;
		set;
	}
	public int prestige {
		get;
		set;
	}
	[JsonProperty]
	public SortedDictionary<int, ECreo_ID> evolveLevel {
		get;
		private set;
	}
	[JsonProperty]
	public int rank {
		get;
		private set;
	}
	[JsonProperty]
	public Boon[] boons {
		get;
		private set;
	}
	[JsonProperty]
	public Condition[] conditions {
		get;
		private set;
	}
	[JsonProperty]
	public Effect[] effects{
		get;
		private set;
	}
	[JsonProperty]
	public int currentHearts {
		get;
		private set;
	}
	[JsonProperty]
	public float currentHP {
		get;
		private set;
	}
	[JsonProperty]
	public float totalHP {
		get;
		private set;
	}
	[JsonProperty]
	public Dictionary<EElements, int> elementBias {
		get;
		private set;
	}

	internal void Faint() {
		this.Faint(true);
	}

	/// <summary>
	/// Faint(false) revives the creo to full HP and full hearts through restoreHP.
	/// </summary>
	internal void Faint(bool pFaint) {
		if(pFaint) {
			this.currentHP = 0f;
		} else {
			this.restoreHP ();
		}
	}

	/// <summary>
	/// evolveLevel records the level of each evolution and the form left behind, which
	/// UpdateCreoInfo replays to rebuild the move list. A second evolution at the same level makes
	/// Add throw ArgumentException.
	/// </summary>
	internal void evolve(ECreo_ID pEvo) {
		this.evolveLevel.Add(this.level, this.id);
		this.id = pEvo;
		// Stats and moves follow the new form.
		this.UpdateCreoInfo();
	}

	// FRAMES

	public Sprite[] UpdateFrames() {
		// Always reloads, unlike GetFrames, so it picks up the sprites for a new id after evolve.
		this.frames = ECreo_ID_Helper.LoadAllSprites(this.id.ToString());
		return this.frames;
	}

	public Sprite[] GetFrames() {
		if(this.frames == null) {
			this.frames = ECreo_ID_Helper.LoadAllSprites(this.id.ToString());
		}
		return this.frames;
	}

	public void SetFrames(Sprite[] pFrames) {
		this.frames = pFrames;
	}

	// OTHER

	public bool HasFainted() {
		// The exact comparison works because UpdateHP clamps at 0 and Faint sets 0.
		return (this.currentHP == 0);
	}

	internal ENPC_Type GetNPC() {
		return this.npc;
	}

	public CreoData GetData() {
		return GameManager.GetInstance().creoData[this.id];
	}

	public void AddElementBias(EElements pElement, int pAmount) {
		// A missing element key makes the indexer throw KeyNotFoundException, which is swallowed,
		// so unknown elements are ignored.
		try{
			this.elementBias[pElement] += pAmount;
		}
		catch(Exception){
		}
	}

	/// <summary>
	/// Gets the moves if the moves have been initialized, otherwise
	/// it will initialize them before continuing.
	/// </summary>
	/// <returns>The moves.</returns>
	public List<EMove_ID?> GetMoves() {
		if(this.moves == null) {
			this.UpdateCreoInfo();
		}
		return this.moves;
	}

	/// <summary>
	/// Gets the Creo's stat while taking into account the various boosts/condition stats.
	/// NOTE: This does not apply item modifiers.
	/// </summary>
	/// <returns>The stat.</returns>
	/// <param name="pStat">P stat.</param>
	public float GetStat(int pStat) {
		// Lazy rebuild for creos read from a save, whose stats are not serialized.
		if(this.stats == null) {
			this.UpdateCreoInfo();
		}
		float conditionModifier = 1;
		float boonModifier = 1;
		// The result is the base stat times StatBoost times the product of the matching condition
		// multipliers, the boon multipliers and the NPC boost. A pStat with no case below gets
		// condition and boon factors of 1.
		float npcModifier = ENPC_Type_Helper.StatBoost(npc);

		switch(pStat) {
		case EStatType.POWER:
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.CHILLED)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.CHILLED, this);
			}
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.FRIGHTENED)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.FRIGHTENED, this);
			}

			if(GameEqUtil.CheckBoonArray(boons, EBoons.POWER)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.POWER, this);
			}
			if(GameEqUtil.CheckBoonArray(boons, EBoons.SUPER_POWER)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.SUPER_POWER, this);
			}
			break;
		case EStatType.MAGIC:
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.FRIGHTENED)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.FRIGHTENED, this);
			}

			if(GameEqUtil.CheckBoonArray(boons, EBoons.POWER)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.POWER, this);
			}
			if(GameEqUtil.CheckBoonArray(boons, EBoons.SUPER_POWER)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.SUPER_POWER, this);
			}
			break;
		case EStatType.DEFENSE:
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.PARALYZED)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.PARALYZED, this);
			}
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.VULNERABLE)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.VULNERABLE, this);
			}
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.FRIGHTENED)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.FRIGHTENED, this);
			}

			if(GameEqUtil.CheckBoonArray(boons, EBoons.SHELL)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.SHELL, this);
			}
			if(GameEqUtil.CheckBoonArray(boons, EBoons.HARDENED_SHELL)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.HARDENED_SHELL, this);
			}
			break;
		case EStatType.TENACITY:
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.PARALYZED)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.PARALYZED, this);
			}
			if(GameEqUtil.CheckConditionArray(this.conditions, EConditions.FRIGHTENED)) {
				conditionModifier *= GameEqUtil.ConditionEffectStats(EConditions.FRIGHTENED, this);
			}

			if(GameEqUtil.CheckBoonArray(boons, EBoons.AGILITY)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.AGILITY, this);
			}
			if(GameEqUtil.CheckBoonArray(boons, EBoons.HIGH_AGILITY)) {
				boonModifier *= GameEqUtil.BoonEffectBoost(EBoons.HIGH_AGILITY, this);
			}
			break;
		}

		// Example: base 100, StatBoost 1.2, CHILLED 0.5, POWER boon 1.5 and NPC boost 1 give 100 ×
		// 1.2 × 0.5 × 1.5 = 90.
		return (this.stats[pStat] * GameEqUtil.StatBoost(this, pStat) * conditionModifier * boonModifier * npcModifier);
	}

	public Dictionary<int, ECreo_Traits> GetAllTraits() {
		// Rebuilt from scratch on each call.
		this.traits.Clear();
		//Gets the traits of all of the previous creos
		List<ECreo_ID> oldCreos = CreoXmlParser.getPreviousCreo (this.id);
		//Gets its own traits
		GameManager.GetInstance ().creoData [this.id].creoTraits.ToList ().ForEach (delegate(KeyValuePair<int, ECreo_Traits> x) {
			this.traits.Add (x.Key, x.Value);
		});
		// Earlier forms only fill levels the current form leaves free. The current form's trait
		// wins a shared level, and among earlier forms the first in the order returned by
		// getPreviousCreo wins.
		for(int i = 0; i < oldCreos.Count; i++){
			List<KeyValuePair<int, ECreo_Traits>> oldTraits = GameManager.GetInstance ().creoData [oldCreos [i]].creoTraits.ToList ();
			foreach(KeyValuePair<int, ECreo_Traits> pair in oldTraits){
				if(!this.traits.ContainsKey(pair.Key)){
					this.traits.Add(pair.Key, pair.Value);
				}
			}
		}

		return this.traits;
	}

	public List<ECreo_Traits> GetEnabledTraits() {
		// Traits are only filled here when empty, so after evolve the old set stays until
		// GetAllTraits runs, as it does in LevelUp.
		if(this.traits.Count == 0) {
			this.GetAllTraits ();
		}

		this.enabledTraits.Clear ();
		// Example: with traits at levels 5 and 12 and a creo at level 10, only the level 5 trait
		// is enabled.
		foreach(int requiredLevel in this.traits.Keys) {
			if (requiredLevel <= this.level) {
				this.enabledTraits.Add (this.traits [requiredLevel]);
			}
		}
		return this.enabledTraits;
	}

	public void UpdateItemBonus() {
		// Looks up both item slots; ResetItemModifiers then returns every multiplier to 1 before
		// the two effects of each item are added.
		ItemData[] itemData = new ItemData[]{GameManager.GetInstance ().itemData [this.items [0]], GameManager.GetInstance ().itemData [this.items[1]]};
		this.ResetItemModifiers ();
		for(int i = 0; i < itemData.Count(); i++) {
			for(int ii = 0; ii < 2; ii++) {
				EItem_Effects effect = EItem_Effects_Helper.ValueOf (itemData [i].effect [ii]);
				float amount = itemData [i].amount [ii];
				switch(effect) {
				// Flag effects are set to 2 whatever their amount, so two items with the same flag
				// still give 2.
				case EItem_Effects.ATTACKS_ELEMENT:
				case EItem_Effects.ELEMENT_AFFINITY:
				case EItem_Effects.NO_MISSED_ATTACKS:
				case EItem_Effects.NO_WEAK_ATTACKS:
				case EItem_Effects.SUPER_EFFECTIVE_ATTACKS:
				case EItem_Effects.ANCIENT_CUBE:
					this.itemEffects [effect] = 2;
					break;
				default:
					// Percent amounts add to the base of 1: two items with +20 on the same effect
					// give 1 + 0.2 + 0.2 = 1.4.
					this.itemEffects [effect] += amount / 100;
					break;
				}
			}
		}
	}

	public float GetItemEffect(EItem_Effects pEffect) {
		if(this.itemEffects.ContainsKey(pEffect)){
			return this.itemEffects[pEffect];
		}
		// 1 is the neutral multiplier for an effect with no entry.
		return 1f;
	}

	public Dictionary<EItem_Effects, float> GetItemEffectArray() {
		return itemEffects;
	}

	private void ResetItemModifiers() {
		// Adds missing keys and sets existing ones to 1, so afterwards every effect value has a
		// key.
		EItem_Effects[] values = EItem_Effects_Helper.GetValues ();
		foreach(EItem_Effects effect in values) {
			if(!this.itemEffects.ContainsKey(effect)){
				this.itemEffects.Add (effect, 1);
			}else{
				this.itemEffects [effect] = 1;
			}
		}
	}

	public ExportCreo ToExport() {
		return new ExportCreo(this);
	}

	/// <summary>
	/// Damages the Creo based on the amount given.
	/// For every 1 damage, the Creo loses 1 heart.
	/// </summary>
	/// <param name="pDamage">P damage.</param>
    public bool DamageCreo(int pDamage)
    {
        // Hearts clamp at 0: with 3 hearts, 5 damage leaves 0 and returns true.
        this.currentHearts = Math.Max(0, this.currentHearts - pDamage);
        return this.currentHearts == 0;
    }

	public void Update() {
		// Assumes all three slot arrays hold three entries, as the full constructor makes them.
		for(int i = 0; i < 3; i++) {
			this.conditions [i].Update ();
			this.boons [i].Update ();
			this.effects [i].Update ();
		}
	}

	public bool CanAttack() {
		// Meant to be called each frame. It subtracts the frame's deltaTime until the timer
		// reaches 0, then reloads the cooldown and reports one attack.
		if(this.mAttackTime <= 0) {
			this.mAttackTime = GameEqUtil.CreoSupportAtkCooldown (this);
			return true;
		}else{
			this.mAttackTime -= Time.deltaTime;
		}
		return false;
	}

	public bool CanLevelUp() {
		// Levels stop at 10000.
		return this.level < 10000;
	}

	public float GetExpToNextLevel() {
		// The level-up cost is scaled by the evoker skill factor and rounded to a whole number.
		return (float)Math.Round(GameEqUtil.LevelupCost(this) * GameEqUtil.SkillMasterEvoker());
	}

	internal int GetHeartCount() {
		return GameEqUtil.CreoHearts (this);
	}

	public void LevelUp() {
		// Traits are rebuilt for the new level before the move check.
		this.level++;
		this.GetAllTraits ();

		EMove_ID? unlockedMove = this.MoveUnlocked(this.level);
		// GetMoves builds the moves of a creo read from a save first. MoveUnlocked is checked
		// against the current form's move list.
		if(unlockedMove.HasValue && !this.GetMoves().Contains(unlockedMove)) {
			this.moves.Add (unlockedMove);
		}
		// Party hearts are updated before one heart is restored, which restoreHearts caps at the
		// heart count.
		PartyManager.GetInstance ().updatePartyHearts ();
		this.restoreHearts (1);

		// Rebuilds stats and the move list for the new level; the lead party creo then has its
		// move slots refreshed.
		this.UpdateCreoInfo();
		if(PartyManager.GetInstance ().partyCreo [0].Equals (this)) {
			MoveManager.GetInstance ().UpdateMoveSlots (this);
		}
		
	}

	public void UpdateHP(float pHpChange, bool pIsDamage) {
		// Example: currentHP 50 with totalHP 80 and a heal of 45 gives 95, clamped to 80. Damage
		// of 60 gives -10, clamped to 0. The result is rounded to a whole value.
		int mod = pIsDamage ? -1 : 1;
		float newHp = this.currentHP + (mod * pHpChange);
		if(newHp < 0) {
			newHp = 0;
		} else if(newHp > this.totalHP) {
			newHp = this.totalHP;
		}
		this.currentHP = (float)Math.Round (newHp);
	}

	public void UpdateHP(float pHpChange) {
		// The sign chooses the direction: -30 becomes damage of 30, and +30 a heal of 30.
		this.UpdateHP (pHpChange > 0 ? pHpChange : -1 * pHpChange, (pHpChange < 0));
	}

	public void restoreHP() {
		// Also refills hearts to the full count.
		this.currentHP = this.totalHP;
		this.currentHearts = this.GetHeartCount ();
	}

	public void restoreHearts(int hearts) {
		// Negative amounts are ignored and the total is capped: with a max of 5 and 4 current, +3
		// gives 5.
		if(hearts < 0) {
			return;
		}
		if(this.currentHearts + hearts > this.GetHeartCount()) {
			this.currentHearts = this.GetHeartCount ();
		}else{
			this.currentHearts += hearts;
		}
	}

	public void resetAttackTime() {
		this.mAttackTime = GameEqUtil.CreoSupportAtkCooldown (this);
	}

	internal void Reset() {
		this.restoreHP ();
		// Uses the conditions length for all three arrays, which all hold three slots.
		for(int i = 0; i < this.conditions.Length; i++) {
			this.conditions [i].Reset ();
			this.boons [i].Reset ();
			this.effects [i].Reset ();
		}
	}

	internal void Prestige() {
		// Back to level 1 with stats and moves rebuilt, then full HP and hearts. evolveLevel is
		// kept, so the form history still drives the move list.
		this.level = 1;
		this.UpdateCreoInfo ();
		this.restoreHP ();
	}

    public EElements GetHighestElementBias()
    {
        // Falls back to the species' first element. An element counts only if its bias is at least
        // the threshold and EvolutionManager allows evolving by it.
        int defaultVal = 100;
        int highestVal = 0;
        EElements highestBias = GetData().elements[0];

        List<EElements> values = this.elementBias.Keys.ToList();
        
        foreach(EElements element in values)
        {
            if (elementBias[element] >= defaultVal && EvolutionManager.GetInstance().CanEvolveByElement(this, element))
            {
                // The threshold rises to each accepted bias, so later elements must match or beat
                // it, and a tie goes to the later element. Example: Fire 120 then Water 150, both
                // allowed, returns Water.
                defaultVal = elementBias[element];
                if (defaultVal >= highestVal)
                {
                    highestVal = defaultVal;
                    highestBias = element;
                }
            }
        }
        return highestBias;
    }

	public void SetName(string pName) {
		this.name = pName;
	}

	public bool GetNameChanged() {
		return customName;
	}

	public void setNameChanged(bool pNameChanged) {
		this.customName = pNameChanged;
	}

	internal void AddCondition(EConditions pCondition, tk2dSpriteAnimator[] pAnimator) {
		// The creo itself is passed to Upgrade only when it is the current boss; otherwise null is
		// passed.
		bool isBoss = BossManager.GetInstance().GetCurrentBoss ().Equals (this);
		for(int i = 0; i < this.conditions.Length; i++) {
			// Stops at the first slot whose Upgrade returns true; pAnimator must have an entry for
			// each slot index reached.
			if(this.conditions[i].Upgrade(pCondition, (isBoss) ? this : null, pAnimator[i])) {
				break;
			}
		}
	}

	internal void AddBoon(EBoons pBoon, tk2dSpriteAnimator[] pAnimator) {
		for(int i = 0; i < this.boons.Length; i++) {
			if(this.boons[i].Upgrade(pBoon, this, pAnimator[i])) {
				break;
			}
		}
	}

	internal void AddEffect(EEffects pEffect, tk2dSpriteAnimator[] pAnimator) {
		for(int i = 0; i < this.effects.Length; i++) {
			if(this.effects[i].Upgrade(pEffect, this, pAnimator[i])) {
				break;
			}
		}
	}

	public bool CanBeCaptured() {
		return this.npc.Equals(ENPC_Type.NONE);
	}

	private void UpdateCreoInfo() {
		// Passes the fields by ref so that the called overload can allocate them when they are
		// null.
		this.UpdateCreoInfo (ref this.stats, ref this.moves);
	}

	private void UpdateCreoInfo(ref float[] pStatlist, ref List<EMove_ID?> pMoveList) {

		if(pStatlist == null) {
			// Five stats; data.statList must have at least five entries.
			pStatlist = new float[5];
		}
		for(int i = 0; i < pStatlist.Length; i++) {
			pStatlist [i] = 0;
		}
		if(pMoveList == null) {
			pMoveList = new List<EMove_ID?> ();
		}
		pMoveList.Clear ();

		CreoData data = GameManager.GetInstance ().creoData [this.id];
		int[] startingStats = data.statList;
		
		// The float divisor keeps the share fractional: a starting stat of 20 with 500 points
		// gives 20 / 100 × 500 = 100.
		float sum = 100;
		int totalPoints = GameEqUtil.LevelUpStatPts(rank, data.rarity);
		for(int i = 0; i < pStatlist.Length; i++) {
			pStatlist [i] = ((startingStats [i] / sum) * totalPoints);
		}

		SortedDictionary<int, ECreo_ID>.KeyCollection keys = evolveLevel.Keys;
		var enumerator = keys.GetEnumerator ();
		enumerator.MoveNext ();
		int length = this.evolveLevel.Count;
		// Replays the form history. The walk starts at the first recorded form and, at each
		// recorded evolution level, moves to the next recorded form, or finally to the current id.
		ECreo_ID id = (length == 0) ? this.id : this.evolveLevel [enumerator.Current];
		// Example: evolveLevel {10: A, 20: B}, id C, level 25. Levels 1 to 9 use A's moves, 10 to
		// 19 use B's and 20 to 25 use C's, and each move is added once.
		for(int i = 1; i <= this.level; i++) {
			if(this.evolveLevel.ContainsKey(i)) {
				if(enumerator.MoveNext ()) {
					id = this.evolveLevel [enumerator.Current];
				}else{
					id = this.id;
				}
			}
			data = GameManager.GetInstance ().creoData [id];
			if(data.moveList.ContainsKey(i) && !pMoveList.Contains(data.moveList[i])){
				pMoveList.Add(data.moveList[i]);
			}
		}
	}

	private EMove_ID? MoveUnlocked(int pLevel) {
		// Checks only the current form's move at exactly this level, so moves of earlier forms are
		// never reported here.
		if(!GetData().moveList.ContainsKey(pLevel)){
			return null;
		}

		// ELITE moves are withheld from COMMON and UNCOMMON creos, and HEALING moves are also
		// withheld from RARE ones.
		if(GameManager.GetInstance().moveData[GetData().moveList[pLevel]].skillType.Equals(ESkill_Type.ELITE)){
			if (GetData().rarity.Equals(ERarity.COMMON) || GetData().rarity.Equals(ERarity.UNCOMMON)){
				return null;
			}
		}
		if(GameManager.GetInstance().moveData[GetData().moveList[pLevel]].skillType.Equals(ESkill_Type.HEALING)){
			if (GetData().rarity.Equals(ERarity.COMMON) || GetData().rarity.Equals(ERarity.UNCOMMON) || GetData().rarity.Equals(ERarity.RARE)){
				return null;
			}
		}

		// Shows the new-move prompt as a side effect before returning the move.
		MoveManager.GetInstance ().showNewMove (GetData ().moveList [pLevel], this);
		return GetData ().moveList [pLevel];
	}
}
