/*
 * Lists and parses EItem_Type values; GetValues returns an untyped Array, so callers must cast its
 * elements.
 */
using UnityEngine;
using System;

public abstract class EItem_Type_Helper 
{
	#region Static
	protected EItem_Type_Helper() { /* Nothing.*/ }

	public static Array GetValues()
	{
		return Enum.GetValues( typeof( EItem_Type ) );
	}

	public static EItem_Type ValueOf( string pValue )
	{
		return ( EItem_Type )Enum.Parse( typeof( EItem_Type ), pValue );
	}
	#endregion
}
