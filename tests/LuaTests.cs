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
			Assert.Equal(16, lua.CalcMedal(PlaneCategory.C, PvpResult.Win, 1000, 1000));
			Assert.Equal(-16, lua.CalcMedal(PlaneCategory.C, PvpResult.Lose, 1000, 1000));
			Assert.True(lua.EnterBattlefield());
			DataMgrSingleton<LuaScriptMgr>.Inst.DoString("probe = CS.CostType.gold");
			Assert.Equal(CostType.gold, XLuaEnvManager.LuaEnvInst.Global.Get<CostType>("probe"));
			Assert.Empty(GameRun.Errors);
		}
	}
}
