/*
 * Makes the CostCategory enum usable from Lua through xLua. __Register gives the type an empty
 * instance side and a class table holding the seven named constants and a __CastFrom function.
 * __CastFrom takes a Lua number or one of those same names as a string, pushes the matching
 * CostCategory onto the Lua stack, and raises a Lua error for any other input. The names in both
 * methods and the count passed to BeginClassRegister have to be changed together.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class CostCategoryWrap 
    {
	    public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The object side gets zero methods, getters, setters and fields because the enum has
			// no instance members to expose, so Begin and End are called back to back with null
			// callbacks.
			Utils.BeginObjectRegister(typeof(CostCategory), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(CostCategory), L, translator, null, null,
			    null, null, null);

		    // The 8 equals the seven RegisterObject entries plus __CastFrom; change it whenever an
		    // entry is added or removed.
		    Utils.BeginClassRegister(typeof(CostCategory), L, null, 8, 0, 0);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", CostCategory.None);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Gold", CostCategory.Gold);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Diamond", CostCategory.Diamond);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Parts", CostCategory.Parts);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Chip", CostCategory.Chip);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MysteriousMat", CostCategory.MysteriousMat);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "PrototypeModules", CostCategory.PrototypeModules);
			
			
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
		    Utils.EndClassRegister(typeof(CostCategory), L, translator);
        }
		
		
		
		/// <summary>
		/// Marks the static method as a native callback so it can be handed to the Lua runtime.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // Any integer is cast straight to the enum, so 5 yields (CostCategory)5 without
                // being checked against the names registered above.
                translator.PushCostCategory(L, (CostCategory)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // Strings are compared with each name in registration order, so only these seven
                // spellings are accepted.
                if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
                {
                    translator.PushCostCategory(L, CostCategory.None);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Gold"))
                {
                    translator.PushCostCategory(L, CostCategory.Gold);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Diamond"))
                {
                    translator.PushCostCategory(L, CostCategory.Diamond);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Parts"))
                {
                    translator.PushCostCategory(L, CostCategory.Parts);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Chip"))
                {
                    translator.PushCostCategory(L, CostCategory.Chip);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MysteriousMat"))
                {
                    translator.PushCostCategory(L, CostCategory.MysteriousMat);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "PrototypeModules"))
                {
                    translator.PushCostCategory(L, CostCategory.PrototypeModules);
                }
                else
                {
                    return LuaAPI.luaL_error(L, "invalid string for CostCategory!"); 
                }
            }
            else
            {
                // Nil, booleans, tables and every other non-number, non-string value end here, and
                // the Lua type is added to the message.
                return LuaAPI.luaL_error(L, "invalid lua type for CostCategory! Expect number or string, got + " + lua_type);
            } 
            // One result, the pushed CostCategory, is left for the Lua caller.
            return 1;
        }
	}
}
