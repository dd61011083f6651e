/*
 * Maps each EItem_ID to a category, an icon and a localized description, and lists or parses the
 * enum. GetTypeCount classifies every declared ID through GetItemType, so that one switch decides
 * both a single item's category and the per-category totals. The icon and description lookups both
 * use the enum member name as text, so renaming a member changes the keys they ask for. All
 * members are static, and the protected constructor on an abstract class leaves no instance state.
 */
using UnityEngine;
using System;

public abstract class EItem_ID_Helper 
{
    #region Static
    protected EItem_ID_Helper() { /* Nothing.*/ }

	/// <summary>
	/// Enum.GetValues returns the members sorted by underlying value, and the cast to EItem_ID[]
	/// holds because the runtime array already has the enum element type.
	/// </summary>
	public static EItem_ID[] GetValues()
	{
		return (EItem_ID[])Enum.GetValues( typeof( EItem_ID ) );
	}

	/// <summary>
	/// Enum.Parse matches names case-sensitively and also accepts a numeric string. It throws
	/// ArgumentNullException for null and ArgumentException for an unmatched name, such as "book"
	/// for BOOK.
	/// </summary>
	public static EItem_ID ValueOf( string pValue )
	{
		return ( EItem_ID )Enum.Parse( typeof( EItem_ID ), pValue );
	}

	/// <summary>
	/// Counts by a full scan that classifies every enum value and compares it with pType, so the
	/// cost grows with the enum. With one value per listed case, HEALTH gives 8 from the SHEFFA_
	/// and PHOENIX_ cases. GENERAL also includes every ID the switch leaves unlisted.
	/// </summary>
	public static int GetTypeCount (EItem_Type pType)
	{
        EItem_ID[] item_Array = GetValues ();
		int Sum = 0;
		foreach (EItem_ID item in item_Array)
		{
			if( GetItemType(item).Equals(pType) )
			{
				Sum +=1;
			}			
		}
		return Sum;
	}

	/// <summary>
	/// The icon key is the member name, so HAMMER asks for "HAMMER". A value outside the declared
	/// members turns into its number instead.
	/// </summary>
	public static Sprite GetSprite (EItem_ID pID)
	{
		return AssetManager.GetInstance ().GetIcon (pID.ToString ());
	}

    /// <summary>
    /// Each ID maps to exactly one category. An ID named in no case, such as a new enum member
    /// without one, falls to the final return and is counted as GENERAL.
    /// </summary>
    public static EItem_Type GetItemType(EItem_ID pItem)
    {
        switch(pItem)
        {
            case EItem_ID.ODLARES_GLOVES:
            case EItem_ID.RUSTED_ROD:
            case EItem_ID.BAT:
            case EItem_ID.TATTERED_SHEET:
            case EItem_ID.WOODEN_PLANK:
            case EItem_ID.BOOK:
            case EItem_ID.PAPER_HAT:
            case EItem_ID.HAMMER:
            case EItem_ID.PEBBLE:
            case EItem_ID.STICK:
            case EItem_ID.COPPER_BAR:
            case EItem_ID.TORN_MAP:
            case EItem_ID.GLASSES:
            case EItem_ID.MUG:
            case EItem_ID.FEATHER:
            case EItem_ID.BELL:
            case EItem_ID.PENCIL:
            case EItem_ID.GARBAGE:
            case EItem_ID.NORMAL_GEMMA:
            case EItem_ID.SHINY_ROD:
            case EItem_ID.METAL_BAT:
            case EItem_ID.CLOTH_SHEET:
            case EItem_ID.WOODEN_SWORD:
            case EItem_ID.UNCOMMON_BOOK:
            case EItem_ID.CLOTH_HAT:
            case EItem_ID.MIGHTY_HAMMER:
            case EItem_ID.ROCK:
            case EItem_ID.WAND:
            case EItem_ID.SILVER_BAR:
            case EItem_ID.MAP:
            case EItem_ID.MYSTIC_GLASSES:
            case EItem_ID.MUG_OF_HEALTH:
            case EItem_ID.UNCOMMON_FEATHER:
            case EItem_ID.BELL_TACO:
            case EItem_ID.CRYSTAL_BAT:
            case EItem_ID.SILK_SHEET:
            case EItem_ID.SWORD:
            case EItem_ID.RARE_TOME:
            case EItem_ID.SILK_HAT:
            case EItem_ID.MAGNIFICENT_HAMMER:
            case EItem_ID.LUSTROUS_STONE:
            case EItem_ID.PHOENIX_WAND:
            case EItem_ID.GOLD_BAR:
            case EItem_ID.ATACAR_SHARD:
            case EItem_ID.ATACAR_TRINKET:
            case EItem_ID.ATACAR_RING:
            case EItem_ID.ATACAR_ARMLET:
            case EItem_ID.ATACAR_CROWN:
            case EItem_ID.NIMAH_SHARD:
            case EItem_ID.NIMAH_TRINKET:
            case EItem_ID.NIMAH_RING:
            case EItem_ID.NIMAH_ARMLET:
            case EItem_ID.NIMAH_CROWN:
            case EItem_ID.DOMINUS_GLOVES:
            case EItem_ID.GRAVARES_BELT:
            case EItem_ID.GANZOS_WRENCH:
            case EItem_ID.SALEHS_CAPE:
            case EItem_ID.ELDARES_MASK:
            case EItem_ID.REINAS_HAT:
            case EItem_ID.HAFEZS_BANDANNA:
            case EItem_ID.SKYDDAS_BRACELET:
            case EItem_ID.SOCORROS_STAFF:
            case EItem_ID.LANOSSOFT_DAMPNER:
            case EItem_ID.LANOSSOFT_AMPLIFIER:
            case EItem_ID.LANOSSOFT_TRANSFORMER:
            case EItem_ID.LANOSSOFT_RESONATOR:
            case EItem_ID.EVOCREO_STONE:
            case EItem_ID.PRIME_STONE:
            case EItem_ID.ALPHITE_RING:
            case EItem_ID.ALPHITE_RELIC:
            case EItem_ID.ALPHITE_SWORD:
            case EItem_ID.ALPHITE_LANCE:
            case EItem_ID.ALPHITE_CROWN:
            case EItem_ID.THE_HEART_OF_THE_MOUNTAIN:
            case EItem_ID.SUPPORT_CUBE:
            case EItem_ID.EXP_CUBE:
            // NONE sits in this group, so it reports EQUIPABLE and is included in
            // GetTypeCount(EQUIPABLE).
            case EItem_ID.NONE:
                return EItem_Type.EQUIPABLE;
            case EItem_ID.TAP_MODULE:
            case EItem_ID.TAP_COMPUTER:
            case EItem_ID.TAP_MACHINE:
            case EItem_ID.TAP_ROBOT:
            case EItem_ID.TAP_DESTROYER:
            case EItem_ID.MINOR_FOCUS_POTION:
            case EItem_ID.FOCUS_POTION:
            case EItem_ID.MAJOR_FOCUS_POTION:
            case EItem_ID.SUPERIOR_FOCUS_POTION:
            case EItem_ID.CONCENTRATED_FOCUS_POTION:
            case EItem_ID.TATTERED_TOME:
            case EItem_ID.LEATHER_TOME:
            case EItem_ID.ANCIENT_TOME:
            case EItem_ID.MYSTICAL_TOME:
            case EItem_ID.LEGENDARY_TOME:
            case EItem_ID.CANNON:
            case EItem_ID.DECA_CANNON:
            case EItem_ID.KILO_CANNON:
            case EItem_ID.MEGA_CANNON:
            case EItem_ID.GIGA_CANNON:
                return EItem_Type.CONSUMABLE;
            // ANCIENT_CUBE is the only case returning KEY, so GetTypeCount(KEY) counts it alone.
            case EItem_ID.ANCIENT_CUBE:
                return EItem_Type.KEY;
            case EItem_ID.SHEFFA_DROP:
            case EItem_ID.SHEFFA_VIAL:
            case EItem_ID.SHEFFA_ORB:
            case EItem_ID.SHEFFA_STARK:
            case EItem_ID.PHOENIX_DROP:
            case EItem_ID.PHOENIX_VIAL:
            case EItem_ID.PHOENIX_ORB:
            case EItem_ID.PHOENIX_STARK:
                return EItem_Type.HEALTH;
            case EItem_ID.LINK:
            case EItem_ID.DOMINUS_LINK:
            case EItem_ID.FLUX_LINK:
            case EItem_ID.PORT_LINK:
            case EItem_ID.PYRO_LINK:
            case EItem_ID.HYDRO_LINK:
            case EItem_ID.TERRA_LINK:
            case EItem_ID.ATMO_LINK:
            case EItem_ID.SHOCK_LINK:
            case EItem_ID.PLANTAE_LINK:
            case EItem_ID.PHOTON_LINK:
            case EItem_ID.VOID_LINK:
                return EItem_Type.LINK;
            // These cases return the same value as the fallback after the switch, so removing them
            // would leave every result unchanged.
            case EItem_ID.ASCENSIO_STONE:
            case EItem_ID.FIRE_GEMMA:
            case EItem_ID.WATER_GEMMA:
            case EItem_ID.EARTH_GEMMA:
            case EItem_ID.AIR_GEMMA:
            case EItem_ID.ELECTRIC_GEMMA:
            case EItem_ID.NATURE_GEMMA:
            case EItem_ID.LIGHT_GEMMA:
            case EItem_ID.DARK_GEMMA:
                return EItem_Type.GENERAL;
        }
        return EItem_Type.GENERAL;
    }

	/// <summary>
	/// String concatenation calls ToString on the enum, so the key is the prefix plus the member
	/// name; BOOK gives "Item_Descriptions/BOOK".
	/// </summary>
	public static string GetDescription(EItem_ID item)
	{
		return I2.Loc.ScriptLocalization.Get("Item_Descriptions/"+item);
	}


	#endregion
}
