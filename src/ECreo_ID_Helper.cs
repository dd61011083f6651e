using UnityEngine;
using System;

/// <summary>
/// Static lookups over ECreo_ID.
/// </summary>
public abstract class ECreo_ID_Helper
{
	#region Static
	protected ECreo_ID_Helper() { /* Nothing.*/ }

	public static ECreo_ID[] GetValues()
	{
		return (ECreo_ID[])Enum.GetValues( typeof( ECreo_ID ) );
	}

	public static ECreo_ID ValueOf( string pValue )
	{
		return ( ECreo_ID )Enum.Parse( typeof( ECreo_ID ), pValue );
	}

	/// <summary>
	/// The animation frames of a creo, from the Creos folder of the resources.
	/// </summary>
	public static Sprite[] LoadAllSprites( string pID )
	{
		return Resources.LoadAll<Sprite>( "Creos/" + pID );
	}
	#endregion
}
