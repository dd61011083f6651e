/*
 * Holds a move id, reads its data from the shared move table, caches its icon on first use and
 * looks up its localized description under the Move_Descriptions term.
 */
using System;
using UnityEngine;

public class Move {

	public const string ABILITY = "ABILITY_";
	private const string DESCRIPTION = "Move_Descriptions/Move_";
	
	public EMove_ID id;
	[Newtonsoft.Json.JsonIgnore]
	private Sprite thumbnail;
	
	public Move() {
	}

	public Move(EMove_ID pID) {
		this.id = pID;
	}

	public MoveData GetData() {
		return GameManager.GetInstance().moveData[this.id];
	}

	public Sprite GetIcon() {
		if(this.thumbnail == null) {
			this.thumbnail = EMove_ID_Helper.GetIcon (id);
		}
		return this.thumbnail;
	}

	public String GetDescription() {
		string parsedId = WordUtil.IDNameCaps (this.id.ToString (), true, true);
		return I2.Loc.LocalizationManager.GetTermTranslation (DESCRIPTION + parsedId);
	}
}
