/*
 * Registers the EquipmentType enum with xLua so Lua code can read its six named constants from a
 * class table and convert values with __CastFrom. __CastFrom turns a Lua integer or one of the
 * registered names into an EquipmentType pushed through the translator, and raises a Lua error
 * otherwise. The instance side is registered empty.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class EquipmentTypeWrap 
    {
	    public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// There are no instance members, so every object count is zero and EndObjectRegister
			// gets nulls.
			Utils.BeginObjectRegister(typeof(EquipmentType), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(EquipmentType), L, translator, null, null,
			    null, null, null);

		    // 7 equals the six constants plus __CastFrom.
		    Utils.BeginClassRegister(typeof(EquipmentType), L, null, 7, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "armor", EquipmentType.armor);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "engine", EquipmentType.engine);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "crane", EquipmentType.crane);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "radar", EquipmentType.radar);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "airfoil", EquipmentType.airfoil);
			// "none" is registered last here, after the five other names, and __CastFrom tests it
			// last as well.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "none", EquipmentType.none);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
		    Utils.EndClassRegister(typeof(EquipmentType), L, translator);
        }
		
		
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Any integer is cast directly, e.g. 2 becomes (EquipmentType)2 with no range
                // check.
                translator.PushEquipmentType(L, (EquipmentType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // Strings are compared with the names in registration order; the first equal name
                // decides the result.
                if(LuaAPI.xlua_is_eq_str(L, 1, "armor"))
                {
                    translator.PushEquipmentType(L, EquipmentType.armor);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "engine"))
                {
                    translator.PushEquipmentType(L, EquipmentType.engine);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "crane"))
                {
                    translator.PushEquipmentType(L, EquipmentType.crane);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "radar"))
                {
                    translator.PushEquipmentType(L, EquipmentType.radar);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "airfoil"))
                {
                    translator.PushEquipmentType(L, EquipmentType.airfoil);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "none"))
                {
                    translator.PushEquipmentType(L, EquipmentType.none);
                }
                else
                {
                    // A string outside the six names raises a Lua error.
                    return LuaAPI.luaL_error(L, "invalid string for EquipmentType!"); 
                }
            }
            else
            {
                return LuaAPI.luaL_error(L, "invalid lua type for EquipmentType! Expect number or string, got + " + lua_type);
            } 
            // One value, the pushed EquipmentType, is returned.
            return 1;
        }
	}
}
