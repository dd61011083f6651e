using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// The lead creo's move slots, and the new-move notice.
/// </summary>
public class MoveManager : MonoBehaviour {
	private static MoveManager instance = null;

	public Image[] moveSlots;

	public static MoveManager GetInstance() {
		return instance;
	}

	public void Awake() {
		instance = this;
	}

	/// <summary>
	/// The lead's move cooldowns count down while the battle runs.
	/// </summary>
	void Update() {
		Creo lead = PartyManager.GetInstance().partyCreo[0];
		if (GameManager.GetInstance().gameplayPaused || lead == null) {
			return;
		}
		for (int i = 0; i < lead.moveCooldownRemaining.Length; i++) {
			lead.moveCooldownRemaining[i] = System.Math.Max(0f, lead.moveCooldownRemaining[i] - Time.deltaTime);
		}
	}

	/// <summary>
	/// The press on a move slot: the lead's move of that slot plays from the lead to the boss and
	/// lands when its animation ends; the slot then cools down. False while it still cools down.
	/// </summary>
	public bool UseMove(int pSlot) {
		Creo lead = PartyManager.GetInstance().partyCreo[0];
		if (lead.moveCooldownRemaining[pSlot] > 0) {
			return false;
		}
		EMove_ID move = lead.GetMoves()[pSlot].Value;
		CreoAnimManager leadAnim = PartyManager.GetInstance().creoPartyObjects[0].GetComponent<CreoAnimManager>();
		CreoAnimManager bossAnim = BossManager.GetInstance().creoBoss.GetComponent<CreoAnimManager>();
		EMove_ID_Helper.RunAnimation(move, () => EMove_ID_Helper.DoMove(move, lead, BossManager.GetInstance().GetCurrentBoss(), leadAnim, bossAnim), leadAnim.gameObject, bossAnim.gameObject);
		lead.moveCooldownRemaining[pSlot] = GameEqUtil.MoveCoolDown(lead.level, move) * GameEqUtil.MoveRechargeBoost(lead, (int)GameManager.GetInstance().moveData[move].skillType);
		return true;
	}

	/// <summary>
	/// The creo's first moves, as many as its rarity enables, fill the slots with their icons; the
	/// other slots are hidden.
	/// </summary>
	public void UpdateMoveSlots(Creo pCreo) {
		System.Collections.Generic.List<EMove_ID?> moves = pCreo.GetMoves();
		int enabled = ERarityHelper.GetEnabledMoves(pCreo.GetData().rarity);
		for (int i = 0; i < moveSlots.Length; i++) {
			bool shown = i < enabled && i < moves.Count;
			moveSlots[i].gameObject.SetActive(shown);
			moveSlots[i].sprite = shown ? EMove_ID_Helper.GetIcon(moves[i]) : null;
		}
	}

	public void showNewMove(EMove_ID pMove, Creo pCreo) {
		MessageManager.GetInstance().ShowMessage(string.Format(ScriptLocalization.Get("General/NewMove"), pCreo.name, WordUtil.IDNameCaps(pMove.ToString(), true, true)));
	}
}
