using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bosses of the current stage (one per sub stage, the stage boss last), the idle and dungeon
/// lists, the boss object, its HP bar and the boss timer.
/// </summary>
public class BossManager : MonoBehaviour {
	private static BossManager instance = null;

	public GameObject creoBoss;
	public Image hpBar;
	public Text hpText;
	public Text timerText;

	public int bossIndex { get; set; }

	private Creo[] bossList;
	private bool idle;
	private int idleIndex;
	private Creo[] dungeonList;
	private int dungeonIndex;
	private float bossTimer;
	private Action onBossTimerFail;
	private float attackTimer;

	//The catch running on the boss: its link, the time left and what the taps have added
	private Creo captureTarget;
	private ItemData captureLink;
	private float captureTime;
	private int captureValue;

	public static BossManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;
	}

	/// <summary>
	/// The boss timer counts down while the battle runs and calls its failure at zero; the current
	/// boss's boons and conditions tick, it attacks the lead every BossAtkFreq seconds, and a catch
	/// fails when its time runs out or the boss is gone.
	/// </summary>
	void Update() {
		if (GameManager.GetInstance().gameplayPaused) {
			return;
		}
		Creo boss = GetCurrentBoss();
		if (boss != null) {
			boss.Update();
			if ((attackTimer += Time.deltaTime) >= GameEqUtil.BossAtkFreq()) {
				attackTimer = 0;
				AttackLead(boss);
			}
		}
		if (captureTarget != null && ((captureTime -= Time.deltaTime) <= 0 || captureTarget != GetCurrentBoss())) {
			captureTarget = null;
		}
		if (onBossTimerFail != null) {
			bossTimer -= Time.deltaTime;
			timerText.text = Math.Max(0, Math.Ceiling(bossTimer)) + "";
			if (bossTimer <= 0) {
				Action onFail = onBossTimerFail;
				StopBossTimer();
				onFail();
			}
		}
	}

	/// <summary>
	/// Makes the stage's bosses: one per sub stage, with levels, ranks and rarities from the stage
	/// formulas; the last one is the stage boss.
	/// </summary>
	public void RefreshBoss(ELocation_Type pLocation, int pStage) {
		int count = StageManager.GetInstance().GetSubStageCount();
		bossList = new Creo[count];
		for (int i = 0; i < count; i++) {
			ERarity rarity = GameEqUtil.BossRarity();
			ECreo_ID[] species = GameManager.GetInstance().creoData.Values.Where(d => d.rarity.Equals(rarity)).Select(d => d.id).ToArray();
			ECreo_ID id = species[GameManager.random.Next(species.Length)];
			bossList[i] = new Creo(id, GameEqUtil.CalcBossLevel(pStage, i), GameEqUtil.CalcBossRank(pStage), EAltColor.NONE, false);
		}
		bossIndex = 0;
		idleIndex = 0;
	}

	/// <summary>
	/// A hit of the boss takes a heart of the lead; out of hearts the lead faints unless it resists.
	/// </summary>
	private void AttackLead(Creo pBoss) {
		Creo lead = PartyManager.GetInstance().partyCreo[0];
		if (lead == null || lead.HasFainted() || !GameEqUtil.CanBossAttack(lead, pBoss, pBoss == GetCurrentStageBoss()) || GameEqUtil.BossEvasivenessCheck()) {
			return;
		}
		if (lead.DamageCreo(1) && !GameEqUtil.FaintResistanceBoost(lead)) {
			PartyManager.GetInstance().FaintCreo(0);
		}
	}

	/// <summary>
	/// Uses a LINK item of the inventory on the boss: one comes off its stack and a catch of
	/// CaptureTime seconds starts. Refused for a boss that can't be caught or a link not held.
	/// </summary>
	public bool StartCapture(EItem_ID pLink) {
		GeneralItem link = InventoryManager.GetInstance().inventory.Find(item => item.id == pLink);
		Creo boss = GetCurrentBoss();
		if (link == null || EItem_ID_Helper.GetItemType(pLink) != EItem_Type.LINK || !boss.CanBeCaptured()) {
			return false;
		}
		InventoryManager.GetInstance().removeItemFromInventory(link);
		captureTarget = boss;
		captureLink = link.GetData();
		captureTime = GameEqUtil.CaptureTime(boss);
		captureValue = 0;
		return true;
	}

	public bool IsCapturing() {
		return captureTarget != null;
	}

	/// <summary>
	/// A tap during a catch adds the link's tap value; reaching the catch cost catches a creo of the
	/// boss's species, level and rank into the party's free slot, else into storage.
	/// </summary>
	internal void CaptureTap() {
		captureValue += GameEqUtil.CaptureTapValue(captureLink, captureTarget);
		if (captureValue < GameEqUtil.CaptureCost(captureTarget.level, captureTarget.rank, captureTarget.GetData().rarity, captureLink)) {
			return;
		}
		Creo caught = new Creo(captureTarget.id, captureTarget.level, captureTarget.rank, EAltColor.NONE, true);
		captureTarget = null;
		int freePos = PartyManager.GetInstance().GetFreePosition();
		if (freePos != -1) {
			PartyManager.GetInstance().partyCreo[freePos] = caught;
			PartyManager.GetInstance().InitPartyObjects();
		} else {
			StorageGlobalManager.GetInstance().AddToCreo(caught.ToExport());
			StorageGlobalManager.GetInstance().UpdateStorageThumbnails();
		}
		SaveManager.GetInstance().AddCreoData(caught.id, true);
		AnalyticsManager.GetInstance().captureCount++;
		AnalyticsManager.GetInstance().FunnelCaptureUsed();
		StageManager.GetInstance().EnemyCompleted(true);
	}

	public Creo[] GetBossCreoList() {
		return bossList;
	}

	public void SetBossCreoList(Creo[] pBossList) {
		bossList = pBossList;
	}

	public int GetBossIndex() {
		return bossIndex;
	}

	public int GetDungeonBossIndex() {
		return dungeonIndex;
	}

	public Creo GetCurrentBoss() {
		if (dungeonList != null) {
			return dungeonList[dungeonIndex];
		}
		if (bossList == null) {
			return null;
		}
		return bossList[idle ? idleIndex : Math.Min(bossIndex, bossList.Length - 1)];
	}

	public Creo GetCurrentStageBoss() {
		return bossList[bossList.Length - 1];
	}

	/// <summary>
	/// Moves to the next boss: in a dungeon the next of its list, in idle mode the stage's normal
	/// bosses again and again (each back at full health), else the next sub stage's boss. A boss that
	/// has fainted comes back at full health.
	/// </summary>
	public Creo NextBoss() {
		if (dungeonList != null) {
			dungeonIndex = Math.Min(dungeonIndex + 1, dungeonList.Length - 1);
		} else if (idle) {
			idleIndex = (idleIndex + 1) % Math.Max(1, bossList.Length - 1);
			bossList[idleIndex].Reset();
		} else if (bossIndex < bossList.Length - 1) {
			bossIndex++;
		}
		if (GetCurrentBoss().HasFainted()) {
			GetCurrentBoss().Reset();
		}
		return GetCurrentBoss();
	}

	/// <summary>
	/// The HP bar shows the boss's health, and the boss object shows the boss.
	/// </summary>
	public void UpdateHpBar(Creo pBoss) {
		hpBar.fillAmount = pBoss.totalHP > 0 ? pBoss.currentHP / pBoss.totalHP : 0;
		hpText.text = FormatNumberUtil.Format(Math.Max(1, pBoss.currentHP)) + " / " + FormatNumberUtil.Format(pBoss.totalHP);
		CreoManager manager = creoBoss.GetComponent<CreoManager>();
		if (manager.GetCreo() != pBoss) {
			manager.UpdateCreo(pBoss, false);
		}
	}

	public void EnableBossTimer(float pSeconds, Action pOnFail) {
		bossTimer = pSeconds;
		onBossTimerFail = pOnFail;
		timerText.text = Math.Ceiling(pSeconds) + "";
	}

	public void StopBossTimer() {
		onBossTimerFail = null;
		timerText.text = string.Empty;
	}

	/// <summary>
	/// Idle mode repeats the stage's normal bosses; leaving it returns to the sub stage's boss.
	/// </summary>
	public void SetBossListIdle(bool pIdle) {
		idle = pIdle;
		idleIndex = 0;
		if (pIdle) {
			bossList[idleIndex].Reset();
		}
		UpdateHpBar(GetCurrentBoss());
	}

	public void SetBossListDungeon(Creo[] pCreoList) {
		dungeonList = pCreoList;
		dungeonIndex = 0;
		UpdateHpBar(GetCurrentBoss());
	}

	/// <summary>
	/// Back to the stage's own list, out of idle and dungeon modes.
	/// </summary>
	public void ReturnToInfiniteBoss() {
		dungeonList = null;
		idle = false;
		UpdateHpBar(GetCurrentBoss());
	}
}
