using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rewards for beaten bosses and dungeon bosses, rewarded ads, and when the player last left.
/// </summary>
public class RewardManager : MonoBehaviour {
	private static RewardManager instance = null;

	public GameObject AdPanel;
	public Text rewardText;

	public DateTime timeLeftGame { get; private set; }
	//What the rewarded ad is offered for
	public bool faintReward { get; set; }
	public bool itemReward { get; set; }

	private EItem_ID lastRewardItem = EItem_ID.NONE;

	public static RewardManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;
		timeLeftGame = SaveManager.GetInstance().GetData().timeLeft;
	}

	void OnApplicationPause(bool pPaused) {
		if (pPaused) {
			timeLeftGame = DateTime.UtcNow;
			SaveManager.GetInstance().timeSave();
		}
	}

	/// <summary>
	/// Experience for the beaten creo (more for the stage boss) and, when the loot roll wins, an
	/// item for the stage.
	/// </summary>
	public void ShowBossReward(Creo pBoss) {
		bool stageBoss = pBoss == BossManager.GetInstance().GetCurrentStageBoss();
		int exp = GameEqUtil.ExpCalc(pBoss, stageBoss ? GameEqUtil.BossBonus() : 1f);
		CurrencyManager.GetInstance().AddCurrency("EX", exp);
		rewardText.text = "+" + FormatNumberUtil.Format(exp) + " EXP";

		if (GameEqUtil.LootDrop()) {
			EItem_ID item = GameEqUtil.LootDropItem(StageManager.GetInstance().currentStage);
			InventoryManager.GetInstance().addItemToInventory(item, 1);
			lastRewardItem = item;
			rewardText.text += "\n" + WordUtil.IDNameCaps(item.ToString(), true, true);
		}
	}

	public void DungeonRewardDrop(EItem_ID pItem) {
		InventoryManager.GetInstance().addItemToInventory(pItem, 1);
		lastRewardItem = pItem;
		rewardText.text = WordUtil.IDNameCaps(pItem.ToString(), true, true);
	}

	/// <summary>
	/// Gives what the ad was offered for: the fainted party revived, or the last reward item once
	/// more. Both offers end.
	/// </summary>
	public void giveAdReward() {
		if (faintReward) {
			Creo[] party = PartyManager.GetInstance().partyCreo;
			for (int i = 0; i < party.Length; i++) {
				if (party[i] != null && party[i].HasFainted()) {
					party[i].Faint(false);
					PartyManager.GetInstance().creoPartyObjects[i].GetComponent<CreoManager>().ReviveCreo();
				}
			}
		}
		if (itemReward && lastRewardItem != EItem_ID.NONE) {
			InventoryManager.GetInstance().addItemToInventory(lastRewardItem, 1);
		}
		faintReward = false;
		itemReward = false;
	}
}
