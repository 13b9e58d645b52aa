// Stand-in for xLua's ObjectTranslator and ObjectTranslatorPool: a C# object in Lua is a userdata holding its slot
// in a list, with its type's metatable; a type's metatable and class table (CS.<full name>) come from its generated
// wrap, and what no wrap covers is reached by reflection. xlua.hotfix(CS.<class>, 'Method', f) sets the class's
// __Hotfix0_Method field (nil clears it) and opens its private members to Lua.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
	public partial class ObjectTranslator
	{
		const string Boot = @"
local E, oget, oset, sget, sset, gc, eq, str, find, loadcs, hotfix = ...
local function chk(s, ...)
	if s == E then error((...), 2) end
	return s, ...
end
local function wrap(f) return function(...) return chk(f(...)) end end
oget, oset, sget, sset, gc, eq, str, find, loadcs, hotfix = wrap(oget), wrap(oset), wrap(sget), wrap(sset), wrap(gc), wrap(eq), wrap(str), wrap(find), wrap(loadcs), wrap(hotfix)
local H = {wrap = wrap}
local types = setmetatable({}, {__mode = 'k'})
xlua = {hotfix = function(cs, name, f) hotfix(types[cs], name, f) end}
function H.obj(m, methods, getters, setters)
	m.__index = function(o, k)
		local f = methods[k]
		if f ~= nil then return f end
		f = getters[k]
		if f ~= nil then return f(o) end
		local v, keep = oget(o, k)
		if keep then methods[k] = v end
		return v
	end
	m.__newindex = function(o, k, v)
		local f = setters[k]
		if f ~= nil then f(o, v) else oset(o, k, v) end
	end
	m.__gc, m.__eq, m.__tostring = gc, eq, str
end
function H.cls(c, m, T, getters, setters)
	m.__index = function(_, k)
		local f = getters[k]
		if f ~= nil then return f() end
		local v, keep = sget(T, k)
		if keep then rawset(c, k, v) end
		return v
	end
	m.__newindex = function(_, k, v)
		local f = setters[k]
		if f ~= nil then f(v) else sset(T, k, v) end
	end
	setmetatable(c, m)
	types[c] = T
end
local function ns(path)
	return setmetatable({}, {__index = function(t, k)
		local name = path and path .. '.' .. k or k
		local v = find(name) or ns(name)
		rawset(t, k, v)
		return v
	end})
end
CS = ns()
table.insert(package.searchers, 2, function(name)
	local s, path = loadcs(name)
	if s == nil then return '\n\tno custom loader file \'' .. name .. '\'' end
	return assert(load(s, '@' .. path))
end)
return H
";

		readonly LuaEnv luaEnv;
		readonly int helpersRef;
		readonly List<object> objects = new List<object>();
		readonly Stack<int> freeSlots = new Stack<int>();
		readonly List<KeraLua.LuaFunction> callbacks = new List<KeraLua.LuaFunction>();
		readonly Dictionary<Type, Action<IntPtr>> loaders = new Dictionary<Type, Action<IntPtr>>();
		readonly HashSet<Type> loaded = new HashSet<Type>();
		internal readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
		readonly HashSet<Type> privateAccessible = new HashSet<Type>();

		// The generated registration of the wraps (XLuaGenAutoRegister).
		partial void InitGenWraps();

		public ObjectTranslator(LuaEnv luaenv, IntPtr L)
		{
			luaEnv = luaenv;
			ObjectTranslatorPool.Instance.Add(L, this);
			InitGenWraps();
			KeraLua.Lua s = LuaAPI.S(L);
			s.LoadString(Boot, "xlua");
			s.PushLightUserData(LuaAPI.ErrorTag);
			foreach (lua_CSFunction f in new lua_CSFunction[] { l => Access(l, false, false), l => Access(l, false, true),
				l => Access(l, true, false), l => Access(l, true, true), Gc, Eq, ToStr, FindType, LoadCustom, Hotfix })
				PushRaw(L, f);
			s.Call(11, 1);
			helpersRef = s.Ref(LuaRegistry.Index);
		}

		public void DelayWrapLoader(Type type, Action<IntPtr> loader)
		{
			loaders[type] = loader;
		}

		void EnsureType(IntPtr L, Type type)
		{
			if (!loaded.Add(type))
				return;
			Action<IntPtr> loader;
			if (loaders.TryGetValue(type, out loader))
			{
				loader(L);
				return;
			}
			Utils.BeginObjectRegister(type, L, this, 0, 0, 0, 0);
			Utils.EndObjectRegister(type, L, this, null, null, null, null, null);
			Utils.BeginClassRegister(type, L, null, 0, 0, 0);
			Utils.EndClassRegister(type, L, this);
		}

		internal void CallHelper(IntPtr L, string name, int nArgs, int nResults = 0)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			LuaAPI.lua_getref(L, helpersRef);
			s.GetField(-1, name);
			s.Remove(-2);
			s.Insert(-nArgs - 1);
			s.Call(nArgs, nResults);
		}

		void PushRaw(IntPtr L, lua_CSFunction f)
		{
			KeraLua.LuaFunction fn = l =>
			{
				try { return f(l); }
				catch (Exception e) { return LuaAPI.luaL_error(l, "c# exception:" + (e.InnerException ?? e)); }
			};
			callbacks.Add(fn);
			LuaAPI.S(L).PushCFunction(fn);
		}

		internal void PushCSFunction(IntPtr L, lua_CSFunction f)
		{
			PushRaw(L, f);
			CallHelper(L, "wrap", 1, 1);
		}

		public void Push(IntPtr L, object o)
		{
			PushAny(L, o);
		}

		public void PushAny(IntPtr L, object o)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			switch (o)
			{
				case null: s.PushNil(); return;
				case bool b: s.PushBoolean(b); return;
				case string str: s.PushString(str); return;
				case LuaBase lb: lb.Push(L); return;
				case IConvertible c when o.GetType().IsPrimitive:
					if (o is float || o is double) s.PushNumber(c.ToDouble(null)); else s.PushInteger(c.ToInt64(null));
					return;
			}
			Type type = o.GetType();
			EnsureType(L, type);
			int slot;
			if (freeSlots.Count > 0)
				objects[slot = freeSlots.Pop()] = o;
			else
			{
				slot = objects.Count;
				objects.Add(o);
			}
			// Every push takes a new slot and a new userdata, so one object pushed twice gives two
			// distinct userdata that compare equal only through __eq; xLua keeps one userdata per
			// reference-type object and pushes that again.
			Marshal.WriteInt32(s.NewUserData(4), slot);
			s.GetMetaTable(type.FullName);
			s.SetMetaTable(-2);
		}

		public object FastGetCSObj(IntPtr L, int index)
		{
			return objects[Marshal.ReadInt32(LuaAPI.S(L).ToUserData(index))];
		}

		public object GetObject(IntPtr L, int index, Type type)
		{
			KeraLua.Lua s = LuaAPI.S(L);
			switch (s.Type(index))
			{
				case LuaType.Boolean: return s.ToBoolean(index);
				case LuaType.String: return s.ToString(index, false);
				case LuaType.Number:
					if (type.IsEnum) return Enum.ToObject(type, s.ToInteger(index));
					if (type == typeof(object)) return s.IsInteger(index) ? s.ToInteger(index) : (object)s.ToNumber(index);
					return Convert.ChangeType(s.ToNumber(index), type);
				case LuaType.UserData: return FastGetCSObj(L, index);
				case LuaType.Function:
				case LuaType.Table:
					s.PushCopy(index);
					int reference = s.Ref(LuaRegistry.Index);
					if (typeof(Delegate).IsAssignableFrom(type)) return new DelegateBridge(reference, luaEnv).GetDelegateByType(type);
					return s.Type(index) == LuaType.Table ? new LuaTable(reference, luaEnv) : (object)new LuaFunction(reference, luaEnv);
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		public void Get<T>(IntPtr L, int index, out T v)
		{
			v = (T)GetObject(L, index, typeof(T));
		}

		public bool Assignable<T>(IntPtr L, int index)
		{
			return Assignable(L, index, typeof(T));
		}

		bool Assignable(IntPtr L, int index, Type type)
		{
			switch (LuaAPI.S(L).Type(index))
			{
				case LuaType.Nil: return !type.IsValueType;
				case LuaType.Boolean: return type.IsAssignableFrom(typeof(bool));
				case LuaType.Number: return type.IsPrimitive && type != typeof(bool) || type.IsEnum || type == typeof(object);
				case LuaType.String: return type.IsAssignableFrom(typeof(string));
				case LuaType.UserData: return type.IsInstanceOfType(FastGetCSObj(L, index));
				case LuaType.Function: return typeof(Delegate).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(LuaFunction));
				case LuaType.Table: return type.IsAssignableFrom(typeof(LuaTable));
			}
			return false;
		}

		// Reflection: (object or type, name[, value]); a method or nested class found is returned with true, to be kept.
		int Access(IntPtr L, bool isStatic, bool set)
		{
			object target = FastGetCSObj(L, 1);
			object obj = isStatic ? null : target;
			string name = LuaAPI.lua_tostring(L, 2);
			Type type = isStatic ? (Type)target : target.GetType();
			MemberInfo[] members = type.GetMember(name, BindingFlags.Public | BindingFlags.FlattenHierarchy
				| (isStatic ? BindingFlags.Static : BindingFlags.Instance) | (privateAccessible.Contains(type) ? BindingFlags.NonPublic : 0));
			foreach (MemberInfo m in members)
			{
				if (m is Type nested && !set)
				{
					PushClass(L, nested);
					LuaAPI.lua_pushboolean(L, true);
					return 2;
				}
				FieldInfo f = m as FieldInfo;
				PropertyInfo p = m as PropertyInfo;
				if (f == null && (p == null || p.GetIndexParameters().Length > 0))
					continue;
				if (!set)
				{
					PushAny(L, f != null ? f.GetValue(obj) : p.GetValue(obj));
					return 1;
				}
				if (f != null)
					f.SetValue(obj, GetObject(L, 3, f.FieldType));
				else
					p.SetValue(obj, GetObject(L, 3, p.PropertyType));
				return 0;
			}
			MethodInfo[] methods = members.OfType<MethodInfo>().ToArray();
			if (set || methods.Length == 0)
				return set ? LuaAPI.luaL_error(L, "no field or property " + name) : 0;
			PushCSFunction(L, l => Invoke(l, methods));
			LuaAPI.lua_pushboolean(L, true);
			return 2;
		}

		int Invoke(IntPtr L, MethodInfo[] methods)
		{
			int top = LuaAPI.lua_gettop(L);
			foreach (MethodInfo m in methods)
			{
				int first = m.IsStatic ? 1 : 2;
				ParameterInfo[] ps = m.GetParameters();
				Type rest = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false) ? ps[ps.Length - 1].ParameterType.GetElementType() : null;
				int n = rest == null ? ps.Length : ps.Length - 1;
				bool fits = (rest != null || top - first < ps.Length) && (m.IsStatic || Assignable(L, 1, m.DeclaringType));
				for (int i = 0; i < n && fits; i++)
					fits = first + i <= top ? Assignable(L, first + i, ps[i].ParameterType) : ps[i].HasDefaultValue;
				for (int i = first + n; i <= top && fits && rest != null; i++)
					fits = Assignable(L, i, rest);
				if (!fits)
					continue;
				object[] args = new object[ps.Length];
				for (int i = 0; i < n; i++)
					args[i] = first + i <= top ? GetObject(L, first + i, ps[i].ParameterType) : ps[i].DefaultValue;
				if (rest != null)
				{
					Array extra = Array.CreateInstance(rest, Math.Max(0, top - first - n + 1));
					for (int i = 0; i < extra.Length; i++)
						extra.SetValue(GetObject(L, first + n + i, rest), i);
					args[n] = extra;
				}
				object ret = m.Invoke(m.IsStatic ? null : FastGetCSObj(L, 1), args);
				if (m.ReturnType == typeof(void))
					return 0;
				PushAny(L, ret);
				return 1;
			}
			return LuaAPI.luaL_error(L, "invalid arguments to " + methods[0].DeclaringType + "." + methods[0].Name);
		}

		int Hotfix(IntPtr L)
		{
			Type type = (Type)GetObject(L, 1, typeof(Type));
			string name = LuaAPI.lua_tostring(L, 2);
			FieldInfo field = type == null ? null : type.GetField("__Hotfix0_" + name, BindingFlags.NonPublic | BindingFlags.Static);
			if (field == null)
				return LuaAPI.luaL_error(L, "no hotfix field for " + name);
			KeraLua.Lua s = LuaAPI.S(L);
			DelegateBridge bridge = null;
			if (s.Type(3) == LuaType.Function)
			{
				s.PushCopy(3);
				bridge = new DelegateBridge(s.Ref(LuaRegistry.Index), luaEnv);
			}
			field.SetValue(null, bridge);
			privateAccessible.Add(type);
			return 0;
		}

		int Gc(IntPtr L)
		{
			int slot = Marshal.ReadInt32(LuaAPI.S(L).ToUserData(1));
			objects[slot] = null;
			freeSlots.Push(slot);
			return 0;
		}

		int Eq(IntPtr L)
		{
			LuaAPI.lua_pushboolean(L, Equals(FastGetCSObj(L, 1), FastGetCSObj(L, 2)));
			return 1;
		}

		int ToStr(IntPtr L)
		{
			LuaAPI.lua_pushstring(L, FastGetCSObj(L, 1).ToString());
			return 1;
		}

		int FindType(IntPtr L)
		{
			string name = LuaAPI.lua_tostring(L, 1);
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
			if (type == null)
				return 0;
			PushClass(L, type);
			return 1;
		}

		void PushClass(IntPtr L, Type type)
		{
			EnsureType(L, type);
			LuaAPI.lua_getref(L, classRefs[type]);
		}

		int LoadCustom(IntPtr L)
		{
			string path = LuaAPI.lua_tostring(L, 1);
			foreach (LuaEnv.CustomLoader loader in luaEnv.loaders)
			{
				byte[] bytes = loader(ref path);
				if (bytes != null)
				{
					LuaAPI.lua_pushstring(L, bytes);
					LuaAPI.lua_pushstring(L, path);
					return 2;
				}
			}
			return 0;
		}
	}

	public class ObjectTranslatorPool
	{
		public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();
		readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

		public void Add(IntPtr L, ObjectTranslator translator)
		{
			translators[L] = translator;
		}

		public ObjectTranslator Find(IntPtr L)
		{
			return translators[LuaAPI.S(L).MainThread.Handle];
		}
	}
}
