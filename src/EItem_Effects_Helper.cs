using System;

/// <summary>
/// Static lookups over EItem_Effects; item data names its effects by these member names.
/// </summary>
public abstract class EItem_Effects_Helper
{
	#region Static
	protected EItem_Effects_Helper() { /* Nothing.*/ }

	public static EItem_Effects[] GetValues()
	{
		return (EItem_Effects[])Enum.GetValues( typeof( EItem_Effects ) );
	}

	public static EItem_Effects ValueOf( string pValue )
	{
		return ( EItem_Effects )Enum.Parse( typeof( EItem_Effects ), pValue );
	}
	#endregion
}
