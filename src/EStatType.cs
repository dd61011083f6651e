/// <summary>
/// Stat indexes for Creo.GetStat. Kept as int constants rather than an enum because GetStat takes
/// the index as an int.
/// </summary>
public class EStatType {
	public const int HEALTH = 0;
	public const int POWER = 1;
	public const int MAGIC = 2;
	public const int TENACITY = 3;
	public const int DEFENSE = 4;
}
