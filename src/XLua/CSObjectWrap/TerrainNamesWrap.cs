/*
 * Exposes the TerrainNames enum to Lua as a class table of its six named values plus a __CastFrom
 * converter. __CastFrom maps an integer, unchecked, or an exact name string to a pushed
 * TerrainNames value and raises a Lua error otherwise.
 */
using System;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class TerrainNamesWrap
    {
        
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(TerrainNames), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(TerrainNames), L, translator, null, null, null, null, null);

			// 7 equals the six names below plus __CastFrom.
			Utils.BeginClassRegister(typeof(TerrainNames), L, null, 7, 0, 0);
			Utils.RegisterObject(L, translator, -4, "HL", TerrainNames.HL);
			Utils.RegisterObject(L, translator, -4, "HG", TerrainNames.HG);
			Utils.RegisterObject(L, translator, -4, "HM", TerrainNames.HM);
			Utils.RegisterObject(L, translator, -4, "XS", TerrainNames.XS);
			Utils.RegisterObject(L, translator, -4, "HY", TerrainNames.HY);
			Utils.RegisterObject(L, translator, -4, "DXG", TerrainNames.DXG);

			
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(TerrainNames), L, translator);
        }
		
		
		
		
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(RealStatePtr L)
        {
			
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// The cast does not validate, so any integer yields a TerrainNames value.
				translator.PushTerrainNames(L, (TerrainNames)LuaAPI.xlua_tointeger(L, 1));
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				// Strings must match a registered name exactly, with the same case and length.
				// "DX" does not match "DXG".
				if(LuaAPI.xlua_is_eq_str(L, 1, "HL"))
				{
					translator.PushTerrainNames(L, TerrainNames.HL);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "HG"))
				{
					translator.PushTerrainNames(L, TerrainNames.HG);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "HM"))
				{
					translator.PushTerrainNames(L, TerrainNames.HM);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "XS"))
				{
					translator.PushTerrainNames(L, TerrainNames.XS);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "HY"))
				{
					translator.PushTerrainNames(L, TerrainNames.HY);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "DXG"))
				{
					translator.PushTerrainNames(L, TerrainNames.DXG);
				}
				else
				{
					// An unmatched string raises a Lua error.
					return LuaAPI.luaL_error(L, "invalid string for TerrainNames!");
				}
			}
			else
			{
				// Any other argument type raises an error that names its LuaTypes value.
				return LuaAPI.luaL_error(L, "invalid lua type for TerrainNames! Expect number or string, got + " + lua_type);
			}
			
            // Returns the one value pushed above.
            return 1;
        }
		
		
		
    }
}
