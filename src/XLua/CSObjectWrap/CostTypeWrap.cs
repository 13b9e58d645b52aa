/*
 * Exposes the CostType enum to Lua through xLua. __Register leaves the instance side empty and
 * fills a class table with twenty-nine named constants and a __CastFrom converter. From Lua, a
 * value can be read as a field of that table, or built with __CastFrom from an integer or from a
 * string equal to one of the registered names. The result is pushed back through the translator
 * for this Lua state. The constant list, the string chain in __CastFrom and the class field count
 * must all be edited together, or a name will be readable as a field but rejected as a string, or
 * the reverse.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class CostTypeWrap 
    {
	    public static void __Register(RealStatePtr L)
        {
			// The translator tied to this Lua state is passed to every registration call and later
			// pushes converted values.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// There are no instance methods, getters, setters or fields, so all the counts are
			// zero and End gets null callbacks.
			Utils.BeginObjectRegister(typeof(CostType), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(CostType), L, translator, null, null,
			    null, null, null);

		    // 30 equals the twenty-nine constants plus __CastFrom; adding a member means raising
		    // it.
		    Utils.BeginClassRegister(typeof(CostType), L, null, 30, 0, 0);
			// The first three names are lower case, and Lua code has to use exactly these
			// spellings both as fields and as __CastFrom strings.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "none", CostType.none);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "gold", CostType.gold);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "diamond", CostType.diamond);
			// A1 through D3 are twelve entries in four groups of three, followed by AX and T1.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "A1", CostType.A1);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "A2", CostType.A2);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "A3", CostType.A3);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "B1", CostType.B1);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "B2", CostType.B2);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "B3", CostType.B3);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "C1", CostType.C1);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "C2", CostType.C2);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "C3", CostType.C3);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "D1", CostType.D1);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "D2", CostType.D2);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "D3", CostType.D3);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "AX", CostType.AX);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "T1", CostType.T1);
			// P1 to P8 are eight consecutive entries; adding a P9 would need a line here, a branch
			// in __CastFrom and a count of 31.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P1", CostType.P1);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P2", CostType.P2);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P3", CostType.P3);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P4", CostType.P4);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P5", CostType.P5);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P6", CostType.P6);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P7", CostType.P7);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "P8", CostType.P8);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "powerFragment", CostType.powerFragment);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "powerShard", CostType.powerShard);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "powerCrystal", CostType.powerCrystal);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "darkCrystal", CostType.darkCrystal);
			
			
			// __CastFrom is the only function in the class table, and it is registered before
			// EndClassRegister closes the table.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
		    Utils.EndClassRegister(typeof(CostType), L, translator);
        }
		
		
		
		/// <summary>
		/// Marks the static method as a native callback so it can be passed to the Lua runtime.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Only argument 1 is read; any further arguments are ignored.
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Integers are cast directly, so 12 yields (CostType)12 whether or not a name
                // above has that value.
                translator.PushCostType(L, (CostType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // Names are tried top to bottom in the same order as the registration list; "none"
                // matches on the first comparison, "darkCrystal" only on the twenty-ninth.
                if(LuaAPI.xlua_is_eq_str(L, 1, "none"))
                {
                    translator.PushCostType(L, CostType.none);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "gold"))
                {
                    translator.PushCostType(L, CostType.gold);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "diamond"))
                {
                    translator.PushCostType(L, CostType.diamond);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "A1"))
                {
                    translator.PushCostType(L, CostType.A1);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "A2"))
                {
                    translator.PushCostType(L, CostType.A2);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "A3"))
                {
                    translator.PushCostType(L, CostType.A3);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "B1"))
                {
                    translator.PushCostType(L, CostType.B1);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "B2"))
                {
                    translator.PushCostType(L, CostType.B2);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "B3"))
                {
                    translator.PushCostType(L, CostType.B3);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "C1"))
                {
                    translator.PushCostType(L, CostType.C1);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "C2"))
                {
                    translator.PushCostType(L, CostType.C2);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "C3"))
                {
                    translator.PushCostType(L, CostType.C3);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "D1"))
                {
                    translator.PushCostType(L, CostType.D1);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "D2"))
                {
                    translator.PushCostType(L, CostType.D2);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "D3"))
                {
                    translator.PushCostType(L, CostType.D3);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "AX"))
                {
                    translator.PushCostType(L, CostType.AX);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "T1"))
                {
                    translator.PushCostType(L, CostType.T1);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P1"))
                {
                    // "P1" is the eighteenth name tested, reached only after none, gold, diamond,
                    // the twelve letter-digit names, AX and T1 have all failed.
                    translator.PushCostType(L, CostType.P1);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P2"))
                {
                    translator.PushCostType(L, CostType.P2);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P3"))
                {
                    translator.PushCostType(L, CostType.P3);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P4"))
                {
                    translator.PushCostType(L, CostType.P4);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P5"))
                {
                    translator.PushCostType(L, CostType.P5);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P6"))
                {
                    translator.PushCostType(L, CostType.P6);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P7"))
                {
                    translator.PushCostType(L, CostType.P7);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "P8"))
                {
                    translator.PushCostType(L, CostType.P8);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "powerFragment"))
                {
                    translator.PushCostType(L, CostType.powerFragment);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "powerShard"))
                {
                    translator.PushCostType(L, CostType.powerShard);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "powerCrystal"))
                {
                    translator.PushCostType(L, CostType.powerCrystal);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "darkCrystal"))
                {
                    // This is the last accepted string; anything not matched by this point goes to
                    // the error below.
                    translator.PushCostType(L, CostType.darkCrystal);
                }
                else
                {
                    // A string that equals none of the twenty-nine names raises a Lua error
                    // instead of pushing a default.
                    return LuaAPI.luaL_error(L, "invalid string for CostType!"); 
                }
            }
            else
            {
                // Values that are neither numbers nor strings are rejected, and the message
                // includes their Lua type.
                return LuaAPI.luaL_error(L, "invalid lua type for CostType! Expect number or string, got + " + lua_type);
            } 
            // Exactly one value, the pushed CostType, is returned to Lua.
            return 1;
        }
	}
}
