/*
 * Loads skill definitions from an XML text asset in Resources into a dictionary keyed by skill id.
 * For each skillunit element, parseSkillUnit copies the attributes into the parser's fields, the
 * prereq children are gathered, and createSkill builds a SkillData from those fields. Because the
 * fields carry one unit between those calls, the calls must stay in that order. Parse returns the
 * parser so GetSkills can be chained after it.
 */
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

public class SkillXmlParser{
	
	
	//Root
	private const bool DEBUG = true;
	private const string ROOT = "XML/SkillData";
	private const string SKILL_UNIT = "skillunit";
	private const string PREREQUSITE = "prereq";
	
	//Attributes
	private const string ID = "id";
	private const string TYPE = "type";
	private const string EFFECT = "effect";
	private const string AMOUNT = "amount";
	private const string DURATION = "duration";
	private const string SCALE = "scale";
	private const string COST = "cost";
	private const string MAX_LVL = "maxlvl";
	private const string GROWTH = "growth";
	
	//Skill data properties
	private Dictionary<EPlayer_Skills,SkillData> skillList;
	private EPlayer_Skills id;
	private string effect;
	private float scale;
	private float growth;
	private float amount;
	private int cost;
	private int maxLvl;
	private List<EPlayer_Skills> prereqs;

	
	public SkillXmlParser(){
		skillList = new Dictionary<EPlayer_Skills,SkillData>();
		prereqs = new List<EPlayer_Skills>();
	}
	
	public Dictionary<EPlayer_Skills,SkillData> GetSkills(){
		return skillList;
	}
	
	public SkillXmlParser Parse(){
		//Turn the XML to string and load the XML file
		XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
		// With no resolver, external resources referenced by the XML are not fetched.
		xmlDoc.XmlResolver = null;
		TextAsset xmlContent = (TextAsset)Resources.Load (ROOT);
		xmlDoc.LoadXml(xmlContent.text);
				
		// Matches skillunit elements at any depth of the document.
		XmlNodeList skilllist = xmlDoc.GetElementsByTagName(SKILL_UNIT);
		foreach(XmlNode aSkillUnit in skilllist){
			parseSkillUnit(aSkillUnit);
			
			//Parse for prerequsite
			prereqs = new List<EPlayer_Skills>();
			// Searches only inside the current unit.
			XmlNodeList prereqlist = ((XmlElement)aSkillUnit).GetElementsByTagName(PREREQUSITE);
			foreach(XmlNode prereq in prereqlist){
				prereqs.Add(EPlayer_Skills_Helper.ValueOf(XMLUtil.GetAttribute(prereq,ID)));
			}
			
			createSkill();
		}
		return this;
		
	}
	
		
	private void parseSkillUnit(XmlNode pUnit){
		// The id has no default value, unlike the attributes below.
		id = EPlayer_Skills_Helper.ValueOf(XMLUtil.GetAttribute(pUnit,ID));
		// Missing attributes default to cost 0, scale 1, amount 0, max level 10 and growth 1.
		cost = int.Parse(XMLUtil.GetAttribute(pUnit,COST,"0"));
		effect = XMLUtil.GetAttribute(pUnit,EFFECT);
		// Floats are parsed with the invariant culture, so "1.5" reads as 1.5 on any system
		// locale.
		scale = float.Parse(XMLUtil.GetAttribute(pUnit,SCALE,"1"), CultureInfo.InvariantCulture);
		amount = float.Parse(XMLUtil.GetAttribute(pUnit,AMOUNT,"0"), CultureInfo.InvariantCulture);
		maxLvl = int.Parse(XMLUtil.GetAttribute(pUnit,MAX_LVL,"10"));
		growth = float.Parse(XMLUtil.GetAttribute(pUnit,GROWTH,"1"), CultureInfo.InvariantCulture);
	}
	
	private void createSkill(){
		// Dictionary.Add throws on a repeated id, so a duplicate skill id in the XML, or a second
		// Parse call, fails here.
		skillList.Add(id,new SkillData(id,cost,maxLvl,effect,amount,growth,scale,prereqs));
	}
}
