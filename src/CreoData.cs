using System.Collections.Generic;

/// <summary>
/// One species as read from CreoData.xml.
/// </summary>
public class CreoData {
	public ECreo_ID id;
	public ERarity rarity;
	public EElements[] elements;
	/// <summary>Base stats in EStatType order, as shares of 100.</summary>
	public int[] statList;
	/// <summary>The move learnt at each level.</summary>
	public Dictionary<int, EMove_ID> moveList = new Dictionary<int, EMove_ID>();
	/// <summary>The trait learnt at each level.</summary>
	public SortedDictionary<int, ECreo_Traits> creoTraits = new SortedDictionary<int, ECreo_Traits>();
	/// <summary>Evolutions by level, in the order the data lists them.</summary>
	public Dictionary<int, ECreo_ID> EvolutionList = new Dictionary<int, ECreo_ID>();
	/// <summary>Evolutions by the element the creo leans to most.</summary>
	public Dictionary<EElements, ECreo_ID> evolutionEleList = new Dictionary<EElements, ECreo_ID>();
}
