using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HangarTests
	{
		[Fact]
		public void The_start_lands_in_the_hangar_on_the_first_plane_and_browsing_changes_the_plane()
		{
			Transform page = GameRun.ToHangar();
			Assert.Equal("Level2_3D", EngineHost.CurrentScene);
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Assert.Equal("C01", Han.inst.currentPlaneName);
			Assert.Equal("Trainer", GameRun.Text(page, "Name"));
			Assert.StartsWith("Class:C", GameRun.Text(page, "ClassAndType"));
			Assert.Equal(((int)PlaneState.Owner).ToString(), GameRun.Text(page, "State"));

			GameRun.Click(page, "Classes/B");
			Assert.Equal("B08", Han.inst.stand.GetChild(0).GetChild(0).name);
			Assert.Equal("Striker", GameRun.Text(page, "Name"));
			Assert.StartsWith("Class:B", GameRun.Text(page, "ClassAndType"));
			Assert.Equal(((int)PlaneState.CanBuyEarly).ToString(), GameRun.Text(page, "State"));
			Assert.Equal("Player level 2", GameRun.Text(page, "LockCondition"));
			GameRun.Click(page, "Dots/0");
			Assert.Equal("B08", Han.inst.currentPlaneName);

			for (int x = 900; x >= 300; x -= 100)
			{
				EngineHost.SetMouse(new Vector3(x, 360, 0), true);
				EngineHost.RunFrames(1);
			}
			EngineHost.SetMouse(new Vector3(300, 360, 0), false);
			EngineHost.RunFrames(2);
			Assert.Equal("C01", Han.inst.currentPlaneName);
			Assert.Equal("Trainer", GameRun.Text(page, "Name"));
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void The_close_up_shows_the_plane_detail_with_its_engine_lit_and_goes_back()
		{
			Transform page = GameRun.ToHangar();
			ParticleEmitter flame = Han.inst.stand.GetComponentInChildren<ParticleEmitter>();
			Assert.False(flame.emit);
			GameRun.Click(page, "CloseUp");
			Assert.Equal("CloseUpPage", PageController.inst.CurrentBasePage);
			Assert.Equal("C01 Trainer", GameRun.Text(GameObject.Find("CloseUpPage").transform, "Detail/PlaneName"));
			Assert.True(flame.emit);
			GameRun.Click(GameObject.Find("CloseUpPage").transform, "Back");
			Assert.Equal("MainPage", PageController.inst.CurrentBasePage);
			Assert.False(flame.emit);
			Assert.Empty(GameRun.Errors);
		}
	}
}
