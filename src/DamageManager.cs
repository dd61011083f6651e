/// <summary>
/// Applies damage and healing from moves, conditions and boons. A boss brought to zero health has
/// fainted, and the stage moves on.
/// </summary>
public class DamageManager {
	private static DamageManager instance;

	public static DamageManager GetInstance() {
		if (instance == null) {
			instance = new DamageManager();
		}
		return instance;
	}

	public void ApplyConditionDamage(EConditions pCondition, Creo pCreo) {
		Damage(pCreo, GameEqUtil.ConditionDmg(pCondition, pCreo));
	}

	public void ApplyBoonHeal(EBoons pBoon, Creo pCreo) {
		int heal = GameEqUtil.BoonHeal(pBoon, pCreo);
		if (heal > 0) {
			pCreo.UpdateHP(heal, false);
		}
	}

	/// <summary>
	/// The boon hurts the creo's opponent: the boss for a party creo, the lead creo for the boss.
	/// </summary>
	public void ApplyBoonDamage(EBoons pBoon, Creo pCreo) {
		int dmg = GameEqUtil.BoonDmg(pBoon, pCreo);
		if (dmg <= 0) {
			return;
		}
		Creo boss = BossManager.GetInstance().GetCurrentBoss();
		Damage(pCreo == boss ? PartyManager.GetInstance().partyCreo[0] : boss, dmg);
	}

	public void ApplyMoveDamage(float pDamage, EMove_ID pMove) {
		ApplyBossDamage(pDamage);
	}

	/// <summary>
	/// A hit on the current boss: a tap or a support creo's attack.
	/// </summary>
	public void ApplyBossDamage(float pDamage) {
		Damage(BossManager.GetInstance().GetCurrentBoss(), pDamage);
	}

	private void Damage(Creo pCreo, float pDamage) {
		if (pCreo == null || pCreo.HasFainted()) {
			return;
		}
		pCreo.UpdateHP(pDamage, true);
		Creo boss = BossManager.GetInstance().GetCurrentBoss();
		if (pCreo != boss) {
			PartyManager.GetInstance().updatePartyHearts();
			return;
		}
		BossManager.GetInstance().UpdateHpBar(boss);
		if (boss.HasFainted()) {
			StageManager.GetInstance().EnemyCompleted(false);
		}
	}
}
