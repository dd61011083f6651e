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
