// Stand-in for xLua's LuaEnv, LuaBase, LuaTable, LuaFunction and DelegateBridgeBase: a KeraLua (Lua 5.4) state
// bridged to C# by ObjectTranslator; Lua values held by C# are registry references, released by Tick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using KeraLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
	public class LuaEnv
	{
		public delegate byte[] CustomLoader(ref string filepath);

		public readonly object luaEnvLock = new object();
		public readonly IntPtr rawL;
		public readonly ObjectTranslator translator;
		internal readonly int errorFuncRef;
		internal readonly List<CustomLoader> loaders = new List<CustomLoader>();
		internal readonly Queue<int> refQueue = new Queue<int>();
		readonly KeraLua.Lua state;

		public LuaTable Global { get; private set; }

		public LuaEnv()
		{
			state = new KeraLua.Lua { Encoding = Encoding.UTF8 };
			rawL = state.Handle;
			state.GetGlobal("debug");
			state.GetField(-1, "traceback");
			errorFuncRef = state.Ref(LuaRegistry.Index);
			state.Pop(1);
			translator = new ObjectTranslator(this, rawL);
			state.PushGlobalTable();
			Global = new LuaTable(state.Ref(LuaRegistry.Index), this);
		}

		/// <summary>
		/// This returns nothing and takes no chunk name or environment, unlike xLua's DoString,
		/// which returns the chunk's results as an object array.
		/// </summary>
		public void DoString(string chunk)
		{
			DoString(Encoding.UTF8.GetBytes(chunk));
		}

		public void DoString(byte[] chunk)
		{
			lock (luaEnvLock)
			{
				int oldTop = state.GetTop();
				int errFunc = LuaAPI.load_error_func(rawL, errorFuncRef);
				if (state.LoadBuffer(chunk, "chunk") != LuaStatus.OK || state.PCall(0, 0, errFunc) != LuaStatus.OK)
					ThrowExceptionFromError(oldTop);
				state.SetTop(oldTop);
			}
		}

		public void ThrowExceptionFromError(int oldTop)
		{
			string err = state.ToString(-1, false);
			state.SetTop(oldTop);
			throw new Exception(err);
		}

		public void AddLoader(CustomLoader loader)
		{
			loaders.Add(loader);
		}

		public void Tick()
		{
			lock (luaEnvLock)
				lock (refQueue)
					while (refQueue.Count > 0)
						state.Unref(LuaRegistry.Index, refQueue.Dequeue());
		}
	}

	public abstract class LuaBase
	{
		protected int luaReference;
		protected LuaEnv luaEnv;

		protected LuaBase(int reference, LuaEnv luaenv)
		{
			luaReference = reference;
			luaEnv = luaenv;
		}

		~LuaBase()
		{
			lock (luaEnv.refQueue)
				luaEnv.refQueue.Enqueue(luaReference);
		}

		internal void Push(IntPtr L)
		{
			LuaAPI.lua_getref(L, luaReference);
		}
	}

	public class LuaTable : LuaBase
	{
		public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv) { }

		public T Get<T>(string key)
		{
			lock (luaEnv.luaEnvLock)
			{
				IntPtr L = luaEnv.rawL;
				int oldTop = LuaAPI.lua_gettop(L);
				Push(L);
				LuaAPI.lua_pushstring(L, key);
				// RawGet skips __index, so a key reached only through the table's metatable reads
				// as nil here; xLua's LuaTable.Get reads the table with its metamethods.
				LuaAPI.S(L).RawGet(-2);
				T value = (T)luaEnv.translator.GetObject(L, -1, typeof(T));
				LuaAPI.lua_settop(L, oldTop);
				return value;
			}
		}
	}

	public class LuaFunction : LuaBase
	{
		public LuaFunction(int reference, LuaEnv luaenv) : base(reference, luaenv) { }

		public object[] Call(params object[] args)
		{
			return Call(args, null);
		}

		public object[] Call(object[] args, Type[] returnTypes)
		{
			lock (luaEnv.luaEnvLock)
			{
				IntPtr L = luaEnv.rawL;
				ObjectTranslator translator = luaEnv.translator;
				int oldTop = LuaAPI.lua_gettop(L);
				int errFunc = LuaAPI.load_error_func(L, luaEnv.errorFuncRef);
				Push(L);
				foreach (object arg in args)
					translator.PushAny(L, arg);
				if (LuaAPI.lua_pcall(L, args.Length, returnTypes == null ? -1 : returnTypes.Length, errFunc) != 0)
					luaEnv.ThrowExceptionFromError(oldTop);
				object[] ret = new object[LuaAPI.lua_gettop(L) - errFunc];
				for (int i = 0; i < ret.Length; i++)
					ret[i] = translator.GetObject(L, errFunc + 1 + i, returnTypes == null ? typeof(object) : returnTypes[i]);
				LuaAPI.lua_settop(L, oldTop);
				return ret;
			}
		}
	}

	public abstract class DelegateBridgeBase : LuaFunction
	{
		protected int errorFuncRef;

		protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
		{
			errorFuncRef = luaenv.errorFuncRef;
		}

		// In place of the generated per-type bridges: a delegate of the asked type calling this function.
		public Delegate GetDelegateByType(Type type)
		{
			MethodInfo invoke = type.GetMethod("Invoke");
			ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
			Type ret = invoke.ReturnType;
			Expression body = Expression.Call(Expression.Constant(this), typeof(LuaFunction).GetMethod("Call", new[] { typeof(object[]), typeof(Type[]) }),
				Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object)))),
				Expression.Constant(ret == typeof(void) ? Type.EmptyTypes : new[] { ret }));
			if (ret != typeof(void))
				body = Expression.Convert(Expression.ArrayIndex(body, Expression.Constant(0)), ret);
			return Expression.Lambda(type, body, ps).Compile();
		}
	}
}
