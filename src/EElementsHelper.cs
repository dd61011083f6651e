/*
 * Lists every EElements member, NONE first, and parses the exact names the XML parsers read; an
 * unknown name makes ValueOf throw.
 */
using System;

/// <summary>
/// Static lookups over EElements.
/// </summary>
public abstract class EElementsHelper
{
	#region Static
	protected EElementsHelper() { /* Nothing.*/ }

	public static EElements[] GetValues()
	{
		return (EElements[])Enum.GetValues( typeof( EElements ) );
	}

	public static EElements ValueOf( string pValue )
	{
		return ( EElements )Enum.Parse( typeof( EElements ), pValue );
	}
	#endregion
}
