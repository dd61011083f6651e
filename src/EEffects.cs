/// <summary>
/// Effect kinds; NONE is the only member, so no effect can upgrade.
/// </summary>
public enum EEffects {
	NONE
}
