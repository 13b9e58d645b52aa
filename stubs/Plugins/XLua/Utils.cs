// Stand-in for xLua's Utils: the register calls of the generated wraps, building a type's metatable (methods,
// getters, setters) and its class table (static members, constructor) on the Lua stack.
using System;
using KeraLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
	public static class Utils
	{
		public const int METHOD_IDX = -3;
		public const int GETTER_IDX = -2;
		public const int SETTER_IDX = -1;
		public const int CLS_IDX = -4;
		public const int CLS_GETTER_IDX = -2;

		public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count,
			int getter_count, int setter_count, int type_id = -1)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			s.NewMetaTable(type.FullName);
			s.NewTable();
			s.NewTable();
			s.NewTable();
		}

		public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
			lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
		{
			// The indexer, new-indexer, base type and array accessors are ignored here, so any
			// member not in the wrap's tables falls to the reflection lookup; xLua's
			// EndObjectRegister builds these into the metatable's __index and __newindex.
			translator.CallHelper(L, "obj", 4);
		}

		public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
			int static_getter_count, int static_setter_count)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			s.NewTable();
			s.NewTable();
			if (creator != null)
				RegisterFunc(L, -1, "__call", creator);
			s.NewTable();
			s.NewTable();
		}

		public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			s.PushCopy(-4);
			translator.classRefs[type] = s.Ref(LuaRegistry.Index);
			translator.PushAny(L, type);
			s.Insert(-3);
			translator.CallHelper(L, "cls", 5);
		}

		public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			idx = s.AbsIndex(idx);
			s.PushString(name);
			ObjectTranslatorPool.Instance.Find(L).PushCSFunction(L, func);
			s.RawSet(idx);
		}

		public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			idx = s.AbsIndex(idx);
			s.PushString(name);
			translator.PushAny(L, obj);
			s.RawSet(idx);
		}
	}
}
