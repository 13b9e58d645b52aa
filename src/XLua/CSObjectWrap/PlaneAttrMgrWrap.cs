/*
 * Exposes PlaneAttrMgr to Lua through xLua with a no-argument constructor and three lookup
 * methods, two keyed by a PlaneAttrType value and one keyed by a string. Each callback reads the
 * manager from stack slot 1, converts the key in slot 2, calls the method and pushes its single
 * result. Any C# exception is turned into a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    public class PlaneAttrMgrWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(PlaneAttrMgr);
            // The counts match the three methods registered below; no getters or setters are
            // registered.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 0, 0);
            
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetBasicAttr", _m_GetBasicAttr);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAttrRef", _m_GetAttrRef);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetSpecAttr", _m_GetSpecAttr);
            
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a call with no arguments builds a manager; anything more ends in the
                // invalid-arguments error.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    PlaneAttrMgr gen_ret = new PlaneAttrMgr();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to PlaneAttrMgr constructor!");
        }
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetBasicAttr(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlaneAttrMgr obj = (PlaneAttrMgr)translator.FastGetCSObj(L, 1);
                // translator.Get converts the Lua value in slot 2 into the PlaneAttrType enum used
                // as the lookup key.
                PlaneAttrType _key;translator.Get(L, 2, out _key);
                
                    float gen_ret = obj.GetBasicAttr( _key );
                    // The float result is pushed as a Lua number.
                    LuaAPI.lua_pushnumber(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAttrRef(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlaneAttrMgr obj = (PlaneAttrMgr)translator.FastGetCSObj(L, 1);
                PlaneAttrType _key;translator.Get(L, 2, out _key);
                
                    UnityEngine.Vector2 gen_ret = obj.GetAttrRef( _key );
                    // Vector2 goes through a push method dedicated to that struct rather than the
                    // general Push.
                    translator.PushUnityEngineVector2(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetSpecAttr(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlaneAttrMgr obj = (PlaneAttrMgr)translator.FastGetCSObj(L, 1);
                // The type name is passed unchecked, and the PlaneSpecAttr result is pushed as one
                // value.
                string _type = LuaAPI.lua_tostring(L, 2);
                
                    PlaneSpecAttr gen_ret = obj.GetSpecAttr( _type );
                    translator.Push(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
	}
}
