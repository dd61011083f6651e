/// <summary>
/// The creo species. Values run 0..n-1 in this order (CreoSerializer writes the number) and NONE
/// stays last, since a summon never draws the last value.
/// </summary>
public enum ECreo_ID {
	EMBERKIT,
	BLAZEHOUND,
	PEBBLEMITE,
	MUDLURK,
	GALEWING,
	LUMIDRAKE,
	NONE
}
