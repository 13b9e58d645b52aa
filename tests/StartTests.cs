/*
 * Checks that starting the game loads Level1 and that SDKInit there sets its static inited flag
 * only once frames have run.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void Level1_wakes_and_starts_its_components()
		{
			SDKInit.inited = false;
			GameRun.Start();
			Assert.Equal("Level1", EngineHost.CurrentScene);
			Assert.False(SDKInit.inited);
			EngineHost.RunFrames(2);
			Assert.NotNull(GameObject.Find("SDKInit").GetComponent<SDKInit>());
			Assert.True(SDKInit.inited);
		}
	}
}
