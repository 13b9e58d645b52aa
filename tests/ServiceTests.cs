/*
 * Checks that, in the hangar, sign-in reports failure after two frames, leaves no signed-in state
 * or user id, and that no video ad is available.
 */
using Xunit;

namespace Tests
{
	public class ServiceTests
	{
		[Fact]
		public void Sign_in_is_refused_and_no_video_ad_is_ready()
		{
			GameRun.ToHangar();
			bool? signedIn = null;
			Singleton<SocialManager>.inst.Authenticate((ok, id) => signedIn = ok);
			UnityEngine.EngineHost.RunFrames(2);
			Assert.False(signedIn);
			Assert.False(Singleton<SocialManager>.inst.Authed());
			Assert.Equal(string.Empty, Singleton<SocialManager>.inst.GetUserId());
			Assert.False(MonoSingleton<VideoAd>.inst.VideoAvailable);
		}
	}
}
