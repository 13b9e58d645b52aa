/*
 * Exposes the TeamPvpChestState enum nested in TeamChatModel to Lua. Its five values go into a
 * class table under their exact member names, together with a __CastFrom converter. The converter
 * turns an integer or one of those names into a pushed state and raises a Lua error for anything
 * else.
 */
using System;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class TeamChatModelTeamPvpChestStateWrap
    {
        
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(TeamChatModel.TeamPvpChestState), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(TeamChatModel.TeamPvpChestState), L, translator, null, null, null, null, null);

			// 6 equals the five state names below plus __CastFrom.
			Utils.BeginClassRegister(typeof(TeamChatModel.TeamPvpChestState), L, null, 6, 0, 0);
			Utils.RegisterObject(L, translator, -4, "None", TeamChatModel.TeamPvpChestState.None);
			// Lua code must use the member names exactly as registered here, because __CastFrom
			// compares strings byte for byte.
			Utils.RegisterObject(L, translator, -4, "Open_CannotPaticipate", TeamChatModel.TeamPvpChestState.Open_CannotPaticipate);
			Utils.RegisterObject(L, translator, -4, "Open_CanPaticipate", TeamChatModel.TeamPvpChestState.Open_CanPaticipate);
			Utils.RegisterObject(L, translator, -4, "WaitForRecieve", TeamChatModel.TeamPvpChestState.WaitForRecieve);
			Utils.RegisterObject(L, translator, -4, "WaitForNextOpen", TeamChatModel.TeamPvpChestState.WaitForNextOpen);

			
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(TeamChatModel.TeamPvpChestState), L, translator);
        }
		
		
		
		
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(RealStatePtr L)
        {
			
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// The integer is cast straight to the nested enum with no range check.
				translator.PushTeamChatModelTeamPvpChestState(L, (TeamChatModel.TeamPvpChestState)LuaAPI.xlua_tointeger(L, 1));
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				// Each literal is tried in turn, and the first exact match pushes its state. Any
				// other spelling or casing falls to the error below.
				if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
				{
					translator.PushTeamChatModelTeamPvpChestState(L, TeamChatModel.TeamPvpChestState.None);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Open_CannotPaticipate"))
				{
					translator.PushTeamChatModelTeamPvpChestState(L, TeamChatModel.TeamPvpChestState.Open_CannotPaticipate);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Open_CanPaticipate"))
				{
					translator.PushTeamChatModelTeamPvpChestState(L, TeamChatModel.TeamPvpChestState.Open_CanPaticipate);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "WaitForRecieve"))
				{
					translator.PushTeamChatModelTeamPvpChestState(L, TeamChatModel.TeamPvpChestState.WaitForRecieve);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "WaitForNextOpen"))
				{
					translator.PushTeamChatModelTeamPvpChestState(L, TeamChatModel.TeamPvpChestState.WaitForNextOpen);
				}
				else
				{
					// An unknown state name raises a Lua error.
					return LuaAPI.luaL_error(L, "invalid string for TeamChatModel.TeamPvpChestState!");
				}
			}
			else
			{
				// Any non-number, non-string argument ends here, and its LuaTypes name is appended
				// to the message.
				return LuaAPI.luaL_error(L, "invalid lua type for TeamChatModel.TeamPvpChestState! Expect number or string, got + " + lua_type);
			}
			
            // Returns one result: the state pushed above.
            return 1;
        }
		
		
		
    }
}
