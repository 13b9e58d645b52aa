// Stand-in for Prime31's Google Play Game Services plug-in: nobody is signed in here, so sign-in fails and
// nothing is shown or unlocked.
using System;

namespace Prime31
{
	public static class PlayGameServices
	{
		public static void authenticate() { GPGManager.authenticationFailedEvent?.Invoke("Not signed in"); }
		public static bool isSignedIn() { return false; }
		public static void signOut() { }
		public static GPGPlayerInfo getLocalPlayerInfo() { return null; }
		public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset) { }
		public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { }
		public static void showAchievements() { }
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { }
		public static void showLeaderboards() { }
	}

	public static class GPGManager
	{
		public static Action<string> authenticationSucceededEvent, authenticationFailedEvent;
	}

	public class GPGPlayerInfo
	{
		public string playerId;
	}

	public enum GPGToastPlacement { Top }
}
