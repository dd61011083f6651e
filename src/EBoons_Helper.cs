using UnityEngine;
using System;

/// <summary>
/// Static lookups over EBoons.
/// </summary>
public abstract class EBoons_Helper
{
	#region Static
	protected EBoons_Helper() { /* Nothing.*/ }

	public static EBoons[] GetValues()
	{
		return (EBoons[])Enum.GetValues( typeof( EBoons ) );
	}

	public static EBoons ValueOf( string pValue )
	{
		return ( EBoons )Enum.Parse( typeof( EBoons ), pValue );
	}

	/// <summary>
	/// The stronger tier when the same boon is added again, e.g. POWER on POWER gives SUPER_POWER;
	/// NONE when the pair has no stronger tier.
	/// </summary>
	public static EBoons Upgrade( EBoons pCurrent, EBoons pAdded )
	{
		if( !pCurrent.Equals( pAdded ) )
		{
			return EBoons.NONE;
		}
		switch( pCurrent )
		{
		case EBoons.POWER:		return EBoons.SUPER_POWER;
		case EBoons.SHELL:		return EBoons.HARDENED_SHELL;
		case EBoons.AGILITY:	return EBoons.HIGH_AGILITY;
		case EBoons.FOCUS:		return EBoons.DEEP_FOCUS;
		}
		return EBoons.NONE;
	}

	/// <summary>
	/// The icon is named after the boon, with the side it faces.
	/// </summary>
	public static Sprite getSprite( string pID, bool pLeft )
	{
		return AssetManager.GetInstance().GetIcon( "BOON_" + pID + ( pLeft ? "_LEFT" : "_RIGHT" ) );
	}
	#endregion
}
