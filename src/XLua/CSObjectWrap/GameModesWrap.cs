/*
 * Exposes the GameModes enum to Lua as a class table that holds each named value and a __CastFrom
 * converter. __Register builds these bindings for one Lua state: first it declares that GameModes
 * instances carry no members, then it fills the class table. __CastFrom turns a number or a member
 * name into a pushed GameModes value and raises a Lua error for anything else. Both methods look
 * up the ObjectTranslator tied to the Lua state they receive.
 */
using System;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class GameModesWrap
    {
        
        /// <summary>
        /// The calls must stay in Begin, fill, End order, because each Register call writes into
        /// tables that the matching Begin call left on the Lua stack.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// L must already have a translator in the pool, since every registration call below
			// takes it.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// All four counts are zero and the End call passes only nulls, so a GameModes value
			// seen from Lua exposes no methods, getters or setters.
			Utils.BeginObjectRegister(typeof(GameModes), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(GameModes), L, translator, null, null, null, null, null);

			// 33 equals the 32 names registered below plus __CastFrom, so keep it in step when a
			// value is added or removed. No creator is supplied, so the class table offers no
			// constructor.
			Utils.BeginClassRegister(typeof(GameModes), L, null, 33, 0, 0);
			// Slot -4 is the class table that BeginClassRegister left on the stack. Each entry
			// stores the boxed enum under its exact member name, so reading the "BOSS" field
			// yields GameModes.BOSS.
			Utils.RegisterObject(L, translator, -4, "SURVIVAL", GameModes.SURVIVAL);
			Utils.RegisterObject(L, translator, -4, "BOSS", GameModes.BOSS);
			Utils.RegisterObject(L, translator, -4, "DUEL", GameModes.DUEL);
			Utils.RegisterObject(L, translator, -4, "CANNON_ONLY", GameModes.CANNON_ONLY);
			Utils.RegisterObject(L, translator, -4, "SCUFFLE", GameModes.SCUFFLE);
			Utils.RegisterObject(L, translator, -4, "LEVEL_RACE", GameModes.LEVEL_RACE);
			Utils.RegisterObject(L, translator, -4, "LABS_NAVAL_BATTLE", GameModes.LABS_NAVAL_BATTLE);
			Utils.RegisterObject(L, translator, -4, "PHOTON_VER_1V1", GameModes.PHOTON_VER_1V1);
			Utils.RegisterObject(L, translator, -4, "PHOTON_VER_2V2", GameModes.PHOTON_VER_2V2);
			Utils.RegisterObject(L, translator, -4, "TUTORIAL", GameModes.TUTORIAL);
			Utils.RegisterObject(L, translator, -4, "Endless", GameModes.Endless);
			Utils.RegisterObject(L, translator, -4, "Dare", GameModes.Dare);
			Utils.RegisterObject(L, translator, -4, "MISSION", GameModes.MISSION);
			Utils.RegisterObject(L, translator, -4, "Career_Defence", GameModes.Career_Defence);
			Utils.RegisterObject(L, translator, -4, "Career_Duel", GameModes.Career_Duel);
			Utils.RegisterObject(L, translator, -4, "Career_Survival", GameModes.Career_Survival);
			Utils.RegisterObject(L, translator, -4, "Career_Blitz", GameModes.Career_Blitz);
			Utils.RegisterObject(L, translator, -4, "Career_Spy", GameModes.Career_Spy);
			Utils.RegisterObject(L, translator, -4, "Career_Sweep", GameModes.Career_Sweep);
			Utils.RegisterObject(L, translator, -4, "Career_Pilotless", GameModes.Career_Pilotless);
			Utils.RegisterObject(L, translator, -4, "Career_AirRaid", GameModes.Career_AirRaid);
			Utils.RegisterObject(L, translator, -4, "Career_Boss", GameModes.Career_Boss);
			Utils.RegisterObject(L, translator, -4, "Map_Defence", GameModes.Map_Defence);
			Utils.RegisterObject(L, translator, -4, "Map_Duel", GameModes.Map_Duel);
			Utils.RegisterObject(L, translator, -4, "Map_Survival", GameModes.Map_Survival);
			Utils.RegisterObject(L, translator, -4, "Map_Blitz", GameModes.Map_Blitz);
			Utils.RegisterObject(L, translator, -4, "Map_Spy", GameModes.Map_Spy);
			Utils.RegisterObject(L, translator, -4, "Map_Sweep", GameModes.Map_Sweep);
			Utils.RegisterObject(L, translator, -4, "Map_Pilotless", GameModes.Map_Pilotless);
			Utils.RegisterObject(L, translator, -4, "Map_AirRaid", GameModes.Map_AirRaid);
			Utils.RegisterObject(L, translator, -4, "Map_Boss", GameModes.Map_Boss);
			// "NULL" is an ordinary member name and is unrelated to Lua nil. A nil argument to
			// __CastFrom falls through to the type error instead.
			Utils.RegisterObject(L, translator, -4, "NULL", GameModes.NULL);

			
			// The converter goes into the same class table as the values and is counted in the 33
			// above.
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			// Every RegisterObject and RegisterFunc call has to come before this closing call.
			Utils.EndClassRegister(typeof(GameModes), L, translator);
        }
		
		
		
		
		
		/// <summary>
		/// Lets native Lua call this static method as a lua_CSFunction, which ahead-of-time builds
		/// such as IL2CPP need for reverse P/Invoke.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(RealStatePtr L)
        {
			
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// Only argument 1 is read, and its Lua type picks the branch.
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// C# enum casts never validate, so __CastFrom(3) yields (GameModes)3 whether or
				// not a member has that value.
				translator.PushGameModes(L, (GameModes)LuaAPI.xlua_tointeger(L, 1));
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				// The string is compared byte for byte against each name in turn. "Career_Boss"
				// pushes GameModes.Career_Boss, while "career_boss" matches nothing and reaches
				// the error below.
				if(LuaAPI.xlua_is_eq_str(L, 1, "SURVIVAL"))
				{
					translator.PushGameModes(L, GameModes.SURVIVAL);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "BOSS"))
				{
					translator.PushGameModes(L, GameModes.BOSS);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "DUEL"))
				{
					translator.PushGameModes(L, GameModes.DUEL);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "CANNON_ONLY"))
				{
					translator.PushGameModes(L, GameModes.CANNON_ONLY);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "SCUFFLE"))
				{
					translator.PushGameModes(L, GameModes.SCUFFLE);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "LEVEL_RACE"))
				{
					translator.PushGameModes(L, GameModes.LEVEL_RACE);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "LABS_NAVAL_BATTLE"))
				{
					translator.PushGameModes(L, GameModes.LABS_NAVAL_BATTLE);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "PHOTON_VER_1V1"))
				{
					translator.PushGameModes(L, GameModes.PHOTON_VER_1V1);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "PHOTON_VER_2V2"))
				{
					translator.PushGameModes(L, GameModes.PHOTON_VER_2V2);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "TUTORIAL"))
				{
					translator.PushGameModes(L, GameModes.TUTORIAL);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Endless"))
				{
					translator.PushGameModes(L, GameModes.Endless);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Dare"))
				{
					translator.PushGameModes(L, GameModes.Dare);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "MISSION"))
				{
					translator.PushGameModes(L, GameModes.MISSION);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Defence"))
				{
					translator.PushGameModes(L, GameModes.Career_Defence);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Duel"))
				{
					translator.PushGameModes(L, GameModes.Career_Duel);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Survival"))
				{
					translator.PushGameModes(L, GameModes.Career_Survival);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Blitz"))
				{
					translator.PushGameModes(L, GameModes.Career_Blitz);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Spy"))
				{
					translator.PushGameModes(L, GameModes.Career_Spy);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Sweep"))
				{
					translator.PushGameModes(L, GameModes.Career_Sweep);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Pilotless"))
				{
					translator.PushGameModes(L, GameModes.Career_Pilotless);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_AirRaid"))
				{
					translator.PushGameModes(L, GameModes.Career_AirRaid);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Career_Boss"))
				{
					translator.PushGameModes(L, GameModes.Career_Boss);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Defence"))
				{
					translator.PushGameModes(L, GameModes.Map_Defence);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Duel"))
				{
					translator.PushGameModes(L, GameModes.Map_Duel);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Survival"))
				{
					translator.PushGameModes(L, GameModes.Map_Survival);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Blitz"))
				{
					translator.PushGameModes(L, GameModes.Map_Blitz);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Spy"))
				{
					translator.PushGameModes(L, GameModes.Map_Spy);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Sweep"))
				{
					translator.PushGameModes(L, GameModes.Map_Sweep);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Pilotless"))
				{
					translator.PushGameModes(L, GameModes.Map_Pilotless);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_AirRaid"))
				{
					translator.PushGameModes(L, GameModes.Map_AirRaid);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Map_Boss"))
				{
					translator.PushGameModes(L, GameModes.Map_Boss);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "NULL"))
				{
					translator.PushGameModes(L, GameModes.NULL);
				}
				else
				{
					// luaL_error raises a Lua error and does not return normally; the return
					// statement only satisfies the C# signature.
					return LuaAPI.luaL_error(L, "invalid string for GameModes!");
				}
			}
			else
			{
				// Nil, tables, booleans and every other non-number, non-string type end here. The
				// message ends with the LuaTypes name of the argument.
				return LuaAPI.luaL_error(L, "invalid lua type for GameModes! Expect number or string, got + " + lua_type);
			}
			
            // Returns one result: the value pushed by whichever branch matched.
            return 1;
        }
		
		
		
    }
}
