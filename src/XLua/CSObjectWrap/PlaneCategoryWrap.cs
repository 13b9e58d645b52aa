/*
 * Exposes the PlaneCategory enum to Lua. __Register puts every named value into the class table
 * under its exact name, and __CastFrom converts a number or a name string into a pushed
 * PlaneCategory. Instances get no members of their own. Any unknown string or other argument type
 * raises a Lua error.
 */
using System;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class PlaneCategoryWrap
    {
        
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(PlaneCategory), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(PlaneCategory), L, translator, null, null, null, null, null);

			// 14 equals the 13 names below plus __CastFrom. It needs updating whenever a name is
			// added or removed.
			Utils.BeginClassRegister(typeof(PlaneCategory), L, null, 14, 0, 0);
			// Each name becomes a field of the class table at slot -4, holding the boxed enum
			// value.
			Utils.RegisterObject(L, translator, -4, "None", PlaneCategory.None);
			Utils.RegisterObject(L, translator, -4, "C", PlaneCategory.C);
			Utils.RegisterObject(L, translator, -4, "B", PlaneCategory.B);
			Utils.RegisterObject(L, translator, -4, "A", PlaneCategory.A);
			Utils.RegisterObject(L, translator, -4, "S", PlaneCategory.S);
			Utils.RegisterObject(L, translator, -4, "S2", PlaneCategory.S2);
			Utils.RegisterObject(L, translator, -4, "X", PlaneCategory.X);
			Utils.RegisterObject(L, translator, -4, "X2", PlaneCategory.X2);
			Utils.RegisterObject(L, translator, -4, "X3", PlaneCategory.X3);
			Utils.RegisterObject(L, translator, -4, "X4", PlaneCategory.X4);
			Utils.RegisterObject(L, translator, -4, "Air", PlaneCategory.Air);
			Utils.RegisterObject(L, translator, -4, "Army", PlaneCategory.Army);
			Utils.RegisterObject(L, translator, -4, "Navy", PlaneCategory.Navy);

			
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(PlaneCategory), L, translator);
        }
		
		
		
		
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(RealStatePtr L)
        {
			
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// The integer is cast without a range check, so a number that matches no member
				// still comes back as a PlaneCategory.
				translator.PushPlaneCategory(L, (PlaneCategory)LuaAPI.xlua_tointeger(L, 1));
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				// Matching is exact and case-sensitive, so "x2" fails while "X2" pushes
				// PlaneCategory.X2. A name that is a prefix of another, such as "S" and "S2",
				// never matches the longer one, because the lengths must agree.
				if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.None);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "C"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.C);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "B"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.B);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "A"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.A);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "S"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.S);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "S2"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.S2);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "X"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.X);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "X2"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.X2);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "X3"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.X3);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "X4"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.X4);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Air"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.Air);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Army"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.Army);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Navy"))
				{
					translator.PushPlaneCategory(L, PlaneCategory.Navy);
				}
				else
				{
					// An unmatched string such as "" or "Sea" raises a Lua error here.
					return LuaAPI.luaL_error(L, "invalid string for PlaneCategory!");
				}
			}
			else
			{
				// The message ends with the LuaTypes name of the argument that was passed.
				return LuaAPI.luaL_error(L, "invalid lua type for PlaneCategory! Expect number or string, got + " + lua_type);
			}
			
            // Returns the single value pushed above.
            return 1;
        }
		
		
		
    }
}
