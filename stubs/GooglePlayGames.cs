// Stand-in for Google Play Games (sign-in service, plain): Activate signs the local user of
// Unity's Social in; the display name is that user's name.
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Activate() {
			Social.localUser.Authenticate(success => { });
			return Instance;
		}

		public bool IsAuthenticated() { return Social.localUser.authenticated; }

		public string GetUserDisplayName() { return Social.localUser.userName; }
	}
}

