/*
 * Exposes PageController to Lua through xLua. __Register builds the instance metatable from 19
 * method callbacks, 6 property getters and 3 setters. It then builds the class table with a
 * constructor and two numeric constants. Every callback follows the same path: find the
 * ObjectTranslator bound to the Lua state, read the PageController from stack slot 1, convert the
 * remaining slots to C# arguments, call the member, push any result, and return how many values it
 * pushed. A C# exception inside a callback is caught and raised as a Lua error carrying the
 * exception text, so the failure reaches the calling script.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    public class PageControllerWrap
    {
        public static void __Register(IntPtr L)
        {
            // The translator is looked up per Lua state. It holds the mapping between Lua values
            // and C# objects that every callback below relies on.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(PageController);
            // The counts passed here match the registrations that follow: 19 METHOD_IDX entries, 6
            // GETTER_IDX entries and 3 SETTER_IDX entries. If a RegisterFunc call is added or
            // removed, these numbers must be kept in step with it.
            Utils.BeginObjectRegister(type, L, translator, 0, 19, 6, 3);
            
            // Each METHOD_IDX entry binds a Lua method name to a callback. Lua calls these with
            // the object first, as in obj:DismissAllPopPage(), which puts the controller in slot
            // 1.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DismissAllPopPage", _m_DismissAllPopPage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowBasePage", _m_ShowBasePage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowPopPage", _m_ShowPopPage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "HidePage", _m_HidePage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetPageDepth", _m_SetPageDepth);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetPageDepth", _m_GetPageDepth);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetPageOptions", _m_SetPageOptions);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetActivePage", _m_GetActivePage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "CreateSubGameObject", _m_CreateSubGameObject);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "CreatePopupObject", _m_CreatePopupObject);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Release", _m_Release);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowPausePage", _m_ShowPausePage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsPopPageActive", _m_IsPopPageActive);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowCalibratePage", _m_ShowCalibratePage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowPvpRewardPage", _m_ShowPvpRewardPage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowPvpScorePage", _m_ShowPvpScorePage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowPvpRematchPage", _m_ShowPvpRematchPage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ShowWaitOpponentPage", _m_ShowWaitOpponentPage);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DisactiveWaitOpponentPage", _m_DisactiveWaitOpponentPage);
            
            // CurrentBasePage, LastBasePage and currentPages get both a getter and a setter below.
            // IsMainPageActive, IsCloseUpPageActive and HasPopPage get only a getter, so Lua can
            // read them but not assign them.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsMainPageActive", _g_get_IsMainPageActive);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsCloseUpPageActive", _g_get_IsCloseUpPageActive);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "HasPopPage", _g_get_HasPopPage);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurrentBasePage", _g_get_CurrentBasePage);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LastBasePage", _g_get_LastBasePage);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "currentPages", _g_get_currentPages);
            
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurrentBasePage", _s_set_CurrentBasePage);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastBasePage", _s_set_LastBasePage);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "currentPages", _s_set_currentPages);
            
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            
            // The class table gets __CreateInstance as its constructor, plus the class-level
            // entries registered next.
            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 0, 0);
            // Lua sees the literal values 1000 and 10 stored here at registration, not a live read
            // from PageController.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "TopDepth", 1000);
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "depthInterval", 10);
            
            Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// Builds a PageController only when the stack holds exactly one value, the table being
        /// called, which means no constructor arguments were given. Any extra argument skips the
        /// branch and ends in the invalid-arguments error. On success the new object is pushed as
        /// the single return value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    PageController gen_ret = new PageController();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
            }
            catch(Exception e)
            {
                // luaL_error raises a Lua error and does not return normally; the return statement
                // only satisfies the int signature.
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to PageController constructor!");
        }
		
		/// <summary>
		/// Takes nothing but self and pushes nothing, so it returns 0. Extra Lua arguments are
		/// ignored.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DismissAllPopPage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The cast throws if slot 1 holds a different C# type, and a null object fails at
                // the call below. Both are turned into Lua errors by the catch, for example when a
                // script uses a dot instead of a colon and slot 1 is not the controller.
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                obj.DismissAllPopPage(  );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Picks one of two ShowBasePage overloads by stack size. Three values (self, name,
		/// PageData), as in obj:ShowBasePage(name, data), select the two-argument form. Two values
		/// select the name-only form. A name that is neither string nor nil, or a third value not
		/// assignable to PageData, matches no branch and falls through to the invalid-arguments
		/// error.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowBasePage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // The nil test lets a script pass nil as the page name and still match this
                // overload.
                if(gen_param_count == 3&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&&translator.Assignable<PageData>(L, 3))
                {
                    string _pageName = LuaAPI.lua_tostring(L, 2);
                    PageData _pageData = (PageData)translator.GetObject(L, 3, typeof(PageData));
                    
                    obj.ShowBasePage( _pageName, _pageData );
                    
                    return 0;
                }
                // Only exactly two stack values reach this branch; four or more values match
                // neither test.
                if(gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string _pageName = LuaAPI.lua_tostring(L, 2);
                    
                    obj.ShowBasePage( _pageName );
                    
                    return 0;
                }
                
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            // Reached only when no overload test passed. An exception raised inside a branch has
            // already left through the catch.
            return LuaAPI.luaL_error(L, "invalid arguments to PageController.ShowBasePage!");
        }
		
		/// <summary>
		/// Resolves overloads the same way as ShowBasePage. Each branch pushes the GameObject
		/// returned by ShowPopPage, so the Lua caller receives one value.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowPopPage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 3&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&&translator.Assignable<PageData>(L, 3))
                {
                    string _pageName = LuaAPI.lua_tostring(L, 2);
                    PageData _pageData = (PageData)translator.GetObject(L, 3, typeof(PageData));
                    
                        UnityEngine.GameObject gen_ret = obj.ShowPopPage( _pageName, _pageData );
                        translator.Push(L, gen_ret);
                    return 1;
                }
                if(gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string _pageName = LuaAPI.lua_tostring(L, 2);
                    
                        UnityEngine.GameObject gen_ret = obj.ShowPopPage( _pageName );
                        translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to PageController.ShowPopPage!");
        }
		
		/// <summary>
		/// Uses the same overload selection as ShowBasePage, with an optional PageData third
		/// argument and no value returned to Lua.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_HidePage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                if(gen_param_count == 3&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&&translator.Assignable<PageData>(L, 3))
                {
                    string _pageName = LuaAPI.lua_tostring(L, 2);
                    PageData _pageData = (PageData)translator.GetObject(L, 3, typeof(PageData));
                    
                    obj.HidePage( _pageName, _pageData );
                    
                    return 0;
                }
                if(gen_param_count == 2&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING))
                {
                    string _pageName = LuaAPI.lua_tostring(L, 2);
                    
                    obj.HidePage( _pageName );
                    
                    return 0;
                }
                
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to PageController.HidePage!");
        }
		
		/// <summary>
		/// Unlike the overloaded methods, this reads slots 2 and 3 without any type or count check,
		/// so whatever the script passes is converted as-is.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetPageDepth(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                string _pageName = LuaAPI.lua_tostring(L, 2);
                int _set = LuaAPI.xlua_tointeger(L, 3);
                
                obj.SetPageDepth( _pageName, _set );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Pushes the int depth as a Lua integer, so the call yields one value.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetPageDepth(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                string _pageName = LuaAPI.lua_tostring(L, 2);
                
                    int gen_ret = obj.GetPageDepth( _pageName );
                    LuaAPI.xlua_pushinteger(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// The PageData in slot 3 is not tested with Assignable first. A non-PageData object
		/// returned by GetObject makes the cast throw, and the catch reports it as a Lua error.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetPageOptions(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                string _pageName = LuaAPI.lua_tostring(L, 2);
                PageData _pageData = (PageData)translator.GetObject(L, 3, typeof(PageData));
                
                obj.SetPageOptions( _pageName, _pageData );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Looks up the page by name and returns its GameObject as the single Lua result.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetActivePage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                string _pageName = LuaAPI.lua_tostring(L, 2);
                
                    UnityEngine.GameObject gen_ret = obj.GetActivePage( _pageName );
                    translator.Push(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Passes the name through unchecked and pushes the GameObject that CreateSubGameObject
		/// returns.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateSubGameObject(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                string _pageName = LuaAPI.lua_tostring(L, 2);
                
                    UnityEngine.GameObject gen_ret = obj.CreateSubGameObject( _pageName );
                    translator.Push(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Works like CreateSubGameObject, but returns what CreatePopupObject gives back for the
		/// name.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreatePopupObject(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                string _pageName = LuaAPI.lua_tostring(L, 2);
                
                    UnityEngine.GameObject gen_ret = obj.CreatePopupObject( _pageName );
                    translator.Push(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Takes no arguments and returns nothing; only slot 1 is read.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Release(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                obj.Release(  );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// lua_toboolean follows Lua truthiness: nil, false or a missing argument give false, and
		/// anything else gives true, including 0. So obj:ShowPausePage(0) passes true.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowPausePage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                bool _val = LuaAPI.lua_toboolean(L, 2);
                
                obj.ShowPausePage( _val );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Pushes the result as a Lua boolean, giving the caller one value.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsPopPageActive(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                string _pageName = LuaAPI.lua_tostring(L, 2);
                
                    bool gen_ret = obj.IsPopPageActive( _pageName );
                    LuaAPI.lua_pushboolean(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// The flag uses the same Lua truthiness as ShowPausePage, so omitting it passes false.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowCalibratePage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                bool _needCalibrate = LuaAPI.lua_toboolean(L, 2);
                
                obj.ShowCalibratePage( _needCalibrate );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Takes nothing beyond self and pushes the GameObject returned by ShowPvpRewardPage.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowPvpRewardPage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                
                    UnityEngine.GameObject gen_ret = obj.ShowPvpRewardPage(  );
                    translator.Push(L, gen_ret);
                return 1;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// The flag uses Lua truthiness: a missing argument passes false, and 0 passes true.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowPvpScorePage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                bool _interactable = LuaAPI.lua_toboolean(L, 2);
                
                obj.ShowPvpScorePage( _interactable );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// No arguments and no results.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowPvpRematchPage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                obj.ShowPvpRematchPage(  );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// Same boolean conversion as ShowPvpScorePage.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ShowWaitOpponentPage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                bool _interactable = LuaAPI.lua_toboolean(L, 2);
                
                obj.ShowWaitOpponentPage( _interactable );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// No arguments and no results; only slot 1 is read.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_DisactiveWaitOpponentPage(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                obj.DisactiveWaitOpponentPage(  );
                
                return 0;
            }
            catch(Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
		
		/// <summary>
		/// A getter receives the object in slot 1 and pushes one value. The push sits inside the
		/// try, so a failing property read becomes a Lua error, and return 1 is reached only on
		/// success.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsMainPageActive(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, obj.IsMainPageActive);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsCloseUpPageActive(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, obj.IsCloseUpPageActive);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_HasPopPage(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, obj.HasPopPage);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
		/// <summary>
		/// The string property is pushed as a Lua string.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_CurrentBasePage(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, obj.CurrentBasePage);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_LastBasePage(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, obj.LastBasePage);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
		/// <summary>
		/// The HashSet&lt;BasePage&gt; is pushed through the translator as a C# object, so Lua
		/// works with it through its C# members rather than as a Lua table.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_currentPages(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                translator.Push(L, obj.currentPages);
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
        
        /// <summary>
        /// A setter reads the new value from slot 2, pushes nothing and returns 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_CurrentBasePage(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                obj.CurrentBasePage = LuaAPI.lua_tostring(L, 2);
            
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_LastBasePage(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                obj.LastBasePage = LuaAPI.lua_tostring(L, 2);
            
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_currentPages(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PageController obj = (PageController)translator.FastGetCSObj(L, 1);
                // The slot 2 value must convert to HashSet<BasePage>. A different type makes the
                // cast throw, which the catch turns into a Lua error.
                obj.currentPages = (System.Collections.Generic.HashSet<BasePage>)translator.GetObject(L, 2, typeof(System.Collections.Generic.HashSet<BasePage>));
            
            } catch(Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
	}
}
