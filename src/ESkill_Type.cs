/// <summary>
/// The kind of a skill; NORMAL is the zero value.
/// </summary>
public enum ESkill_Type {
	NORMAL,
	ELITE,
	HEALING
}
