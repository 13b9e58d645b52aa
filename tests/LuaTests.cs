/*
 * Checks the game's use of Lua through xLua. The game's Lua functions return medal values, and Lua
 * reaches C# enums through CS. A hotfix script in ConfigFile replaces a page's method until the
 * shipped script is put back and read again.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LuaTests
	{
		[Fact]
		public void The_game_calls_its_Lua_functions_and_Lua_reaches_the_wrapped_classes()
		{
			GameRun.ToHangar();
			LuaFuncMgr lua = DataMgrSingleton<LuaScriptMgr>.Inst.FuncMgr;
			// With both ratings at 1000, a class C win gives 16 and a loss takes 16.
			Assert.Equal(16, lua.CalcMedal(PlaneCategory.C, PvpResult.Win, 1000, 1000));
			Assert.Equal(-16, lua.CalcMedal(PlaneCategory.C, PvpResult.Lose, 1000, 1000));
			Assert.True(lua.EnterBattlefield());
			// Sets a Lua global from a C# enum and reads it back as that enum.
			DataMgrSingleton<LuaScriptMgr>.Inst.DoString("probe = CS.CostType.gold");
			Assert.Equal(CostType.gold, XLuaEnvManager.LuaEnvInst.Global.Get<CostType>("probe"));
			Assert.Empty(GameRun.Errors);
		}

		// A new process reads the config files and Lua scripts again (the test run reads them once).
		static void ReadConfigAnew()
		{
			typeof(Level1).GetField("configLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		}

		static string UpgradePageTitle(Transform main)
		{
			GameRun.Click(main, "Blueprint");
			GameRun.Click(GameObject.Find("BlueprintPage").transform, "ScrollView/Table/Grid_OwnedPlane/0/Tap");
			return GameRun.Text(GameObject.Find("UpgradePlanePage").transform, "Title");
		}

		[Fact]
		public void The_versions_hotfix_script_replaces_a_method_of_a_page_and_the_shipped_one_changes_nothing()
		{
			string script = Path.Combine(Application.dataPath, "ConfigFile", "luaScript_hotfix_Android_1_5_2.txt");
			string shipped = File.ReadAllText(script);
			// The finally block puts the shipped script back even if the start or an assertion
			// fails, since later runs read the same file.
			try
			{
				ReadConfigAnew();
				// The replacement sets the title from the plane's code, so C01's page reads Fixed
				// C01.
				File.WriteAllText(script, "xlua.hotfix(CS.UpgradePlanePage, 'RefreshPage', function(self) self.model.Title = 'Fixed ' .. self.planeCode end)");
				Assert.Equal("Fixed C01", UpgradePageTitle(GameRun.ToHangar()));
			}
			finally
			{
				File.WriteAllText(script, shipped);
			}
			// After the restore, a restart on the same saved data must read the shipped script
			// again and show the page's own title.
			ReadConfigAnew();
			Assert.Equal("Upgrade plane", UpgradePageTitle(GameRun.Restart()));
			Assert.Empty(GameRun.Errors);
		}
	}
}
