/// <summary>
/// The two ways a creo evolves: by level or by element.
/// </summary>
public enum EEvolution_Type {
	LEVEL,
	ELEMENT
}
