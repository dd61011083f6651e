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
	/// The player's tap on the boss, held down until it is released. During a catch it adds to the
	/// catch; else it hits the boss for TapDmg (times TapCriticalCalc on a critical) and the lead's
	/// tap traits run. Gives the damage dealt.
	/// </summary>
	public float Tap() {
		held = true;
		if (BossManager.GetInstance().IsCapturing()) {
			BossManager.GetInstance().CaptureTap();
			return 0f;
		}
		Creo lead = PartyManager.GetInstance().partyCreo[0];
		float dmg = GameEqUtil.TapDmg(lead, BossManager.GetInstance().GetCurrentBoss());
		if (GameEqUtil.IsTapCritical()) {
			dmg *= GameEqUtil.TapCriticalCalc();
		}
		DamageManager.GetInstance().ApplyBossDamage(dmg);
		GameEqUtil.TapEffectBoost(lead, BossManager.GetInstance().GetCurrentBoss(), BossManager.GetInstance().creoBoss);
		return dmg;
	}

	public void Release() {
		held = false;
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
