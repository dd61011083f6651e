/// <summary>
/// One move as read from MoveData.xml. Each chance array holds one chance per entry of the array
/// beside it.
/// </summary>
public class MoveData {
	public EMove_ID id;
	public ESkill_Type skillType;
	public EElements element;
	public int baseDamage;
	public int recharge;
	public EConditions[] conditions;
	public float[] conditionsChance;
	public EBoons[] boons;
	public float[] boonsChance;
	public EEffects[] effects;
	public float[] effectsChance;
}
