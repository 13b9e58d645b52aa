/*
 * Exposes the SupportedLanguage enum to Lua. __Register stores each named value in the class table
 * and adds a __CastFrom converter, and it gives instances no members. __CastFrom accepts an
 * integer, cast unchecked, or an exact member name, and pushes the matching SupportedLanguage. Any
 * other input raises a Lua error.
 */
using System;
using XLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    public class SupportedLanguageWrap
    {
        
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			Utils.BeginObjectRegister(typeof(SupportedLanguage), L, translator, 0, 0, 0, 0, -1);
			Utils.EndObjectRegister(typeof(SupportedLanguage), L, translator, null, null, null, null, null);

			// 13 equals the twelve names below plus __CastFrom. Keep it in step when a language is
			// added or removed.
			Utils.BeginClassRegister(typeof(SupportedLanguage), L, null, 13, 0, 0);
			// Slot -4 holds the class table created by BeginClassRegister, and each call adds one
			// boxed value under its name.
			Utils.RegisterObject(L, translator, -4, "Simplified_Chinese", SupportedLanguage.Simplified_Chinese);
			Utils.RegisterObject(L, translator, -4, "Traditional_Chinese", SupportedLanguage.Traditional_Chinese);
			Utils.RegisterObject(L, translator, -4, "English", SupportedLanguage.English);
			Utils.RegisterObject(L, translator, -4, "Japanese", SupportedLanguage.Japanese);
			Utils.RegisterObject(L, translator, -4, "Korean", SupportedLanguage.Korean);
			Utils.RegisterObject(L, translator, -4, "Russian", SupportedLanguage.Russian);
			Utils.RegisterObject(L, translator, -4, "French", SupportedLanguage.French);
			Utils.RegisterObject(L, translator, -4, "German", SupportedLanguage.German);
			Utils.RegisterObject(L, translator, -4, "Spanish", SupportedLanguage.Spanish);
			Utils.RegisterObject(L, translator, -4, "Portuguese", SupportedLanguage.Portuguese);
			Utils.RegisterObject(L, translator, -4, "Italian", SupportedLanguage.Italian);
			// "Chinese" is registered and matched as a name of its own, separate from
			// "Simplified_Chinese" and "Traditional_Chinese".
			Utils.RegisterObject(L, translator, -4, "Chinese", SupportedLanguage.Chinese);

			
			Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
			Utils.EndClassRegister(typeof(SupportedLanguage), L, translator);
        }
		
		
		
		
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(RealStatePtr L)
        {
			
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			LuaTypes lua_type = LuaAPI.lua_type(L, 1);
			if (lua_type == LuaTypes.LUA_TNUMBER)
			{
				// The cast does no range check, so an integer outside the declared members is
				// still pushed as a SupportedLanguage.
				translator.PushSupportedLanguage(L, (SupportedLanguage)LuaAPI.xlua_tointeger(L, 1));
			}
			else if(lua_type == LuaTypes.LUA_TSTRING)
			{
				// Names are compared by exact bytes and length. "English" matches, but "english"
				// and "English " fall through to the error.
				if(LuaAPI.xlua_is_eq_str(L, 1, "Simplified_Chinese"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Simplified_Chinese);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Traditional_Chinese"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Traditional_Chinese);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "English"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.English);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Japanese"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Japanese);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Korean"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Korean);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Russian"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Russian);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "French"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.French);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "German"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.German);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Spanish"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Spanish);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Portuguese"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Portuguese);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Italian"))
				{
					translator.PushSupportedLanguage(L, SupportedLanguage.Italian);
				}
				else if(LuaAPI.xlua_is_eq_str(L, 1, "Chinese"))
				{
					// Only the exact string "Chinese" reaches this branch; longer names containing
					// it were tested against their own literals.
					translator.PushSupportedLanguage(L, SupportedLanguage.Chinese);
				}
				else
				{
					// An unmatched string raises a Lua error.
					return LuaAPI.luaL_error(L, "invalid string for SupportedLanguage!");
				}
			}
			else
			{
				// Arguments that are neither numbers nor strings end here, with their LuaTypes
				// name appended to the message.
				return LuaAPI.luaL_error(L, "invalid lua type for SupportedLanguage! Expect number or string, got + " + lua_type);
			}
			
            return 1;
        }
		
		
		
    }
}
