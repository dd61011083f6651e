/// <summary>
/// Restarts the game from its save.
/// </summary>
public static class ExitGame {
	/// <summary>
	/// The scene's managers read the save again, as a new start would, and the game goes on from
	/// it.
	/// </summary>
	public static void RestartGlobal() {
		SaveManager.GetInstance().InitFields();
		StageManager.GetInstance().initalizeStageData();
		GameManager.GetInstance().RestartFromSave();
		StageManager.GetInstance().RestartStage();
	}
}
