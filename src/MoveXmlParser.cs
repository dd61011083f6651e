/*
 * Loads the move table from the XML text asset in Resources into a dictionary keyed by move id.
 * GetMoves gives an empty dictionary until Parse has run, and Parse returns the parser itself so a
 * call can chain straight to GetMoves. Each moveunit element becomes one MoveData, whose
 * condition, boon and effect children fill parallel arrays of ids and chances.
 */
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class MoveXmlParser{

	//Root
	private const string ROOT = "XML/MoveData";
	private const string MOVE_UNIT = "moveunit";
	private const string CONDITION = "condition";
	private const string BOON = "boon";
	private const string EFFECT = "effect";

	//Attributes
	private const string ID = "id";
	private const string TYPE = "type";
	private const string ELEMENT = "element";
	private const string DAMAGE = "damage";
	private const string RECHARGE = "recharge";
	private const string CHANCE = "chance";

	private Dictionary<EMove_ID,MoveData> moveList;

	public MoveXmlParser(){
		moveList = new Dictionary<EMove_ID,MoveData>();
	}

	public Dictionary<EMove_ID,MoveData> GetMoves(){
		return moveList;
	}

	public MoveXmlParser Parse(){
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, external resources named in the document, such as a DTD, are not
		// fetched.
		xmlDoc.XmlResolver = null;
		// If the asset is missing, this cast gives null and the next line throws.
		TextAsset xmlContent = (TextAsset)Resources.Load (ROOT);
		xmlDoc.LoadXml(xmlContent.text);

		// Matches moveunit elements at any depth, not only direct children of the root.
		foreach(XmlNode aMoveUnit in xmlDoc.GetElementsByTagName(MOVE_UNIT)){
			MoveData data = new MoveData();
			data.id = EMove_ID_Helper.ValueOf(XMLUtil.GetAttribute(aMoveUnit,ID));
			// Missing attributes fall back to type and element NORMAL, damage 0 and recharge 1.
			data.skillType = ESkill_Type_Helper.ValueOf(XMLUtil.GetAttribute(aMoveUnit,TYPE,"NORMAL"));
			data.element = EElementsHelper.ValueOf(XMLUtil.GetAttribute(aMoveUnit,ELEMENT,"NORMAL"));
			data.baseDamage = int.Parse(XMLUtil.GetAttribute(aMoveUnit,DAMAGE,"0"));
			data.recharge = int.Parse(XMLUtil.GetAttribute(aMoveUnit,RECHARGE,"1"));

			List<EConditions> conditions = new List<EConditions>();
			List<float> conditionsChance = new List<float>();
			List<EBoons> boons = new List<EBoons>();
			List<float> boonsChance = new List<float>();
			List<EEffects> effects = new List<EEffects>();
			List<float> effectsChance = new List<float>();
			foreach(XmlNode aChild in aMoveUnit.ChildNodes){
				// Skips text, whitespace and comment nodes so only child elements are read.
				if(aChild.NodeType != XmlNodeType.Element){
					continue;
				}
				string childId = XMLUtil.GetAttribute(aChild,ID);
				// Parsed with the invariant culture, so "0.5" means the same on any device locale;
				// a missing chance counts as 1.
				float chance = float.Parse(XMLUtil.GetAttribute(aChild,CHANCE,"1"), CultureInfo.InvariantCulture);
				if(aChild.Name.Equals(CONDITION)){
					conditions.Add(EConditions_Helper.ValueOf(childId));
					conditionsChance.Add(chance);
				}else if(aChild.Name.Equals(BOON)){
					boons.Add(EBoons_Helper.ValueOf(childId));
					boonsChance.Add(chance);
				}else if(aChild.Name.Equals(EFFECT)){
					// Effects are parsed by exact, case-sensitive enum name rather than through a
					// helper, and an unknown name throws.
					effects.Add((EEffects)System.Enum.Parse(typeof(EEffects), childId));
					effectsChance.Add(chance);
				}
			}
			data.conditions = conditions.ToArray();
			data.conditionsChance = conditionsChance.ToArray();
			data.boons = boons.ToArray();
			data.boonsChance = boonsChance.ToArray();
			data.effects = effects.ToArray();
			data.effectsChance = effectsChance.ToArray();
			// Add throws on a duplicate id, so a second Parse on the same parser fails on its
			// first move.
			moveList.Add(data.id, data);
		}
		return this;
	}
}
