/*
 * Exposes the static TimeEx type to Lua as a class table with PauseTime, ResumeTime and a
 * read-only IsPaused getter. No instance members are registered, and calling the class table
 * always raises an error. Each wrapper calls the static member directly without reading any stack
 * arguments, and turns any C# exception into a Lua error.
 */
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class TimeExWrap
    {
        public static void __Register(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(TimeEx);
            // Zero counts throughout because TimeEx exposes nothing through instances.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The final counts give one static getter, matching the single IsPaused registration,
            // and no static setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 3, 1, 0);
            // Registered in the class table, so Lua calls these as TimeEx.PauseTime() and
            // TimeEx.ResumeTime() with dot syntax and no receiver.
            Utils.RegisterFunc(L, Utils.CLS_IDX, "PauseTime", _m_PauseTime_xlua_st_);
            Utils.RegisterFunc(L, Utils.CLS_IDX, "ResumeTime", _m_ResumeTime_xlua_st_);

            // With no static setter registered, IsPaused can be read but not assigned from Lua.
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "IsPaused", _g_get_IsPaused);

            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            // Calling TimeEx() from Lua always lands here and raises this error.
            return LuaAPI.luaL_error(L, "TimeEx does not have a constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_PauseTime_xlua_st_(RealStatePtr L)
        {
            try
            {
                // Any arguments Lua passes are ignored; the stack is never read.
                TimeEx.PauseTime();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _m_ResumeTime_xlua_st_(RealStatePtr L)
        {
            try
            {
                TimeEx.ResumeTime();
                return 0;
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static int _g_get_IsPaused(RealStatePtr L)
        {
            try
            {
                // The flag is read from C# on every access and pushed as a Lua boolean.
                LuaAPI.lua_pushboolean(L, TimeEx.IsPaused);
            }
            catch (System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }
    }
}
