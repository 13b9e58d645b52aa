/*
 * Lets Lua code use the PlaneNature enum through xLua. Its four named constants are read from a
 * class table, and __CastFrom builds a PlaneNature from a Lua integer or from one of the four
 * names as a string, raising a Lua error for anything else.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class PlaneNatureWrap 
    {
	    public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The object side stays empty because the enum has no instance members to register.
			Utils.BeginObjectRegister(typeof(PlaneNature), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(PlaneNature), L, translator, null, null,
			    null, null, null);

		    // 5 equals the four constants plus __CastFrom.
		    Utils.BeginClassRegister(typeof(PlaneNature), L, null, 5, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Agility", PlaneNature.Agility);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Attack", PlaneNature.Attack);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Defense", PlaneNature.Defense);
			// "Blance" is registered with this spelling, and __CastFrom tests the same string, so
			// Lua code must use it exactly as written.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Blance", PlaneNature.Blance);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
		    Utils.EndClassRegister(typeof(PlaneNature), L, translator);
        }
		
		
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Any integer is cast directly, e.g. 3 becomes (PlaneNature)3 with no range check.
                translator.PushPlaneNature(L, (PlaneNature)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // The four names are tried in registration order, and the first equal one is
                // pushed.
                if(LuaAPI.xlua_is_eq_str(L, 1, "Agility"))
                {
                    translator.PushPlaneNature(L, PlaneNature.Agility);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Attack"))
                {
                    translator.PushPlaneNature(L, PlaneNature.Attack);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Defense"))
                {
                    translator.PushPlaneNature(L, PlaneNature.Defense);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Blance"))
                {
                    translator.PushPlaneNature(L, PlaneNature.Blance);
                }
                else
                {
                    // A string other than the four names raises a Lua error.
                    return LuaAPI.luaL_error(L, "invalid string for PlaneNature!"); 
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for PlaneNature! Expect number or string, got + " + lua_type);
            } 
            // One value, the pushed PlaneNature, is returned to Lua.
            return 1;
        }
	}
}
