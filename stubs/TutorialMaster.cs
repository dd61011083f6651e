// Stand-in for the TutorialMaster plug-in (plain): it holds the tutorial that is running, and
// tutorial.Stop() stops it.
namespace HardCodeLab.TutorialMaster {
	public static class tutorial {
		/// <summary>The running tutorial's number, or -1.</summary>
		public static int running = -1;

		public static void Start(int pTutorial) {
			running = pTutorial;
			UnityEngine.Debug.Log("Tutorial " + pTutorial + " started");
		}

		public static void Stop() {
			running = -1;
		}
	}
}
