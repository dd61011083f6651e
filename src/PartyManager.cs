using UnityEngine;

/// <summary>
/// The five party slots and their scene objects; slot 0 is the lead creo.
/// </summary>
public class PartyManager : MonoBehaviour {
	private static PartyManager instance = null;

	public GameObject[] creoPartyObjects;

	public Creo[] partyCreo { get; set; } = new Creo[5];

	//Seconds until a fainted creo of each slot comes back, while it recovers
	private float?[] recovery = new float?[5];

	public static PartyManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;
	}

	/// <summary>
	/// While the battle runs, boons and conditions of the party tick, the creos beside the lead
	/// attack the boss at their cooldown, and fainted creos recover.
	/// </summary>
	void Update() {
		if (GameManager.GetInstance().gameplayPaused) {
			return;
		}
		for (int i = 0; i < partyCreo.Length; i++) {
			Creo creo = partyCreo[i];
			if (creo == null) {
				continue;
			}
			creo.Update();
			if (recovery[i].HasValue && (recovery[i] -= Time.deltaTime) <= 0) {
				recovery[i] = null;
				if (creo.HasFainted()) {
					creo.Faint(false);
					creoPartyObjects[i].GetComponent<CreoManager>().ReviveCreo();
				}
			}
			if (i > 0 && !creo.HasFainted() && creo.CanAttack()) {
				DamageManager.GetInstance().ApplyBossDamage(GameEqUtil.CreoSupportDmg(creo, BossManager.GetInstance().GetCurrentBoss()));
			}
		}
	}

	/// <summary>
	/// The creo of the slot faints: the rewarded ad is offered for it, and it comes back at full
	/// health after its recovery time.
	/// </summary>
	internal void FaintCreo(int pSlot) {
		partyCreo[pSlot].Faint();
		recovery[pSlot] = GameEqUtil.CreoFaintRecoveryTime(partyCreo[pSlot]);
		RewardManager.GetInstance().faintReward = true;
	}

	/// <summary>
	/// Shows each party creo on its object and refreshes its item bonus, the move slots and the
	/// thumbnails.
	/// </summary>
	internal void InitPartyObjects() {
		for (int i = 0; i < partyCreo.Length; i++) {
			if (partyCreo[i] != null) {
				partyCreo[i].UpdateItemBonus();
				creoPartyObjects[i].GetComponent<CreoManager>().InitCreo(partyCreo[i], i);
			}
		}
		if (partyCreo[0] != null) {
			MoveManager.GetInstance().UpdateMoveSlots(partyCreo[0]);
		}
		StorageGlobalManager.GetInstance().UpdateCreoThumbnails();
	}

	/// <summary>
	/// The party creo of the slot levels up for its EXP cost, then evolves where it may. False when
	/// it can't level up or the EX falls short.
	/// </summary>
	public bool LevelUpCreo(int pSlot) {
		Creo creo = partyCreo[pSlot];
		float cost = creo.GetExpToNextLevel();
		if (!creo.CanLevelUp() || CurrencyManager.GetInstance().GetCurrency("EX") < cost) {
			return false;
		}
		CurrencyManager.GetInstance().AddCurrency("EX", -cost);
		creo.LevelUp();
		EvolutionManager.GetInstance().Evolve(creo, pSlot);
		StorageGlobalManager.GetInstance().updateCreoLevelList();
		return true;
	}

	/// <summary>
	/// The first empty slot, or -1 when the party is full.
	/// </summary>
	public int GetFreePosition() {
		for (int i = 0; i < partyCreo.Length; i++) {
			if (partyCreo[i] == null) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The party's item bonuses for one effect added together on the base of 1; e.g. two creos
	/// holding 1.25 and 1.10 give 1.35. Nobody holding the effect gives 1.
	/// </summary>
	public float GetPartyItemEffects(EItem_Effects pEffect) {
		float total = 1f;
		foreach (Creo creo in partyCreo) {
			if (creo != null) {
				total += creo.GetItemEffect(pEffect) - 1f;
			}
		}
		return total;
	}

	/// <summary>
	/// Hearts follow health: a fainted creo has none, and no creo keeps more than its heart count.
	/// </summary>
	public void updatePartyHearts() {
		foreach (Creo creo in partyCreo) {
			if (creo == null) {
				continue;
			}
			if (creo.HasFainted()) {
				creo.DamageCreo(creo.currentHearts);
			} else {
				creo.restoreHearts(0);
			}
		}
	}
}
