/*
 * Describes one store item. The constructor fills the id, localized description, item data, cost
 * and type from the id, using the localization term and the GameManager's shopItemData. The
 * JsonProperty readonly fields carry those through JSON. GetItem maps the store id to an item id
 * name or the SUMMON marker, and GetCost applies discounts to the stored cost.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class ShopItem {
	private const bool DEBUG = false;
	private const string DESCRIPTION = "Item_";
	public const string SUMMON = "SUMMON";

	[JsonProperty]
	public readonly EStore_Items id;
	[JsonProperty]
	public readonly string description;
	[JsonProperty]
	public readonly float itemCost;
	[JsonProperty]
	public readonly ItemData itemData;
	public int quantity;
	public EItem_Type type;

	public ShopItem(){}

	public ShopItem( EStore_Items pID ){
		id = pID;
		string concatenatedName = WordUtil.IDNameCaps(pID + "", true, false);
		description = I2.Loc.LocalizationManager.GetTermTranslation(DESCRIPTION + concatenatedName);
		itemData = GameManager.GetInstance().shopItemData[pID];
		itemCost = itemData.cost;
		type = itemData.itemType;
	}

	internal Sprite GetThumbnail () {
		return EStore_Items_Helper.GetSprite (id);
	}

	/// <summary>
	/// All three summon variants share the SUMMON marker; any id not listed returns null.
	/// </summary>
	internal string GetItem () {
		switch (id) {
			case EStore_Items.LINK:
				return EItem_ID.LINK + "";

			case EStore_Items.DOMINUS_LINK:
				return EItem_ID.DOMINUS_LINK + "";

			case EStore_Items.ASCENSIO_STONE:
				return EItem_ID.ASCENSIO_STONE + "";

			case EStore_Items.PHOENIX_STARK:
				return EItem_ID.PHOENIX_STARK + "";

			case EStore_Items.SHEFFA_STARK:
				return EItem_ID.SHEFFA_STARK + "";

			case EStore_Items.CREO_SUMMON:
			case EStore_Items.ALT_CREO_SUMMON:
			case EStore_Items.CREO_SUMMON_PLUS:
				return SUMMON;
		}
		return null;
	}

	internal int GetCost () {
		bool isDiscounted = InventoryManager.GetInstance().ancientCube;
		// The ancient cube takes 30% off after the bargainer multiplier; the product is truncated
		// toward zero, so 99.9 becomes 99.
		return (int)(itemCost * GameEqUtil.SkillBargainer() * ( isDiscounted ? 0.7f : 1f));
	}
}
