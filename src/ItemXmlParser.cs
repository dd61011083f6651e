/*
 * Reads the ItemData XML resource. Each itemunit element becomes an ItemData keyed by EItem_ID,
 * and each shopunit element becomes one keyed by EStore_Items; both are built by the same
 * attribute reader. Parse returns the parser so GetItems and GetShopItems can be chained. Calling
 * Parse twice on one instance throws on the duplicate keys.
 */
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ItemXmlParser{

	//Root
	private const string ROOT = "XML/ItemData";
	private const string ITEM_UNIT = "itemunit";
	private const string SHOP_UNIT = "shopunit";

	//Attributes
	private const string ID = "id";
	private const string TYPE = "type";
	private const string ELEMENT = "element";
	private const string COST = "cost";
	private const string EFFECT_1 = "effect1";
	private const string EFFECT_2 = "effect2";
	private const string AMOUNT_1 = "amount1";
	private const string AMOUNT_2 = "amount2";

	private Dictionary<EItem_ID,ItemData> itemList;
	private Dictionary<EStore_Items,ItemData> shopList;

	public ItemXmlParser(){
		itemList = new Dictionary<EItem_ID,ItemData>();
		shopList = new Dictionary<EStore_Items,ItemData>();
	}

	public Dictionary<EItem_ID,ItemData> GetItems(){
		return itemList;
	}

	public Dictionary<EStore_Items,ItemData> GetShopItems(){
		return shopList;
	}

	public ItemXmlParser Parse(){
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, loading cannot fetch external entities.
		xmlDoc.XmlResolver = null;
		TextAsset xmlContent = (TextAsset)Resources.Load (ROOT);
		xmlDoc.LoadXml(xmlContent.text);

		foreach(XmlNode anItemUnit in xmlDoc.GetElementsByTagName(ITEM_UNIT)){
			itemList.Add(EItem_ID_Helper.ValueOf(XMLUtil.GetAttribute(anItemUnit,ID)), parseItemUnit(anItemUnit));
		}
		foreach(XmlNode aShopUnit in xmlDoc.GetElementsByTagName(SHOP_UNIT)){
			shopList.Add(EStore_Items_Helper.ValueOf(XMLUtil.GetAttribute(aShopUnit,ID)), parseItemUnit(aShopUnit));
		}
		return this;
	}

	/// <summary>
	/// Missing attributes give cost 0, GENERAL, element NONE and the effect NONE of amount 0.
	/// </summary>
	private ItemData parseItemUnit(XmlNode pUnit){
		ItemData data = new ItemData();
		// The invariant culture makes "1.5" read as one and a half whatever the device locale.
		data.cost = float.Parse(XMLUtil.GetAttribute(pUnit,COST,"0"), CultureInfo.InvariantCulture);
		data.itemType = EItem_Type_Helper.ValueOf(XMLUtil.GetAttribute(pUnit,TYPE,"GENERAL"));
		data.element = EElementsHelper.ValueOf(XMLUtil.GetAttribute(pUnit,ELEMENT,"NONE"));
		data.effect = new string[]{XMLUtil.GetAttribute(pUnit,EFFECT_1,"NONE"), XMLUtil.GetAttribute(pUnit,EFFECT_2,"NONE")};
		// The amounts line up by index with the effects above: amount[0] belongs to effect[0], and
		// amount[1] to effect[1].
		data.amount = new float[]{float.Parse(XMLUtil.GetAttribute(pUnit,AMOUNT_1,"0"), CultureInfo.InvariantCulture), float.Parse(XMLUtil.GetAttribute(pUnit,AMOUNT_2,"0"), CultureInfo.InvariantCulture)};
		return data;
	}
}
