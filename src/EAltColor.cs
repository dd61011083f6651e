/// <summary>
/// The colour variant passed when building a creo: NONE or ALT.
/// </summary>
public enum EAltColor {
	NONE,
	ALT
}
