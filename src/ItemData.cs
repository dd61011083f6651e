/// <summary>
/// One item or shop entry as read from ItemData.xml: its cost, category, element and two effect
/// slots, each an EItem_Effects name (or a number for links) with its amount.
/// </summary>
public class ItemData {
	public float cost;
	public EItem_Type itemType;
	public EElements element;
	public string[] effect;
	public float[] amount;
}
