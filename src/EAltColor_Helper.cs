/*
 * Converts between EAltColor and its names. GetValues lists the members in declaration order, and
 * ValueOf parses an exact name and throws on any other name.
 */
using System;

/// <summary>
/// Static lookups over EAltColor.
/// </summary>
public abstract class EAltColor_Helper
{
	#region Static
	protected EAltColor_Helper() { /* Nothing.*/ }

	public static EAltColor[] GetValues()
	{
		return (EAltColor[])Enum.GetValues( typeof( EAltColor ) );
	}

	public static EAltColor ValueOf( string pValue )
	{
		return ( EAltColor )Enum.Parse( typeof( EAltColor ), pValue );
	}
	#endregion
}
