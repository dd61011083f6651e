/// <summary>
/// One member per dungeon location (ELocation_Helper's dungeon range), in the same order.
/// </summary>
public enum EDungeon {
	CARBON_LAB,
	HYDRO_LAB,
	ATMOS_LAB,
	HIDEOUT,
	ALPHITE_TOWER,
	SHADOW_HIVE_LAB
}
