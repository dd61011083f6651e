/*
 * Inventory item of a given id and quantity. Its cost is read from the shared item table, and its
 * description is looked up once at construction under the Item_ term.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class GeneralItem {
	private const bool DEBUG = false;
	private const string DESCRIPTION = "Item_";

	[JsonProperty]
	public readonly EItem_ID id;
	[JsonProperty]
	public readonly string description;

	public int quantity;

	public GeneralItem() {

	}

	public GeneralItem (EItem_ID pID){
		this.id = pID;
		string idResult = WordUtil.IDNameCaps (this.id.ToString (), true, false);
		this.description = I2.Loc.LocalizationManager.GetTermTranslation (DESCRIPTION + idResult);
	}

	public EItem_ID GetItem() {
		return this.id;
	}

	internal Sprite GetThumbnail() {
		return EItem_ID_Helper.GetSprite (id);
	}

	public ItemData GetData() {
		return GameManager.GetInstance().itemData[this.id];
	}

	public float GetCost()
    {
        return this.GetData().cost;
    }

    public EItem_Type GetItemType()
    {
        string parsedId = WordUtil.IDNameCaps(this.id.ToString(), true, false);
        // The formatted name is parsed back case-insensitively; Enum.Parse throws
        // ArgumentException if it matches no EItem_ID member.
        return EItem_ID_Helper.GetItemType((EItem_ID)Enum.Parse(typeof(EItem_ID), parsedId, true));
    }
}
