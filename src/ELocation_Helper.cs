/*
 * Lists and parses ELocation values, maps each location to an ELocation_Type, and fixes three
 * hard-coded, inclusive stage index ranges: normal 0–19, challenge 20–26 and dungeon 27–32. Each
 * count method derives its size from the matching first and last index, so only the bounds ever
 * need editing. The ranges abut with no gap or overlap, so moving one bound means moving the
 * neighbouring range's bound too.
 */
using UnityEngine;
using System;

public abstract class ELocation_Helper 
{
	#region Static
	protected ELocation_Helper() { /* Nothing.*/ }
	
	public static ELocation[] GetValues()
	{
		return (ELocation[])Enum.GetValues( typeof( ELocation ) );
	}
	
	/// <summary>
	/// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not an
	/// ELocation member.
	/// </summary>
	public static ELocation ValueOf( string pValue )
	{
		return ( ELocation )Enum.Parse( typeof( ELocation ), pValue );
	}

    /**
     * Get's the index number of the first stage of normal stages
     */
    public static int GetFirstNormalStageIndex()
    {
        return 0;
    }

	public static int GetLastNormalStageIndex()
	{
		return 19;
	}

	/// <summary>
	/// Inclusive count: 19 - 0 + 1 = 20 normal stages.
	/// </summary>
	public static int GetNormalStageCount()
	{
		return GetLastNormalStageIndex() - GetFirstNormalStageIndex() + 1;
	}

	/// <summary>
	/// Starts one past the last normal index (19), which keeps the ranges contiguous.
	/// </summary>
	public static int GetFirstChallengeStageIndex()
	{
		return 20;
	}
	
	public static int GetLastChallengeStageIndex()
	{
		return 26;
	}

	/// <summary>
	/// 26 - 20 + 1 = 7 challenge stages.
	/// </summary>
	public static int GetChallengeStageCount()
	{
		return GetLastChallengeStageIndex() - GetFirstChallengeStageIndex() + 1;
	}

	/// <summary>
	/// Starts one past the last challenge index (26).
	/// </summary>
	public static int GetFirstDungeonStageIndex()
	{
		return 27;
	}
	
	public static int GetLastDungeonStageIndex()
	{
		return 32;
	}

	/// <summary>
	/// 32 - 27 + 1 = 6 dungeon stages. Together the three ranges cover indices 0 through 32, 33
	/// stages in all.
	/// </summary>
	public static int GetDungeonStageCount()
	{
		return GetLastDungeonStageIndex() - GetFirstDungeonStageIndex() + 1;
	}


	/// <summary>
	/// Every case returns at once. A location with no case falls through to GRASS, the same type
	/// TRAIL_01 gets. The cases appear in runs of 20, 7 and 6, the same sizes as the normal,
	/// challenge and dungeon ranges above.
	/// </summary>
	public static ELocation_Type GetLocationType(ELocation pStage)
	{
		switch (pStage) 
		{
		case ELocation.TRAIL_01:					return ELocation_Type.GRASS;
		case ELocation.FIFTY_ACRE_WOODS:			return ELocation_Type.FOREST;
		case ELocation.LARGO_BRIDGE:				return ELocation_Type.LARGO_BRIDGE;
		case ELocation.KORT_BRIDGE:					return ELocation_Type.KORT_BRIDGE;
		case ELocation.TRAIL_10:					return ELocation_Type.GRASS;
		case ELocation.TRAIL_12:					return ELocation_Type.DRY_GRASS;
		case ELocation.SUM_TUNNEL_1:				return ELocation_Type.EARTH_CAVE;
		case ELocation.TRAIL_15:					return ELocation_Type.DRY_GRASS;
		case ELocation.ROUH_CEMETERY:				return ELocation_Type.DRY_GRASS;
		case ELocation.TUNNEL_1:					return ELocation_Type.EARTH_CAVE;
		case ELocation.CAVE_OF_WONDERS_1:			return ELocation_Type.STONE_CAVE;
		case ELocation.ZENITH_PARK_1:				return ELocation_Type.GRASS;
		case ELocation.FARLIG_VOLCANO_1:			return ELocation_Type.VOLCANO;
		case ELocation.TRAIL_21:					return ELocation_Type.VOLCANIC_GRASS;
		case ELocation.CAVE_OF_THE_WINDS_1:			return ELocation_Type.MOUNTAIN;
		case ELocation.TRAIL_23:					return ELocation_Type.DRY_GRASS;
		case ELocation.TRAIL_24:					return ELocation_Type.WATER_BRIDGE; 
		case ELocation.TREASURE_ISLAND_1:			return ELocation_Type.WATER_CAVE;
		case ELocation.KOPPLA_CAVE_1:				return ELocation_Type.EARTH_CAVE;
		case ELocation.SHADOWHIVE_1:				return ELocation_Type.SH_TILE;
		case ELocation.PLANTAE_ARENA:				return ELocation_Type.ARENA_GRASS;	
		case ELocation.CARBON_ARENA:				return ELocation_Type.ARENA_EARTH;	
		case ELocation.ELECTRON_ARENA:				return ELocation_Type.ARENA_ELECTRIC;	
		case ELocation.HYDRO_ARENA:					return ELocation_Type.ARENA_WATER;	
		case ELocation.MANTLE_ARENA:				return ELocation_Type.ARENA_FIRE;
		case ELocation.ATMOS_ARENA:					return ELocation_Type.ARENA_AIR;
		case ELocation.COLISEUM:					return ELocation_Type.ARENA_COLISEUM;
		case ELocation.CARBON_LAB:					return ELocation_Type.TILE;
		case ELocation.HYDRO_LAB:					return ELocation_Type.TILE;
		case ELocation.ATMOS_LAB:					return ELocation_Type.TILE;
		case ELocation.HIDEOUT:						return ELocation_Type.SH_TILE;
		case ELocation.ALPHITE_TOWER:				return ELocation_Type.ALPHITE_TOWER;
		case ELocation.SHADOW_HIVE_LAB:				return ELocation_Type.SH_TILE;
		}
		return ELocation_Type.GRASS;
	}
	
	#endregion
}
