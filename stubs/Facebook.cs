// Stand-in for the Facebook SDK (sign-in service, plain): Init succeeds and app activations are
// recorded.
namespace Facebook.Unity {
	public delegate void InitDelegate();

	public static class FB {
		public static bool IsInitialized { get; private set; }
		public static int Activations { get; private set; }

		public static void Init(InitDelegate onInitComplete = null) {
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() {
			Activations++;
			UnityEngine.Debug.Log("Facebook: app activated");
		}
	}
}
