/// <summary>
/// The number is used in formulas ((int)rarity + 1), so COMMON is 0 and PRIME 4.
/// </summary>
public enum ERarity {
	COMMON,
	UNCOMMON,
	RARE,
	ASCENDENT,
	PRIME
}
