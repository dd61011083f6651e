/*
 * Turns an ELocation_Type into two strings, a music tag and a stage icon name, alongside the usual
 * enum listing and parsing. The two mappings are independent switches, so types that share one
 * string can differ in the other. GRASS and DRY_GRASS share the icon "Grass" but get the music
 * tags "plantae" and "atmos". A new type needs a case in both switches, or it gets each switch's
 * fallback.
 */
using UnityEngine;
using System;

public abstract class ELocation_Type_Helper 
{
	#region Static
	protected ELocation_Type_Helper() { /* Nothing.*/ }

	public static ELocation_Type[] GetValues()
	{
		return (ELocation_Type[])Enum.GetValues( typeof( ELocation_Type ) );
	}

	/// <summary>
	/// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not in
	/// ELocation_Type.
	/// </summary>
	public static ELocation_Type ValueOf( string pValue )
	{
		return ( ELocation_Type )Enum.Parse( typeof( ELocation_Type ), pValue );
	}

	/// <summary>
	/// Several types share each tag; LARGO_BRIDGE, WATER_CAVE and ARENA_WATER all give "hydro". A
	/// type with no case gets "plantae", the same as GRASS. Every type that
	/// ELocation_Helper.GetLocationType can return has a case here and in GetStageIcon, so both
	/// fallbacks are reached only for other types.
	/// </summary>
	public static string GetMusicTag(ELocation_Type pLocation)
	{
		switch (pLocation)
		{
		case ELocation_Type.GRASS:				return "plantae";
		case ELocation_Type.FOREST:				return "plantae";
		case ELocation_Type.LARGO_BRIDGE:		return "hydro"; 
		case ELocation_Type.WATER_CAVE:			return "hydro"; 
		case ELocation_Type.KORT_BRIDGE:		return "hydro";
		case ELocation_Type.SKY:				return "hydro";
		case ELocation_Type.WATER_BRIDGE:		return "hydro"; 
		case ELocation_Type.VOLCANIC_GRASS:		return "mantale";
		case ELocation_Type.VOLCANO:			return "mantale";
		case ELocation_Type.DRY_GRASS:			return "atmos";
		case ELocation_Type.MOUNTAIN:			return "atmos";
		case ELocation_Type.EARTH_CAVE:			return "carbon";
		case ELocation_Type.STONE_CAVE:			return "carbon";
		case ELocation_Type.SH_TILE:			return "muerte";
		case ELocation_Type.TILE:				return "metro";
		case ELocation_Type.ARENA_GRASS:		return "plantae";
		case ELocation_Type.ARENA_EARTH:		return "carbon";
		case ELocation_Type.ARENA_ELECTRIC:		return "metro";
		case ELocation_Type.ARENA_WATER:		return "hydro";
		case ELocation_Type.ARENA_AIR:			return "atmos";
		case ELocation_Type.ARENA_FIRE:			return "mantale";
		case ELocation_Type.ARENA_COLISEUM:		return "fortuna";
		case ELocation_Type.ALPHITE_TOWER:		return "muerte";
		}
		return "plantae";
	}

	/// <summary>
	/// Each listed type gets its own string except two pairs: GRASS and DRY_GRASS share "Grass",
	/// and VOLCANIC_GRASS and VOLCANO share "Vulcano". Types with no case get "Icons".
	/// </summary>
	public static string GetStageIcon(ELocation_Type pLocation)
	{
		switch (pLocation) 
		{
		case ELocation_Type.GRASS:				return "Grass";
		case ELocation_Type.DRY_GRASS:			return "Grass";
		case ELocation_Type.FOREST:				return "Forrest";
		case ELocation_Type.VOLCANIC_GRASS:		return "Vulcano";
		case ELocation_Type.VOLCANO:			return "Vulcano";
		case ELocation_Type.WATER_CAVE:			return "Cave_Water"; 
		case ELocation_Type.EARTH_CAVE:			return "Cave_Earth"; 
		case ELocation_Type.STONE_CAVE:			return "Cave_Stone"; 
		case ELocation_Type.SKY:				return "Cloud"; 
		case ELocation_Type.MOUNTAIN:			return "Mountain";
		case ELocation_Type.LARGO_BRIDGE:		return "Bridge_A"; 
		case ELocation_Type.KORT_BRIDGE:		return "Bridge_B";
		case ELocation_Type.WATER_BRIDGE:		return "Bridge_C"; 
		case ELocation_Type.TILE:				return "Inside_lab";
		case ELocation_Type.ARENA_GRASS:		return "Arena_Nature";
		case ELocation_Type.ARENA_WATER:		return "Arena_Water";
		case ELocation_Type.ARENA_ELECTRIC:		return "Arena_Electro";
		case ELocation_Type.ARENA_FIRE:			return "Arena_Fire";
		case ELocation_Type.ARENA_AIR:			return "Arena_Air";
		case ELocation_Type.ARENA_EARTH:		return "Arena_Earth";
		case ELocation_Type.ARENA_COLISEUM:		return "Arena_Coliseum";
		case ELocation_Type.SH_TILE:			return "Shadow_Hive";
		case ELocation_Type.ALPHITE_TOWER:		return "Alphite";
		}
		return "Icons";
	}
	
	#endregion
}
