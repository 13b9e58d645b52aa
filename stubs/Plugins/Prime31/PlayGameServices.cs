// Stand-in for Prime31's Google Play Game Services plug-in: nobody is signed in here, so sign-in fails and
// nothing is shown or unlocked; only a run's or test's own call, PlayGameServices.signInNext(playerId), lets the
// next sign-in through as that Play Games player, who stays signed in until signed out.
using System;

namespace Prime31
{
	public static class PlayGameServices
	{
		static GPGPlayerInfo s_Next, s_Local;

		public static void signInNext(string playerId) { s_Next = new GPGPlayerInfo { playerId = playerId }; }

		public static void authenticate()
		{
			if (s_Next == null)
			{
				GPGManager.authenticationFailedEvent?.Invoke("Not signed in");
				return;
			}
			s_Local = s_Next;
			s_Next = null;
			GPGManager.authenticationSucceededEvent?.Invoke(s_Local.playerId);
		}

		public static bool isSignedIn() { return s_Local != null; }
		public static void signOut() { s_Local = null; }
		public static GPGPlayerInfo getLocalPlayerInfo() { return s_Local; }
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
