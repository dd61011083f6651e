using UnityEngine;
using HardCodeLab.TutorialMaster;

/// <summary>
/// Starts the tutorials of the TutorialMaster plug-in.
/// </summary>
public class TutorialManager {
	private static TutorialManager instance;

	/// <summary>The tutorial whose target is highlighted, or -1.</summary>
	public int highlighted { get; private set; } = -1;

	public static TutorialManager GetInstance() {
		if (instance == null) {
			instance = new TutorialManager();
		}
		return instance;
	}

	public void StartTutorial(int pTutorial) {
		highlighted = -1;
		tutorial.Start(pTutorial);
	}

	public void HighlightGameObject() {
		highlighted = tutorial.running;
	}
}
