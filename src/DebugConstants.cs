public static class DebugConstants {
	/// <summary>An ELocation_Type name that forces the stage background, or null.</summary>
	public static string TEST_STAGE = null;
}
