/*
 * Builds the species table from the CreoData XML resource. Parse turns each creounit element into
 * a CreoData keyed by its id: rarity, the comma-separated elements and the stats come from
 * attributes, and moves, traits and evolutions come from child elements. Parse returns the parser
 * so GetCreos can be chained. getPreviousCreo walks the evolution lists of the table GameManager
 * holds, not this parser's own table, so it needs GameManager's Awake to have run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

public class CreoXmlParser{

	//Root
	private const string ROOT = "XML/CreoData";
	private const string CREO_UNIT = "creounit";
	private const string MOVE = "move";
	private const string TRAIT = "trait";
	private const string EVOLVE = "evolve";

	//Attributes
	private const string ID = "id";
	private const string RARITY = "rarity";
	private const string ELEMENTS = "elements";
	private const string STATS = "stats";
	private const string LEVEL = "level";
	private const string ELEMENT = "element";

	private Dictionary<ECreo_ID,CreoData> creoList;

	public CreoXmlParser(){
		creoList = new Dictionary<ECreo_ID,CreoData>();
	}

	public Dictionary<ECreo_ID,CreoData> GetCreos(){
		return creoList;
	}

	public CreoXmlParser Parse(){
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, loading cannot fetch external entities or DTDs.
		xmlDoc.XmlResolver = null;
		TextAsset xmlContent = (TextAsset)Resources.Load (ROOT);
		xmlDoc.LoadXml(xmlContent.text);

		foreach(XmlNode aCreoUnit in xmlDoc.GetElementsByTagName(CREO_UNIT)){
			CreoData data = new CreoData();
			data.id = ECreo_ID_Helper.ValueOf(XMLUtil.GetAttribute(aCreoUnit,ID));
			data.rarity = ERarityHelper.ValueOf(XMLUtil.GetAttribute(aCreoUnit,RARITY));
			// For example, "FIRE, WATER" splits and trims to [FIRE, WATER], and an unknown name
			// throws from Enum.Parse.
			data.elements = XMLUtil.GetAttribute(aCreoUnit,ELEMENTS).Split(',').Select(e => EElementsHelper.ValueOf(e.Trim())).ToArray();
			data.statList = XMLUtil.GetAttribute(aCreoUnit,STATS).Split(',').Select(s => int.Parse(s.Trim())).ToArray();

			foreach(XmlNode aChild in aCreoUnit.ChildNodes){
				// Whitespace and comment nodes between the children are skipped, so only elements
				// are read.
				if(aChild.NodeType != XmlNodeType.Element){
					continue;
				}
				string childId = XMLUtil.GetAttribute(aChild,ID);
				string level = XMLUtil.GetAttribute(aChild,LEVEL);
				if(aChild.Name.Equals(MOVE)){
					data.moveList.Add(int.Parse(level), EMove_ID_Helper.ValueOf(childId));
				}else if(aChild.Name.Equals(TRAIT)){
					data.creoTraits.Add(int.Parse(level), (ECreo_Traits)Enum.Parse(typeof(ECreo_Traits), childId));
				}else if(aChild.Name.Equals(EVOLVE) && level != null){
					// Level evolutions keep the order of the data file.
					data.EvolutionList.Add(int.Parse(level), ECreo_ID_Helper.ValueOf(childId));
				}else if(aChild.Name.Equals(EVOLVE)){
					data.evolutionEleList.Add(EElementsHelper.ValueOf(XMLUtil.GetAttribute(aChild,ELEMENT)), ECreo_ID_Helper.ValueOf(childId));
				}
			}
			// A repeated species id throws on Add, and so does a repeated level within one
			// species' moves or traits.
			creoList.Add(data.id, data);
		}
		return this;
	}

	/// <summary>
	/// The forms the creo evolved from, nearest first, found in the evolution lists of the loaded
	/// creo data.
	/// </summary>
	public static List<ECreo_ID> getPreviousCreo(ECreo_ID pCreo){
		// For example, if A evolves to B and B evolves to C, getPreviousCreo(C) yields [B, A].
		List<ECreo_ID> previous = new List<ECreo_ID>();
		Dictionary<ECreo_ID,CreoData> creoData = GameManager.GetInstance().creoData;
		ECreo_ID current = pCreo;
		bool found = true;
		while(found){
			found = false;
			foreach(CreoData data in creoData.Values){
				// Each pass steps back one form: it takes the first species whose level or element
				// evolutions contain the current one. A species already taken, or the starting
				// species, is skipped, so a cycle cannot loop forever. When there are several
				// parents, the dictionary's enumeration order decides which one is taken.
				if((data.EvolutionList.ContainsValue(current) || data.evolutionEleList.ContainsValue(current)) && !previous.Contains(data.id) && data.id != pCreo){
					previous.Add(data.id);
					current = data.id;
					found = true;
					break;
				}
			}
		}
		return previous;
	}
}
