/// <summary>
/// The elements of creos and items; NONE is the item data's default.
/// </summary>
public enum EElements {
	NONE,
	NORMAL,
	FIRE,
	WATER,
	EARTH,
	AIR,
	ELECTRIC,
	NATURE,
	LIGHT,
	DARK
}
