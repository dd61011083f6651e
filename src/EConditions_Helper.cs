using UnityEngine;
using System;

/// <summary>
/// Static lookups over EConditions.
/// </summary>
public abstract class EConditions_Helper
{
	#region Static
	protected EConditions_Helper() { /* Nothing.*/ }

	public static EConditions[] GetValues()
	{
		return (EConditions[])Enum.GetValues( typeof( EConditions ) );
	}

	public static EConditions ValueOf( string pValue )
	{
		return ( EConditions )Enum.Parse( typeof( EConditions ), pValue );
	}

	/// <summary>
	/// The stronger tier when the same condition is added again, e.g. BURNED on BURNED gives
	/// BADLY_BURNED; NONE when the pair has no stronger tier.
	/// </summary>
	public static EConditions Upgrade( EConditions pCurrent, EConditions pAdded )
	{
		if( !pCurrent.Equals( pAdded ) )
		{
			return EConditions.NONE;
		}
		switch( pCurrent )
		{
		case EConditions.BURNED:	return EConditions.BADLY_BURNED;
		case EConditions.POISONED:	return EConditions.BADLY_POISONED;
		case EConditions.BLEEDING:	return EConditions.BADLY_BLEEDING;
		}
		return EConditions.NONE;
	}

	/// <summary>
	/// The icon is named after the condition, with the side it faces.
	/// </summary>
	public static Sprite getSprite( string pID, bool pLeft )
	{
		return AssetManager.GetInstance().GetIcon( "CONDITION_" + pID + ( pLeft ? "_LEFT" : "_RIGHT" ) );
	}
	#endregion
}
