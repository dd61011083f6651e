using System;

/// <summary>
/// Static lookups over EEffects.
/// </summary>
public abstract class EEffects_Helper
{
	#region Static
	protected EEffects_Helper() { /* Nothing.*/ }

	public static EEffects[] GetValues()
	{
		return (EEffects[])Enum.GetValues( typeof( EEffects ) );
	}

	/// <summary>
	/// No effect has a stronger tier, so this is always NONE.
	/// </summary>
	public static EEffects Upgrade( EEffects pCurrent, EEffects pAdded )
	{
		return EEffects.NONE;
	}
	#endregion
}
