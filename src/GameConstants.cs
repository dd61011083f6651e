public static class GameConstants {
	public const bool OFFLINE_MODE = false;
	public const bool TUTORIALS_ON = true;
	/// <summary>Set while the capture tutorial runs.</summary>
	public static bool TUTORIALS_CAPTURE = false;
}
