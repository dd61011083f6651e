/*
 * Compact saved form of a creo, holding identity, level, rank, color, loyalty and prestige but no
 * HP, slots or items. The Creo constructor copies these fields, keeping the name only when it was
 * custom. ToCreo rebuilds a full Creo through its main constructor, which recomputes HP and
 * hearts.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class ExportCreo {
	private const string mExportOrigin = "TAPCREO";

	public ECreo_ID id;
	public string key;
	public string customName;
	public int rank, level;
	public int loyalty, prestige;
	public EAltColor color;
	public bool isImportCreo;

	[JsonIgnore]
	private Sprite[] frames;

	public ExportCreo() {
	}

	public ExportCreo(ECreo_ID pID, String pKey, int pLevel, int pRank, EAltColor pColor, String pCustomName) {
		this.id = pID;
		this.key = pKey;
		this.rank = pRank;
		this.level = pLevel;
		this.color = pColor;
		this.customName = pCustomName;
	}
	
	/// <summary>
	/// Saves a creo into an object to export
	/// </summary>
	/// <param name="pCreo">Creo to save</param>
	public ExportCreo(Creo pCreo) {
		this.id = pCreo.id;
		this.key = pCreo.key;
		this.rank = pCreo.rank;
		this.color = pCreo.color;
		this.level = pCreo.level;
		this.loyalty = pCreo.loyalty;
		this.prestige = pCreo.prestige;
		if(pCreo.GetNameChanged()) {
			this.customName = pCreo.name;
		}else{
			// An empty custom name makes getName fall back to the formatted id.
			this.customName = string.Empty;
		}
	}

	public string getExportOrigin() {
		return ExportCreo.mExportOrigin;
	}

	public string getName() {
		if(!string.IsNullOrEmpty(this.customName)) {
			return this.customName;
		}
		return WordUtil.IDNameCaps(this.id.ToString(), true, true);
	}

	// FRAMES

	public Sprite[] GetFrames() {
		if(this.frames == null) {
			this.frames = ECreo_ID_Helper.LoadAllSprites(this.id.ToString());
		}
		return this.frames;
	}

	public string getCustomName() {
		return this.customName;
	}

	public CreoData GetData() {
		return GameManager.GetInstance().creoData[this.id];
	}

	public Creo ToCreo() {
		// Rebuilt creos always start in front with no NPC type.
		return new Creo(this.getName(), this.key, this.id, this.level, this.rank, this.color, true, ENPC_Type.NONE);
	}
}
