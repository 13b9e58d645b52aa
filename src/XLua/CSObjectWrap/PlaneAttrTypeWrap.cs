/*
 * Exposes the PlaneAttrType enum to Lua through xLua. __Register builds an empty instance side and
 * a class table of forty named constants plus a __CastFrom function. __CastFrom converts its
 * single Lua argument: an integer is cast to the enum directly, while a string is compared against
 * the forty names one after another and the first equal one is pushed through the translator for
 * this Lua state. Anything else raises a Lua error. Adding or renaming a member means editing the
 * RegisterObject list, the string chain and the count passed to BeginClassRegister in step, since
 * nothing here derives one from another.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class PlaneAttrTypeWrap 
    {
	    public static void __Register(RealStatePtr L)
        {
			// The translator bound to this Lua state is used for every registration and later
			// pushes the converted values.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The enum has no instance methods, getters, setters or fields to expose, so all the
			// counts are zero and End gets null callbacks.
			Utils.BeginObjectRegister(typeof(PlaneAttrType), L, translator, 0, 0, 0, 0);
			
			Utils.EndObjectRegister(typeof(PlaneAttrType), L, translator, null, null,
			    null, null, null);

		    // 41 equals the forty RegisterObject entries plus __CastFrom; update it whenever the
		    // constant list changes.
		    Utils.BeginClassRegister(typeof(PlaneAttrType), L, null, 41, 0, 0);
			// Each name string is also the Lua field name, so it has to match the string tested in
			// __CastFrom exactly.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "None", PlaneAttrType.None);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Agility", PlaneAttrType.Agility);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Armor", PlaneAttrType.Armor);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MDmg", PlaneAttrType.MDmg);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MReloadSpd", PlaneAttrType.MReloadSpd);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MLockRng", PlaneAttrType.MLockRng);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MLockSpd", PlaneAttrType.MLockSpd);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CritProb", PlaneAttrType.CritProb);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MTraceAbility", PlaneAttrType.MTraceAbility);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MSpd", PlaneAttrType.MSpd);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MAcc", PlaneAttrType.MAcc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MTraceAngMax", PlaneAttrType.MTraceAngMax);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MElecDmg", PlaneAttrType.MElecDmg);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MPrecision", PlaneAttrType.MPrecision);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CDmg", PlaneAttrType.CDmg);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CHotThreshold", PlaneAttrType.CHotThreshold);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CColdSpd", PlaneAttrType.CColdSpd);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CFireRng", PlaneAttrType.CFireRng);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CPrecision", PlaneAttrType.CPrecision);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CSpd", PlaneAttrType.CSpd);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CPierceDmg", PlaneAttrType.CPierceDmg);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CFreq", PlaneAttrType.CFreq);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Speed", PlaneAttrType.Speed);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Acc", PlaneAttrType.Acc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Energy", PlaneAttrType.Energy);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "EnergyRec", PlaneAttrType.EnergyRec);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "EnergyEffic", PlaneAttrType.EnergyEffic);
			// Names such as eMTraceAbilityRdc begin with a lower-case letter, and Lua code must
			// use them exactly as written here.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "eMTraceAbilityRdc", PlaneAttrType.eMTraceAbilityRdc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "DodgeMotionSpd", PlaneAttrType.DodgeMotionSpd);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "CDmgRdc", PlaneAttrType.CDmgRdc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "MDmgRdc", PlaneAttrType.MDmgRdc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "eMLockRngRdc", PlaneAttrType.eMLockRngRdc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "eMLockSpdRdc", PlaneAttrType.eMLockSpdRdc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "ArmorRec", PlaneAttrType.ArmorRec);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LowEnergy_EnergyRec", PlaneAttrType.LowEnergy_EnergyRec);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "HighEnergy_DmgRdc", PlaneAttrType.HighEnergy_DmgRdc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "Aero_DmgRdc", PlaneAttrType.Aero_DmgRdc);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "LowArmor_DmgRdc", PlaneAttrType.LowArmor_DmgRdc);
			// HightEnergy_Atk is registered with this exact spelling, and __CastFrom tests the
			// same string, so both places must change together if it is ever renamed.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "HightEnergy_Atk", PlaneAttrType.HightEnergy_Atk);
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "HighArmor_EnergyRec", PlaneAttrType.HighArmor_EnergyRec);
			
			
			// __CastFrom is the only function in the class table and is added before
			// EndClassRegister closes it.
			Utils.RegisterFunc(L, Utils.CLS_IDX, "__CastFrom", __CastFrom);
			
		    Utils.EndClassRegister(typeof(PlaneAttrType), L, translator);
        }
		
		
		
		/// <summary>
		/// Marks the static method as a native callback so it can be passed to the Lua runtime.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CastFrom(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Only the first Lua argument is examined; extra arguments are ignored.
            LuaTypes lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER)
            {
                // A number is cast straight to the enum, so 7 yields (PlaneAttrType)7 without
                // being checked against the names.
                translator.PushPlaneAttrType(L, (PlaneAttrType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if(lua_type == LuaTypes.LUA_TSTRING)
            {
                // The chain follows registration order, so the number of string comparisons grows
                // with a name's position: "None" takes one, "HighArmor_EnergyRec" takes forty.
                if(LuaAPI.xlua_is_eq_str(L, 1, "None"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.None);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Agility"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.Agility);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Armor"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.Armor);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MDmg"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MDmg);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MReloadSpd"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MReloadSpd);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MLockRng"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MLockRng);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MLockSpd"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MLockSpd);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CritProb"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CritProb);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MTraceAbility"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MTraceAbility);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MSpd"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MSpd);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MAcc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MAcc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MTraceAngMax"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MTraceAngMax);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MElecDmg"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MElecDmg);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MPrecision"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MPrecision);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CDmg"))
                {
                    // "CDmg" is matched on the fifteenth comparison, after None through MPrecision
                    // have all failed.
                    translator.PushPlaneAttrType(L, PlaneAttrType.CDmg);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CHotThreshold"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CHotThreshold);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CColdSpd"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CColdSpd);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CFireRng"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CFireRng);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CPrecision"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CPrecision);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CSpd"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CSpd);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CPierceDmg"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CPierceDmg);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CFreq"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CFreq);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Speed"))
                {
                    // "Speed" is the twenty-third name tested.
                    translator.PushPlaneAttrType(L, PlaneAttrType.Speed);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Acc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.Acc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Energy"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.Energy);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "EnergyRec"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.EnergyRec);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "EnergyEffic"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.EnergyEffic);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "eMTraceAbilityRdc"))
                {
                    // eMTraceAbilityRdc keeps its lower-case first letter here too; a string with
                    // a different case of that letter does not equal this name.
                    translator.PushPlaneAttrType(L, PlaneAttrType.eMTraceAbilityRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "DodgeMotionSpd"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.DodgeMotionSpd);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "CDmgRdc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.CDmgRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "MDmgRdc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.MDmgRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "eMLockRngRdc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.eMLockRngRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "eMLockSpdRdc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.eMLockSpdRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "ArmorRec"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.ArmorRec);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "LowEnergy_EnergyRec"))
                {
                    // The names with an underscore start here and are matched as whole strings
                    // like every other entry.
                    translator.PushPlaneAttrType(L, PlaneAttrType.LowEnergy_EnergyRec);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "HighEnergy_DmgRdc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.HighEnergy_DmgRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "Aero_DmgRdc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.Aero_DmgRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "LowArmor_DmgRdc"))
                {
                    translator.PushPlaneAttrType(L, PlaneAttrType.LowArmor_DmgRdc);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "HightEnergy_Atk"))
                {
                    // The string tested here is HightEnergy_Atk as registered above, so only that
                    // exact spelling reaches this branch.
                    translator.PushPlaneAttrType(L, PlaneAttrType.HightEnergy_Atk);
                }
                else if(LuaAPI.xlua_is_eq_str(L, 1, "HighArmor_EnergyRec"))
                {
                    // This is the last accepted string; reaching it takes thirty-nine failed
                    // comparisons.
                    translator.PushPlaneAttrType(L, PlaneAttrType.HighArmor_EnergyRec);
                }
                else
                {
                    // A string equal to none of the forty names raises a Lua error instead of
                    // falling back to None.
                    return LuaAPI.luaL_error(L, "invalid string for PlaneAttrType!"); 
                }
            }
            else
            {
                // Non-number, non-string values are rejected, and their Lua type is added to the
                // message.
                return LuaAPI.luaL_error(L, "invalid lua type for PlaneAttrType! Expect number or string, got + " + lua_type);
            } 
            // One value, the pushed PlaneAttrType, is left for the Lua caller.
            return 1;
        }
	}
}
