/// <summary>
/// Where a stage marker sits: FIRST right, CENTER, LAST left; DESTROY removes it.
/// </summary>
public enum StageState {
	FIRST,
	CENTER,
	LAST,
	DESTROY
}
