// Stand-in for xLua's LuaDLL: the lua_*/xlua_* calls of the generated code, over KeraLua's native Lua 5.4.
using System;
using KeraLua;

namespace XLua
{
	/// <summary>
	/// Only three Lua type tags are named here, so any other type comes back as an unnamed number;
	/// xLua's LuaTypes also names nil, light userdata, table, function, userdata and thread.
	/// </summary>
	public enum LuaTypes { LUA_TBOOLEAN = 1, LUA_TNUMBER = 3, LUA_TSTRING = 4 }

	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}

namespace XLua.LuaDLL
{
	public delegate int lua_CSFunction(IntPtr L);

	public static class Lua
	{
		// luaL_error cannot unwind through C# frames: it returns this tag and the message, and the Lua side
		// wrapper of every C# function (ObjectTranslator's boot chunk) raises the error.
		internal static readonly IntPtr ErrorTag = new IntPtr(0x784c7561);

		internal static KeraLua.Lua S(IntPtr L) { return KeraLua.Lua.FromIntPtr(L); }

		public static int lua_gettop(IntPtr L) { return S(L).GetTop(); }
		public static void lua_settop(IntPtr L, int top) { S(L).SetTop(top); }
		public static LuaTypes lua_type(IntPtr L, int idx) { return (LuaTypes)S(L).Type(idx); }
		public static bool lua_isnil(IntPtr L, int idx) { return S(L).IsNil(idx); }
		public static string lua_tostring(IntPtr L, int idx) { return S(L).ToString(idx, false); }
		public static double lua_tonumber(IntPtr L, int idx) { return S(L).ToNumber(idx); }
		public static bool lua_toboolean(IntPtr L, int idx) { return S(L).ToBoolean(idx); }
		public static int xlua_tointeger(IntPtr L, int idx) { return (int)S(L).ToInteger(idx); }
		public static long lua_toint64(IntPtr L, int idx) { return S(L).ToInteger(idx); }
		public static void xlua_pushinteger(IntPtr L, int n) { S(L).PushInteger(n); }
		public static void lua_pushnumber(IntPtr L, double n) { S(L).PushNumber(n); }
		public static void lua_pushboolean(IntPtr L, bool b) { S(L).PushBoolean(b); }
		public static void lua_pushstring(IntPtr L, string s) { if (s == null) S(L).PushNil(); else S(L).PushString(s); }
		public static void lua_pushstring(IntPtr L, byte[] s) { if (s == null) S(L).PushNil(); else S(L).PushBuffer(s); }
		public static bool xlua_is_eq_str(IntPtr L, int idx, string s) { return S(L).Type(idx) == LuaType.String && lua_tostring(L, idx) == s; }
		public static void lua_getref(IntPtr L, int reference) { S(L).RawGetInteger(LuaRegistry.Index, reference); }
		public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc) { return (int)S(L).PCall(nArgs, nResults, errfunc); }

		public static int load_error_func(IntPtr L, int reference)
		{
			lua_getref(L, reference);
			return lua_gettop(L);
		}

		public static int luaL_error(IntPtr L, string message)
		{
			S(L).PushLightUserData(ErrorTag);
			S(L).PushString(message);
			return 2;
		}
	}
}
