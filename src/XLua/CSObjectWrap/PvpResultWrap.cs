/*
 * Exposes the PvpResult enum to Lua as a class table of its four named values plus a __CastFrom
 * converter. The converter turns a number or an exact name into a PvpResult and raises a Lua error
 * otherwise.
 */
using System;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class PvpResultWrap
    {
        
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(PvpResult), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(PvpResult), L, translator, null, null, null, null, null);

			// 5 equals the four names below plus __CastFrom.
			Utils.BeginClassRegister(typeof(PvpResult), L, null, 5, 0, 0);
			Utils.RegisterObject(L, translator, -4, "None", PvpResult.None);
			Utils.RegisterObject(L, translator, -4, "Win", PvpResult.Win);
			Utils.RegisterObject(L, translator, -4, "Planish", PvpResult.Planish);
			Utils.RegisterObject(L, translator, -4, "Lose", PvpResult.Lose);

			
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(PvpResult), L, translator);
        }
		
		
		
		
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(RealStatePtr L)
        {
			
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// Numbers are cast without validation, so any integer becomes a PvpResult.
				translator.PushPvpResult(L, (PvpResult)LuaAPI.xlua_tointeger(L, 1));
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
				{
					translator.PushPvpResult(L, PvpResult.None);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Win"))
				{
					translator.PushPvpResult(L, PvpResult.Win);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Planish"))
				{
					translator.PushPvpResult(L, PvpResult.Planish);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Lose"))
				{
					translator.PushPvpResult(L, PvpResult.Lose);
				}
				else
				{
					// Any other string, including "win", raises a Lua error.
					return LuaAPI.luaL_error(L, "invalid string for PvpResult!");
				}
			}
			else
			{
				// Nil and every other non-number, non-string type raise this error, whose message
				// ends with the LuaTypes name.
				return LuaAPI.luaL_error(L, "invalid lua type for PvpResult! Expect number or string, got + " + lua_type);
			}
			
            // Returns one result, the pushed value.
            return 1;
        }
		
		
		
    }
}
