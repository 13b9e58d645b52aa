/*
 * Exposes the static members of CYBEVIO.Utils to Lua scripts through xLua, so Lua code can call
 * them as functions on a class table. __Register runs once per Lua state: it registers no instance
 * members, then fills the class table with one C# callback per static method, a constant, and a
 * getter/setter pair for NextLevel. Each callback follows the same path: read arguments from the
 * Lua stack, convert them to C# values, call the matching Utils method, push any results back, and
 * return how many values it pushed. Overloaded methods are resolved at call time by argument count
 * and Lua type. Any C# exception is turned into a Lua error carrying the exception text.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds only static callbacks and the registration entry point; the Lua state pointer passed
    /// to each callback is the only link to the running script, and the translator is looked up
    /// from it on every call rather than cached.
    /// </summary>
    public class VLUtilsWrap
    {
		/// <summary>
		/// The constructor does nothing; every member is static and called through the registered
		/// delegates.
		/// </summary>
		public VLUtilsWrap()
		{
		}
		
	    /// <summary>
	    /// Must be called with the Lua state before scripts touch the class; until then Lua sees no
	    /// functions for this type.
	    /// </summary>
	    public static void __Register(RealStatePtr L)
        {
			// The translator belongs to this Lua state and converts values between Lua and C#; it
			// is needed here to register the type and the constant.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(CYBEVIO.Utils);
            
            // All counts are zero and the field-name argument is -1, so no instance methods,
            // getters or setters are exposed; instances of the type have nothing callable from
            // Lua.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            // Every hook is null, which matches the empty object registration above; a Lua value
            // of this type offers no members.
            Utils.EndObjectRegister(type, L, translator, null, null, null,
                null, null);

            // BeginClassRegister pushes the class table, its metatable, and the static getter and
            // setter tables, which is why later calls use negative stack indexes; the numbers are
            // capacity hints, one getter and one setter matching the NextLevel pair.
            Utils.BeginClassRegister(type, L, __CreateInstance, 38, 1, 1);
            // Index -4 is the class table, so each name below becomes a plain static function on
            // it; the Lua name must match what scripts call, even where it differs from the C#
            // callback name.
            Utils.RegisterFunc(L, -4, "LoadLevel", _m_LoadLevel_xlua_st_);
            Utils.RegisterFunc(L, -4, "LoadToLevel1", _m_LoadToLevel1_xlua_st_);
            Utils.RegisterFunc(L, -4, "SwitchAccount", _m_SwitchAccount_xlua_st_);
            Utils.RegisterFunc(L, -4, "ChangeLanguage", _m_ChangeLanguage_xlua_st_);
            Utils.RegisterFunc(L, -4, "InternetReachability", _m_InternetReachability_xlua_st_);
            Utils.RegisterFunc(L, -4, "CombineArray", _m_CombineArray_xlua_st_);
            Utils.RegisterFunc(L, -4, "StrToByteAry", _m_StrToByteAry_xlua_st_);
            Utils.RegisterFunc(L, -4, "Xor", _m_Xor_xlua_st_);
            Utils.RegisterFunc(L, -4, "Choose", _m_Choose_xlua_st_);
            Utils.RegisterFunc(L, -4, "SerializeObject", _m_SerializeObject_xlua_st_);
            Utils.RegisterFunc(L, -4, "IsObjInCameraView", _m_IsObjInCameraView_xlua_st_);
            Utils.RegisterFunc(L, -4, "IsEnemyTag", _m_IsEnemyTag_xlua_st_);
            Utils.RegisterFunc(L, -4, "Merge", _m_Merge_xlua_st_);
            Utils.RegisterFunc(L, -4, "NetToString", _m_NetToString_xlua_st_);
            Utils.RegisterFunc(L, -4, "NetStringConstruct", _m_NetStringConstruct_xlua_st_);
            Utils.RegisterFunc(L, -4, "ReadType", _m_ReadType_xlua_st_);
            Utils.RegisterFunc(L, -4, "ToStringArray", _m_ToStringArray_xlua_st_);
            Utils.RegisterFunc(L, -4, "GetAsciiString", _m_GetAsciiString_xlua_st_);
            Utils.RegisterFunc(L, -4, "PercentStrToFloat", _m_PercentStrToFloat_xlua_st_);
            Utils.RegisterFunc(L, -4, "SecondToMinSecFormate", _m_SecondToMinSecFormate_xlua_st_);
            Utils.RegisterFunc(L, -4, "IsCrystal", _m_IsCrystal_xlua_st_);
            Utils.RegisterFunc(L, -4, "EncodeInt", _m_EncodeInt_xlua_st_);
            Utils.RegisterFunc(L, -4, "DecodeInt", _m_DecodeInt_xlua_st_);
            Utils.RegisterFunc(L, -4, "ClearStaleRecord", _m_ClearStaleRecord_xlua_st_);
            Utils.RegisterFunc(L, -4, "CaclTechProgress", _m_CaclTechProgress_xlua_st_);
            Utils.RegisterFunc(L, -4, "GenerateRandomTerrain", _m_GenerateRandomTerrain_xlua_st_);
            Utils.RegisterFunc(L, -4, "Vector3ToString2", _m_Vector3ToString2_xlua_st_);
            Utils.RegisterFunc(L, -4, "StringToVector3", _m_StringToVector3_xlua_st_);
            Utils.RegisterFunc(L, -4, "StringToVector2", _m_StringToVector2_xlua_st_);
            Utils.RegisterFunc(L, -4, "StringToColor", _m_StringToColor_xlua_st_);
            Utils.RegisterFunc(L, -4, "SplitLongParams", _m_SplitLongParams_xlua_st_);
            Utils.RegisterFunc(L, -4, "CheckColoredName", _m_CheckColoredName_xlua_st_);
            Utils.RegisterFunc(L, -4, "IsPhoneNumber", _m_IsPhoneNumber_xlua_st_);
            Utils.RegisterFunc(L, -4, "MergeStringKeysWithExclude", _m_MergeStringKeysWithExclude_xlua_st_);
            Utils.RegisterFunc(L, -4, "GetRandomString", _m_GetRandomString_xlua_st_);
            Utils.RegisterFunc(L, -4, "LoadingProgressEffect", _m_LoadingProgressEffect_xlua_st_);
            // The value -1 is stored directly in the class table at registration, so Lua reads it
            // as a plain field with no getter call behind it.
            Utils.RegisterObject(L, translator, -4, "IntDefaultVal", -1);
            // Index -2 is the static getter table; reading NextLevel from Lua calls the getter
            // each time, so Lua always sees the current C# value.
            Utils.RegisterFunc(L, -2, "NextLevel", _g_get_NextLevel);
            // Index -1 is the static setter table; assigning NextLevel in Lua goes through this
            // callback and changes the C# field.
            Utils.RegisterFunc(L, -1, "NextLevel", _s_set_NextLevel);
          
            // Closes the registration and pops the tables pushed by BeginClassRegister; it must
            // pair with the begin call or the Lua stack is left unbalanced.
            Utils.EndClassRegister(type, L, translator);
        }
		
		
		/// <summary>
		/// Registered as the class constructor, so calling the class table from Lua always raises
		/// this error instead of making an object.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			// luaL_error raises a Lua error; the returned int only satisfies the callback
			// signature.
			return LuaAPI.luaL_error(L, "VL.Utils does not have a constructor!");
        }
        
		
		/// <summary>
		/// Takes one argument and returns no values to Lua.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadLevel_xlua_st_(RealStatePtr L)
        {
            // The try block turns any C# exception into a Lua error instead of letting it cross
            // the native boundary.
            try {
                
            
                // No type check is made; Lua converts a number argument to its string form, and a
                // missing or nil argument reaches LoadLevel as null.
                string _levelName = LuaAPI.lua_tostring(L, 1);
                
                CYBEVIO.Utils.LoadLevel( _levelName );
                
                
                
                // Zero tells Lua that no results were pushed.
                return 0;
            } catch(System.Exception e) {
                // The exception text, including its stack trace, becomes the Lua error message.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        /// <summary>
        /// Takes no arguments; any passed from Lua are ignored.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadToLevel1_xlua_st_(RealStatePtr L)
        {
            try {
                
                
                CYBEVIO.Utils.LoadToLevel1(  );
                
                
                
                return 0;
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        /// <summary>
        /// Picks between two overloads at runtime, since Lua carries no C# signature.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SwitchAccount_xlua_st_(RealStatePtr L)
        {
            try {
            
                // The stack top gives the number of arguments Lua passed, explicit trailing nils
                // included.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // One argument that is nil or a string selects the one-parameter overload; a
                // number fails this check because its Lua type is number, not string.
                if(__gen_param_count == 1&& (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING))
                {
                    string _nextDevice = LuaAPI.lua_tostring(L, 1);
                    
                    CYBEVIO.Utils.SwitchAccount( _nextDevice );
                    
                    
                    
                    return 0;
                }
                // With no arguments the parameterless overload runs instead.
                if(__gen_param_count == 0)
                {
                    
                    CYBEVIO.Utils.SwitchAccount(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached only when neither branch matched: for example SwitchAccount(5) has count 1
            // but a number type, and count is not 0, so it lands here.
            return LuaAPI.luaL_error(L, "invalid arguments to VL.Utils.SwitchAccount!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ChangeLanguage_xlua_st_(RealStatePtr L)
        {
            try {
                // Needed here because the enum argument is converted by the translator, not by a
                // raw stack read.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                // The out overload of Get converts the Lua value at index 1 into the
                // SupportedLanguage enum.
                SupportedLanguage _language;translator.Get(L, 1, out _language);
                
                CYBEVIO.Utils.ChangeLanguage( _language );
                
                
                
                return 0;
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_InternetReachability_xlua_st_(RealStatePtr L)
        {
            try {
                
                
                
                    // The C# bool becomes a Lua boolean, so scripts can test it directly in an if.
                    bool __gen_ret = CYBEVIO.Utils.InternetReachability(  );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                    
                    
                    // One result is on the stack, so Lua receives exactly one value.
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CombineArray_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // Both arrays come from the translator and are cast to string[]; if the translator
                // yields an object of another type the cast throws and the catch reports it.
                string[] _ary1 = (string[])translator.GetObject(L, 1, typeof(string[]));
                string[] _ary2 = (string[])translator.GetObject(L, 2, typeof(string[]));
                
                
                    string[] __gen_ret = CYBEVIO.Utils.CombineArray( _ary1, _ary2 );
                    // The combined array goes back through the translator's general Push.
                    translator.Push(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StrToByteAry_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                string _str = LuaAPI.lua_tostring(L, 1);
                
                    // The byte array goes back through the lua_pushstring overload for bytes, so
                    // Lua receives a string of raw bytes, not a table; its length equals the array
                    // length.
                    byte[] __gen_ret = CYBEVIO.Utils.StrToByteAry( _str );
                    LuaAPI.lua_pushstring(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Xor_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                // The integer is narrowed to a byte; in C#'s default unchecked context 300 becomes
                // 44, keeping only the low eight bits, and -1 becomes 255.
                byte _byte1 = (byte)LuaAPI.xlua_tointeger(L, 1);
                
                byte _byte2 = (byte)LuaAPI.xlua_tointeger(L, 2);
                
                
                    // The byte result is pushed as a Lua integer in the range 0 to 255.
                    byte __gen_ret = CYBEVIO.Utils.Xor( _byte1, _byte2 );
                    LuaAPI.xlua_pushinteger(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Choose_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // The weights arrive as a float array through the translator, so the cast fails if
                // the translator gives back any other type.
                float[] _weights = (float[])translator.GetObject(L, 1, typeof(float[]));
                
                
                    // Choose returns an int that Lua gets as an integer.
                    int __gen_ret = CYBEVIO.Utils.Choose( _weights );
                    LuaAPI.xlua_pushinteger(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SerializeObject_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // Asking for typeof(object) lets any Lua value through, converted in whatever way
                // the translator picks for that value.
                object _obj = translator.GetObject(L, 1, typeof(object));
                
                
                    // The serialized text goes back as a Lua string.
                    string __gen_ret = CYBEVIO.Utils.SerializeObject( _obj );
                    LuaAPI.lua_pushstring(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsObjInCameraView_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // Both arguments are cast after conversion; a null reaches IsObjInCameraView
                // unchanged, while an object of the wrong type throws here and becomes a Lua
                // error.
                UnityEngine.Transform _obj = (UnityEngine.Transform)translator.GetObject(L, 1, typeof(UnityEngine.Transform));
                UnityEngine.Camera _camera = (UnityEngine.Camera)translator.GetObject(L, 2, typeof(UnityEngine.Camera));
                
                
                    bool __gen_ret = CYBEVIO.Utils.IsObjInCameraView( _obj, _camera );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsEnemyTag_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                // Both team values are read as strings with no type check, so numbers arrive in
                // their string form.
                string _team1 = LuaAPI.lua_tostring(L, 1);
                
                string _team2 = LuaAPI.lua_tostring(L, 2);
                
                
                    bool __gen_ret = CYBEVIO.Utils.IsEnemyTag( _team1, _team2 );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Merge_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // The parameter name _porimary is kept as it stands; both values must convert to
                // ScriptableObject.
                UnityEngine.ScriptableObject _porimary = (UnityEngine.ScriptableObject)translator.GetObject(L, 1, typeof(UnityEngine.ScriptableObject));
                UnityEngine.ScriptableObject _secondary = (UnityEngine.ScriptableObject)translator.GetObject(L, 2, typeof(UnityEngine.ScriptableObject));
                
                
                    // The generic Merge is closed over ScriptableObject here, so Lua can only use
                    // it at that type, and the result is pushed as ScriptableObject.
                    UnityEngine.ScriptableObject __gen_ret = CYBEVIO.Utils.Merge<UnityEngine.ScriptableObject>( _porimary, _secondary );
                    translator.Push(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_NetToString_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // Any Lua value is accepted as the packet and passed on as object.
                object _packet = translator.GetObject(L, 1, typeof(object));
                
                
                    string __gen_ret = CYBEVIO.Utils.NetToString( _packet );
                    LuaAPI.lua_pushstring(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_NetStringConstruct_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // The first argument is converted as a general object and the second read as a
                // string; no results are pushed back.
                object _ele = translator.GetObject(L, 1, typeof(object));
                string _text = LuaAPI.lua_tostring(L, 2);
                
                CYBEVIO.Utils.NetStringConstruct( _ele, _text );
                
                
                
                return 0;
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ReadType_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                object _obj = translator.GetObject(L, 1, typeof(object));
                // The second argument must be a System.Type object from the translator, not a type
                // name string, or the cast throws.
                System.Type _type = (System.Type)translator.GetObject(L, 2, typeof(System.Type));
                
                
                    object __gen_ret = CYBEVIO.Utils.ReadType( _obj, _type );
                    // PushAny picks how to push from the runtime type of the result, since
                    // ReadType returns object.
                    translator.PushAny(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ToStringArray_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // Lua must supply something the translator can convert into int[]; the result
                // array goes back through the general Push.
                int[] _tArray = (int[])translator.GetObject(L, 1, typeof(int[]));
                
                
                    string[] __gen_ret = CYBEVIO.Utils.ToStringArray( _tArray );
                    translator.Push(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAsciiString_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                string _str = LuaAPI.lua_tostring(L, 1);
                
                    // Input and result are both plain strings; a nil input is passed on as null.
                    string __gen_ret = CYBEVIO.Utils.GetAsciiString( _str );
                    LuaAPI.lua_pushstring(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_PercentStrToFloat_xlua_st_(RealStatePtr L)
        {
            try {
            
                // The overload is chosen from the count and the Lua types of the arguments.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // Two arguments need a string or nil first and a Lua number second;
                // PercentStrToFloat("50%", 200) takes this branch, while ("50%", "200") fails
                // because the second value's Lua type is string.
                if(__gen_param_count == 2&& (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING)&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 2))
                {
                    string _str = LuaAPI.lua_tostring(L, 1);
                    // The base value is read as an integer for the int parameter.
                    int _baseValue = LuaAPI.xlua_tointeger(L, 2);
                    
                        float __gen_ret = CYBEVIO.Utils.PercentStrToFloat( _str, _baseValue );
                        // The float result is pushed as a Lua number.
                        LuaAPI.lua_pushnumber(L, __gen_ret);
                        
                        
                        return 1;
                    
                }
                // A single string or nil argument selects the overload without a base value, for
                // example PercentStrToFloat("50%").
                if(__gen_param_count == 1&& (LuaAPI.lua_isnil(L, 1) || LuaAPI.lua_type(L, 1) == LuaTypes.LUA_TSTRING))
                {
                    string _str = LuaAPI.lua_tostring(L, 1);
                    
                        float __gen_ret = CYBEVIO.Utils.PercentStrToFloat( _str );
                        LuaAPI.lua_pushnumber(L, __gen_ret);
                        
                        
                        return 1;
                    
                }
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when no branch matched, such as ("50%", "200") above: count 2 fails the
            // first check's type test and is not 1.
            return LuaAPI.luaL_error(L, "invalid arguments to VL.Utils.PercentStrToFloat!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SecondToMinSecFormate_xlua_st_(RealStatePtr L)
        {
            try {
                
            
                // The count and the Lua types decide which overload runs.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // The second argument must have Lua type boolean; calling with (10, nil) gives
                // count 2 but type nil, so this fails and, as count is not 1, the call errors.
                if(__gen_param_count == 2&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1)&& LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 2))
                {
                    // The Lua number is narrowed from double to float for the C# parameter.
                    float _second = (float)LuaAPI.lua_tonumber(L, 1);
                    bool _mih = LuaAPI.lua_toboolean(L, 2);
                    
                        string __gen_ret = CYBEVIO.Utils.SecondToMinSecFormate( _second, _mih );
                        LuaAPI.lua_pushstring(L, __gen_ret);
                        
                        
                        return 1;
                    
                }
                // A single number argument selects the one-parameter overload.
                if(__gen_param_count == 1&& LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 1))
                {
                    float _second = (float)LuaAPI.lua_tonumber(L, 1);
                    
                        string __gen_ret = CYBEVIO.Utils.SecondToMinSecFormate( _second );
                        LuaAPI.lua_pushstring(L, __gen_ret);
                        
                        
                        return 1;
                    
                }
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when neither shape of arguments matched.
            return LuaAPI.luaL_error(L, "invalid arguments to VL.Utils.SecondToMinSecFormate!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsCrystal_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                // The translator converts the Lua value into the CostType enum for the check.
                CostType _type;translator.Get(L, 1, out _type);
                
                
                    bool __gen_ret = CYBEVIO.Utils.IsCrystal( _type );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_EncodeInt_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                // The argument is read as an integer for the int parameter; the result goes back
                // the same way.
                int _value = LuaAPI.xlua_tointeger(L, 1);
                
                
                    int __gen_ret = CYBEVIO.Utils.EncodeInt( _value );
                    LuaAPI.xlua_pushinteger(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DecodeInt_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                // Same conversion as EncodeInt, calling the opposite method with the read integer.
                int _value = LuaAPI.xlua_tointeger(L, 1);
                
                
                    int __gen_ret = CYBEVIO.Utils.DecodeInt( _value );
                    LuaAPI.xlua_pushinteger(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ClearStaleRecord_xlua_st_(RealStatePtr L)
        {
            try {
                
                
                // Takes no arguments and returns none.
                CYBEVIO.Utils.ClearStaleRecord(  );
                
                
                
                return 0;
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CaclTechProgress_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                // The name is read as a string with no type check; the float result is pushed as a
                // Lua number.
                string _name = LuaAPI.lua_tostring(L, 1);
                
                
                    float __gen_ret = CYBEVIO.Utils.CaclTechProgress( _name );
                    LuaAPI.lua_pushnumber(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GenerateRandomTerrain_xlua_st_(RealStatePtr L)
        {
            try {
                // Fetched because the result is pushed through a type-specific translator method.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                    TerrainNames __gen_ret = CYBEVIO.Utils.GenerateRandomTerrain(  );
                    // PushTerrainNames is the translator's own push for TerrainNames, used here in
                    // place of the general Push.
                    translator.PushTerrainNames(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Vector3ToString2_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                
                // The out overload of Get converts the Lua value into a Vector3; the parameter
                // name _text is kept as it stands.
                UnityEngine.Vector3 _text;translator.Get(L, 1, out _text);
                
                    string __gen_ret = CYBEVIO.Utils.Vector3ToString2( _text );
                    LuaAPI.lua_pushstring(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StringToVector3_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // The text argument is read with no type check and converted to a Vector3 by the
                // Utils method.
                string _text = LuaAPI.lua_tostring(L, 1);
                
                
                    UnityEngine.Vector3 __gen_ret = CYBEVIO.Utils.StringToVector3( _text );
                    // The Vector3 goes back through the translator's Vector3-specific push rather
                    // than the general Push.
                    translator.PushUnityEngineVector3(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StringToVector2_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                string _text = LuaAPI.lua_tostring(L, 1);
                
                
                    UnityEngine.Vector2 __gen_ret = CYBEVIO.Utils.StringToVector2( _text );
                    // The Vector2 result likewise uses the Vector2-specific push.
                    translator.PushUnityEngineVector2(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StringToColor_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                string _text = LuaAPI.lua_tostring(L, 1);
                
                
                    UnityEngine.Color __gen_ret = CYBEVIO.Utils.StringToColor( _text );
                    // The Color result uses the Color-specific push.
                    translator.PushUnityEngineColor(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SplitLongParams_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                string _text = LuaAPI.lua_tostring(L, 1);
                // The limit is read as an integer; the string array result goes back through the
                // general Push.
                int _maxParams = LuaAPI.xlua_tointeger(L, 2);
                
                
                    string[] __gen_ret = CYBEVIO.Utils.SplitLongParams( _text, _maxParams );
                    translator.Push(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CheckColoredName_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                string _text = LuaAPI.lua_tostring(L, 1);
                
                // Filled by CheckColoredName through its out parameter.
                string _outText;
                
                    bool __gen_ret = CYBEVIO.Utils.CheckColoredName( _text, out _outText );
                    // The bool is pushed first, so Lua receives it as the first of two results.
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                    // The out value is pushed second, making the call look like a two-result
                    // function in Lua: local ok, text = CheckColoredName(s).
                    LuaAPI.lua_pushstring(L, _outText);
                    
                    
                    
                    // Two tells Lua that both pushed values are results.
                    return 2;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsPhoneNumber_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                // The candidate is read as a string with no type check; the result is pushed as a
                // Lua boolean.
                string _candidate = LuaAPI.lua_tostring(L, 1);
                
                
                    bool __gen_ret = CYBEVIO.Utils.IsPhoneNumber( _candidate );
                    LuaAPI.lua_pushboolean(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_MergeStringKeysWithExclude_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                // The count decides between the three-argument and two-argument overloads.
                int __gen_param_count = LuaAPI.lua_gettop(L);
            
                // Each argument is checked with Assignable before conversion, so a value of the
                // wrong type skips the branch instead of throwing on the cast.
                if(__gen_param_count == 3
                    && translator.Assignable<System.Collections.IDictionary>(L, 1)
                    && translator.Assignable<System.Collections.IDictionary>(L, 2)
                    && translator.Assignable<System.Collections.Generic.List<string>>(L, 3))
                {
                    // The Lua call order is secondary first, then primary; swapping the arguments
                    // in Lua swaps their roles in the merge.
                    System.Collections.IDictionary _secondary = (System.Collections.IDictionary)translator.GetObject(L, 1, typeof(System.Collections.IDictionary));
                    System.Collections.IDictionary _primary = (System.Collections.IDictionary)translator.GetObject(L, 2, typeof(System.Collections.IDictionary));
                    // The exclude list is the third argument and must convert to List<string>.
                    System.Collections.Generic.List<string> _exclude = (System.Collections.Generic.List<string>)translator.GetObject(L, 3, typeof(System.Collections.Generic.List<string>));
                    
                    CYBEVIO.Utils.MergeStringKeysWithExclude( _secondary, _primary, _exclude );
                    
                    
                    return 0;
                }
                // Two dictionaries with no exclude list select the shorter overload.
                if(__gen_param_count == 2
                    && translator.Assignable<System.Collections.IDictionary>(L, 1)
                    && translator.Assignable<System.Collections.IDictionary>(L, 2))
                {
                    System.Collections.IDictionary _secondary = (System.Collections.IDictionary)translator.GetObject(L, 1, typeof(System.Collections.IDictionary));
                    System.Collections.IDictionary _primary = (System.Collections.IDictionary)translator.GetObject(L, 2, typeof(System.Collections.IDictionary));
                    
                    CYBEVIO.Utils.MergeStringKeysWithExclude( _secondary, _primary );
                    
                    
                    return 0;
                }
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Reached when the count or an Assignable check rules out both overloads.
            return LuaAPI.luaL_error(L, "invalid arguments to VL.Utils.MergeStringKeysWithExclude!");
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetRandomString_xlua_st_(RealStatePtr L)
        {
            try {
            
            
                // The length is read as an integer; the result is pushed as a Lua string.
                int _length = LuaAPI.xlua_tointeger(L, 1);
                
                
                    string __gen_ret = CYBEVIO.Utils.GetRandomString( _length );
                    LuaAPI.lua_pushstring(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_LoadingProgressEffect_xlua_st_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
            
                // The model is cast from the translator's object; the two percents are Lua numbers
                // narrowed to float.
                LoadingModel _model = (LoadingModel)translator.GetObject(L, 1, typeof(LoadingModel));
                float _oldPercent = (float)LuaAPI.lua_tonumber(L, 2);
                float _newPercent = (float)LuaAPI.lua_tonumber(L, 3);
                
                
                    // Only the enumerator object is returned to Lua; the wrapper does not step it.
                    System.Collections.IEnumerator __gen_ret = CYBEVIO.Utils.LoadingProgressEffect( _model, _oldPercent, _newPercent );
                    // PushAny chooses the push from the enumerator's runtime type.
                    translator.PushAny(L, __gen_ret);
                    
                    
                    return 1;
                
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
        
        
        /// <summary>
        /// Called by Lua on each read of NextLevel through the getter table.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_NextLevel(RealStatePtr L)
        {
            try {
                
			    // The current C# value is pushed as a Lua string.
			    LuaAPI.lua_pushstring(L, CYBEVIO.Utils.NextLevel);
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // One result is returned, and only when the push did not throw.
            return 1;
        }
        
        /// <summary>
        /// Called by Lua on each assignment to NextLevel through the setter table.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_NextLevel(RealStatePtr L)
        {
            try {
                
			    // The assigned value sits at stack index 1; a number is stored in its string form,
			    // and nil or a value that does not convert stores null.
			    CYBEVIO.Utils.NextLevel = LuaAPI.lua_tostring(L, 1);
            } catch(System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // A setter pushes nothing, so zero results are returned.
            return 0;
        }
    }
}
