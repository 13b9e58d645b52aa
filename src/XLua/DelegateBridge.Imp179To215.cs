/*
 * Adapts Lua functions to fixed C# signatures: each method invokes the Lua function referenced by
 * luaReference with its C# arguments and turns the single Lua result into a typed C# value. Every
 * method runs the same sequence under luaEnv.luaEnvLock: load the error handler from errorFuncRef,
 * push the target function, push the arguments in parameter order, call lua_pcall asking for one
 * result, throw on a nonzero status, convert the value at errFunc + 1, then reset the stack top to
 * errFunc - 1. All of them share luaEnv's raw Lua state and translator, so each call must leave
 * the stack as it found it. The methods differ only in how arguments are pushed (raw API calls,
 * type-named translator pushes, the general Push, or PushAny) and how the result is read (raw
 * conversion, translator.Get with an out value, or GetObject plus a cast).
 */
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Calls the referenced Lua function with no arguments and reads its one result as a
        /// UnityEngine.Color; the other methods follow this layout, adding pushes or changing the
        /// result conversion.
        /// </summary>
        public UnityEngine.Color __Gen_Delegate_Imp179()
        {
            // Serializes use of the single raw Lua state shared by every bridge of this
            // environment; C# releases the lock even when ThrowExceptionFromError throws, so a
            // failed call never leaves it held.
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                // errFunc is used as the stack index of the handler just loaded: with stack height
                // h on entry, errFunc is h + 1, the function goes to h + 2, and after a one-result
                // call the result also sits at h + 2, which is errFunc + 1.
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                // The function must sit directly above the handler and below all arguments,
                // because lua_pcall takes the function from just beneath its nargs arguments.
                LuaDLL.Lua.lua_getref(L, luaReference);
                
                // nargs 0 and nresults 1: Lua pads a missing return with nil and drops extra
                // returns, so on success exactly one value is left at errFunc + 1; passing errFunc
                // makes the loaded handler the message handler.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 1, errFunc);
                // On a nonzero status Lua has replaced the function and arguments with a single
                // error value; errFunc - 1, the stack height before the handler was loaded, is
                // handed to the error path so it knows where this call's stack use began.
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Color is a value type, so it is read through translator.Get with an out variable
                // instead of GetObject plus a cast.
                UnityEngine.Color __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                // Dropping the top to errFunc - 1 removes both the result and the handler,
                // restoring the entry height; it runs only after the result has been copied out,
                // since the slot at errFunc + 1 no longer holds it afterwards.
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a SupplyBoxType through the translator's type-named push and expects a string
        /// back.
        /// </summary>
        public string __Gen_Delegate_Imp180(SupplyBoxType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushSupplyBoxType(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The single result slot is converted with lua_tostring; what a nil or non-string
                // return yields is decided by that conversion, not by this method.
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same shape as Imp180, but for a PlaneCategory pushed with PushPlaneCategory.
        /// </summary>
        public string __Gen_Delegate_Imp181(PlaneCategory p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushPlaneCategory(L, p0);
                
                // nargs is 1 because exactly one value, p0, was pushed after the function;
                // changing the pushes without changing this count would make Lua pick the wrong
                // slot as the function.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes the same PlaneCategory argument as Imp181 but converts the result to Color with
        /// translator.Get instead of to a string.
        /// </summary>
        public UnityEngine.Color __Gen_Delegate_Imp182(PlaneCategory p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushPlaneCategory(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                UnityEngine.Color __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Maps a CostType argument to a string result.
        /// </summary>
        public string __Gen_Delegate_Imp183(CostType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushCostType(L, p0);
                
                // One argument was pushed, so one is declared; the result count stays 1 like every
                // method here.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// First of the two-argument forms: arguments are pushed left to right, so the Lua function
        /// receives p0 as its first parameter and p1 as its second.
        /// </summary>
        public string __Gen_Delegate_Imp184(EquipmentType p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushEquipmentType(L, p0);
                // The int goes through xlua_pushinteger, so Lua receives it as an integer value,
                // not as a float.
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                
                // 2 matches the enum push and the integer push above.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same as Imp184 except that WeaponType goes through translator.Push rather than a
        /// type-named push method.
        /// </summary>
        public string __Gen_Delegate_Imp185(WeaponType p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Needs no translator, since the float argument and the string result both use raw API
        /// calls.
        /// </summary>
        public string __Gen_Delegate_Imp186(float p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
                // The float is widened to a Lua number on push; for example, 0.1f reaches Lua as
                // the double nearest that float (about 0.10000000149), not as exactly 0.1.
                LuaAPI.lua_pushnumber(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Spreads an object array into separate Lua arguments and maps the one result to a
        /// Hashtable.
        /// </summary>
        public System.Collections.Hashtable __Gen_Delegate_Imp187(object[] p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                // A null array adds no arguments, the same as an empty one; elements go through
                // PushAny because their static type is only object.
                if (p0 != null)
                {
                    for (int __gen_i = 0; __gen_i < p0.Length; __gen_i++)
                    {
                        translator.PushAny(L, p0[__gen_i]);
                    }
                }
                
                // The argument count is the array length: for p0 of length 3 this is 0 + 3 = 3,
                // and for null it is 0, so the Lua function is called with no arguments.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 0 + (p0 == null ? 0 : p0.Length), 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject is asked for a Hashtable and its result is cast; a null return passes
                // the cast, while an object of another type makes the cast throw
                // InvalidCastException.
                System.Collections.Hashtable __gen_ret = (System.Collections.Hashtable)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Hashtable));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Pushes one fixed leading object, then spreads p1 after it as further arguments.
        /// </summary>
        public string __Gen_Delegate_Imp188(object p0, object[] p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                if (p1 != null)
                {
                    for (int __gen_i = 0; __gen_i < p1.Length; __gen_i++)
                    {
                        translator.PushAny(L, p1[__gen_i]);
                    }
                }
                
                // With p1 = {a, b} the Lua call gets 1 + 2 = 3 arguments in the order p0, a, b;
                // with p1 null it gets only p0.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1 + (p1 == null ? 0 : p1.Length), 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Maps a single EquipmentType to a string; Imp184 and Imp190 take the same enum followed
        /// by one or two ints.
        /// </summary>
        public string __Gen_Delegate_Imp189(EquipmentType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushEquipmentType(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Three arguments in parameter order: the enum first, then both ints as Lua integers.
        /// </summary>
        public string __Gen_Delegate_Imp190(EquipmentType p0, int p1, int p2)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushEquipmentType(L, p0);
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                LuaDLL.Lua.xlua_pushinteger(L, p2);
                
                // 3 counts p0, p1 and p2; each push above must be matched here or the slot Lua
                // treats as the function shifts.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Turns an int into a Color, reading the result through the translator's value-type Get.
        /// </summary>
        public UnityEngine.Color __Gen_Delegate_Imp191(int p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushinteger(L, p0);
                
                // One integer argument and one requested result.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                UnityEngine.Color __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Maps an EquipmentType to a UnityEngine.Vector3.
        /// </summary>
        public UnityEngine.Vector3 __Gen_Delegate_Imp192(EquipmentType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushEquipmentType(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Vector3 is a value type and, like Color, is read through translator.Get with an
                // out variable.
                UnityEngine.Vector3 __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends an EquipmentNature through translator.Push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp193(EquipmentNature p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a PlaneNature through its type-named push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp194(PlaneNature p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushPlaneNature(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Two ints in, string out, using only raw API calls, so no translator is fetched.
        /// </summary>
        public string __Gen_Delegate_Imp195(int p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushinteger(L, p0);
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                
                // 2 matches the two integer pushes, p0 below p1.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Maps a PlaneAttrType, pushed with its type-named method, to a string.
        /// </summary>
        public string __Gen_Delegate_Imp196(PlaneAttrType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushPlaneAttrType(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes any object to Lua and reads back a FigureTextureEnum.
        /// </summary>
        public FigureTextureEnum __Gen_Delegate_Imp197(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The enum result is read through translator.Get with an out variable, as for
                // other value types here.
                FigureTextureEnum __gen_ret; translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Four floats in, a Color out; the floats are pushed p0 through p3, so the Lua function
        /// receives them in that order.
        /// </summary>
        public UnityEngine.Color __Gen_Delegate_Imp198(float p0, float p1, float p2, float p3)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaAPI.lua_pushnumber(L, p0);
                LuaAPI.lua_pushnumber(L, p1);
                LuaAPI.lua_pushnumber(L, p2);
                LuaAPI.lua_pushnumber(L, p3);
                
                // 4 counts the four number pushes above.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                UnityEngine.Color __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Maps a SupplyBoxType to an int, unlike Imp180, which maps the same enum to a string.
        /// </summary>
        public int __Gen_Delegate_Imp199(SupplyBoxType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushSupplyBoxType(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The int result is read with xlua_tointeger straight from the result slot,
                // without the translator.
                int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes any object and expects a List of SupplyBoxObject back.
        /// </summary>
        public System.Collections.Generic.List<SupplyBoxObject> __Gen_Delegate_Imp200(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The cast succeeds for null or a matching List; any other object returned by
                // GetObject makes it throw InvalidCastException before the stack is reset.
                System.Collections.Generic.List<SupplyBoxObject> __gen_ret = (System.Collections.Generic.List<SupplyBoxObject>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<SupplyBoxObject>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a WeaponPropertyType through translator.Push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp201(WeaponPropertyType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a TutorialHint through translator.Push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp202(TutorialHint p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends an AchievementUnlockType through translator.Push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp203(AchievementUnlockType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Like Imp203, but extra values from p1 follow the enum as separate arguments.
        /// </summary>
        public string __Gen_Delegate_Imp204(AchievementUnlockType p0, object[] p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                if (p1 != null)
                {
                    for (int __gen_i = 0; __gen_i < p1.Length; __gen_i++)
                    {
                        translator.PushAny(L, p1[__gen_i]);
                    }
                }
                
                // With p1 of length 2 the Lua call gets 1 + 2 = 3 arguments; with p1 null or empty
                // it gets only the enum.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1 + (p1 == null ? 0 : p1.Length), 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a PremiumType through translator.Push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp205(PremiumType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends an EquipmentEffect through translator.Push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp206(EquipmentEffect p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a TechPropertyType through translator.Push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp207(TechPropertyType p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a GameModes value through its type-named push and expects a string.
        /// </summary>
        public string __Gen_Delegate_Imp208(GameModes p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushGameModes(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Like Imp208, but p1's elements follow the GameModes value as separate Lua arguments.
        /// </summary>
        public string __Gen_Delegate_Imp209(GameModes p0, object[] p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushGameModes(L, p0);
                if (p1 != null)
                {
                    for (int __gen_i = 0; __gen_i < p1.Length; __gen_i++)
                    {
                        translator.PushAny(L, p1[__gen_i]);
                    }
                }
                
                // The count is 1 for the enum plus p1's length; a null p1 counts as 0, matching
                // the skipped loop.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1 + (p1 == null ? 0 : p1.Length), 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// A double and a nested TimeFormatter enum in, a string out.
        /// </summary>
        public string __Gen_Delegate_Imp210(double p0, TimeFormatter.TimeUnitType p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                // A double is pushed as a Lua number without the widening a float goes through.
                LuaAPI.lua_pushnumber(L, p0);
                // The nested enum goes through its own type-named push, placing it as the second
                // argument.
                translator.PushTimeFormatterTimeUnitType(L, p1);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// A float and a bool in, a string out, with no translator involved.
        /// </summary>
        public string __Gen_Delegate_Imp211(float p0, bool p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaAPI.lua_pushnumber(L, p0);
                // The bool is pushed as a Lua boolean, so the Lua side sees true or false, not a
                // number.
                LuaAPI.lua_pushboolean(L, p1);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaAPI.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes any object and reads the result as a double.
        /// </summary>
        public double __Gen_Delegate_Imp212(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // lua_tonumber reads the result slot directly as a double; no translator
                // conversion is involved.
                double __gen_ret = LuaAPI.lua_tonumber(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes any object and expects a List of Cost back.
        /// </summary>
        public System.Collections.Generic.List<Cost> __Gen_Delegate_Imp213(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject is given the exact List type; a null return passes the cast and is
                // returned as null.
                System.Collections.Generic.List<Cost> __gen_ret = (System.Collections.Generic.List<Cost>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<Cost>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// An object and an int in, an int out.
        /// </summary>
        public int __Gen_Delegate_Imp214(object p0, int p1)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                LuaDLL.Lua.xlua_pushinteger(L, p1);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Both the int argument and the int result use the raw integer calls; only the
                // object argument needs the translator.
                int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes any object and expects a List of MapBuilding back.
        /// </summary>
        public System.Collections.Generic.List<MapBuilding> __Gen_Delegate_Imp215(object p0)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                var translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, p0);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The converted list is held in a C# local before the stack is reset, so
                // discarding the Lua slot afterwards does not lose it.
                System.Collections.Generic.List<MapBuilding> __gen_ret = (System.Collections.Generic.List<MapBuilding>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<MapBuilding>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
    }
}
