/*
 * Lets Lua functions be called through fixed C# delegate signatures. Each __Gen_Delegate_ImpN
 * method calls the Lua function held by luaReference with its own arguments and turns the Lua
 * results into the C# return value or the out and ref parameters. Every method works under
 * luaEnv.luaEnvLock and follows the same stack steps: push the error handler, push the function
 * and its arguments, call lua_pcall, read the results just above the handler's slot, then
 * lua_settop back to the height the stack had before the call. A nonzero lua_pcall status goes to
 * luaEnv.ThrowExceptionFromError. The methods share nothing but the Lua state, the translator and
 * the two references errorFuncRef and luaReference.
 */
namespace XLua
{
	public partial class DelegateBridge : DelegateBridgeBase
	{
		public void __Gen_Delegate_Imp38(object p0, object p1, out float p2, out string p3, out string p4)
		{
			// Holding luaEnvLock keeps other threads off the shared Lua stack from the first push
			// to the final settop. A throw inside the block still releases the lock.
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				// __gen_error is the stack slot of the pushed error handler, and everything this
				// call adds sits above it. Example: with 2 values already on the stack, the
				// handler lands at 3, the function at 4, and p0 and p1 at 5 and 6.
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				// Pushes the Lua function that luaReference refers to; lua_pcall takes it off the
				// stack together with the arguments.
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				
				// 2 arguments in, 3 results out. lua_pcall pops the function and both arguments
				// and leaves exactly 3 values from the function's old slot upward, padding with
				// nil if Lua returns fewer. In the example they land at 4, 5 and 6, which is
				// __gen_error + 1 to + 3.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 3, __gen_error);
				if(__gen_ret != 0)
				{
				    // On failure the error value sits where the results would. The handler is
				    // given __gen_error - 1, the height below the handler, which is the same
				    // height the final settop restores.
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				// Results go to the out parameters in order: the first to p2 as Lua's double
				// narrowed to float, the second and third to p3 and p4 as strings. A first result
				// that is not a number, nil included, gives p2 = 0.
				p2 = (float)LuaDLL.Lua.lua_tonumber(L, __gen_error + 1);
				p3 = LuaDLL.Lua.lua_tostring(L, __gen_error + 2);
				p4 = LuaDLL.Lua.lua_tostring(L, __gen_error + 3);
				// Drops the results and the handler, which puts the stack back at its height
				// before the call; in the example this is settop(2).
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public EZData.Property<int> __Gen_Delegate_Imp39(object p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				
				// 1 argument and 1 result, so the result sits at __gen_error + 1.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// GetObject converts the Lua value in the result slot to EZData.Property<int>, and
				// the cast gives it that static type.
				EZData.Property<int> __gen_ret2 = (EZData.Property<int>)translator.GetObject(L, __gen_error + 1, typeof(EZData.Property<int>));
				// The value is read before the pop, because after settop the slot no longer holds
				// the result.
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public void __Gen_Delegate_Imp40(object p0, GameModes p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				// The GameModes argument uses the translator's own PushGameModes rather than the
				// object path that PushAny takes.
				translator.PushGameModes(L, p1);
				
				// 0 results are requested, so lua_pcall discards whatever Lua returns and settop
				// removes only the handler.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public EZData.Property<float> __Gen_Delegate_Imp41(object p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// The same pattern as Imp39, with EZData.Property<float> as the target type.
				EZData.Property<float> __gen_ret2 = (EZData.Property<float>)translator.GetObject(L, __gen_error + 1, typeof(EZData.Property<float>));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public float __Gen_Delegate_Imp42(object p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// Narrowed from Lua's double to float. A result Lua cannot turn into a number, nil
				// included, reads as 0.
				float __gen_ret2 = (float)LuaDLL.Lua.lua_tonumber(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public void __Gen_Delegate_Imp43(object p0, float p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				// The float is pushed with lua_pushnumber and widened to Lua's double; int
				// arguments elsewhere go through xlua_pushinteger instead.
				LuaDLL.Lua.lua_pushnumber(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public EZData.Collection<TeamChestMemberItem> __Gen_Delegate_Imp44(object p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// The Lua function must hand back the collection object itself; GetObject converts
				// it to EZData.Collection<TeamChestMemberItem>.
				EZData.Collection<TeamChestMemberItem> __gen_ret2 = (EZData.Collection<TeamChestMemberItem>)translator.GetObject(L, __gen_error + 1, typeof(EZData.Collection<TeamChestMemberItem>));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public TeamChestMemberItem __Gen_Delegate_Imp45(object p0, object p1, int p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				// The int goes through xlua_pushinteger and the two objects through PushAny,
				// pushed in parameter order p0, p1, p2.
				LuaDLL.Lua.xlua_pushinteger(L, p2);
				
				// 3 arguments and 1 result, which is read as a TeamChestMemberItem at __gen_error
				// + 1.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				TeamChestMemberItem __gen_ret2 = (TeamChestMemberItem)translator.GetObject(L, __gen_error + 1, typeof(TeamChestMemberItem));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public void __Gen_Delegate_Imp46(object p0, object p1, int p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				LuaDLL.Lua.xlua_pushinteger(L, p2);
				
				// Same arguments as Imp45, but 0 results, so any values the Lua function returns
				// are thrown away by lua_pcall.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public UITeamRequestMsgItem __Gen_Delegate_Imp47(object p0, int p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				// The int index follows the object on the stack, so Lua receives (p0, p1) in that
				// order.
				LuaDLL.Lua.xlua_pushinteger(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// Converted to UITeamRequestMsgItem; Imp48 is the same call with
				// UITeamVersusMsgItem.
				UITeamRequestMsgItem __gen_ret2 = (UITeamRequestMsgItem)translator.GetObject(L, __gen_error + 1, typeof(UITeamRequestMsgItem));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public UITeamVersusMsgItem __Gen_Delegate_Imp48(object p0, int p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				LuaDLL.Lua.xlua_pushinteger(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				UITeamVersusMsgItem __gen_ret2 = (UITeamVersusMsgItem)translator.GetObject(L, __gen_error + 1, typeof(UITeamVersusMsgItem));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		
		public EZData.Property<UnityEngine.Color> __Gen_Delegate_Imp50(object p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// The same single-argument pattern, with EZData.Property<Color> as the target
				// type.
				EZData.Property<UnityEngine.Color> __gen_ret2 = (EZData.Property<UnityEngine.Color>)translator.GetObject(L, __gen_error + 1, typeof(EZData.Property<UnityEngine.Color>));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public UnityEngine.Color __Gen_Delegate_Imp51(object p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// Color is read with the translator's Get overload that fills an out value, not
				// with GetObject and a cast as the class-typed results are.
				UnityEngine.Color __gen_ret2;translator.Get(L, __gen_error + 1, out __gen_ret2);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public void __Gen_Delegate_Imp52(object p0, UnityEngine.Color p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				// Color is pushed with its own PushUnityEngineColor call rather than PushAny.
				translator.PushUnityEngineColor(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public void __Gen_Delegate_Imp53(object p0, object p1, object p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				
				// 3 object arguments, all pushed with PushAny, and no results.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public void __Gen_Delegate_Imp54(object p0, object p1, object p2, object p3, object p4)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				translator.PushAny(L, p3);
				translator.PushAny(L, p4);
				
				// 5 object arguments and no results; the stack grows by 6 above the handler before
				// lua_pcall.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 5, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public System.Collections.IEnumerator __Gen_Delegate_Imp55(object p0, object p1, object p2, object p3)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				translator.PushAny(L, p3);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 4, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// The returned value is converted to System.Collections.IEnumerator; Imp56 does
				// the same with three arguments instead of four.
				System.Collections.IEnumerator __gen_ret2 = (System.Collections.IEnumerator)translator.GetObject(L, __gen_error + 1, typeof(System.Collections.IEnumerator));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public System.Collections.IEnumerator __Gen_Delegate_Imp56(object p0, object p1, object p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				System.Collections.IEnumerator __gen_ret2 = (System.Collections.IEnumerator)translator.GetObject(L, __gen_error + 1, typeof(System.Collections.IEnumerator));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public void __Gen_Delegate_Imp57(object p0, object p1, Leaderboard p2, object p3, int p4)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				// The Leaderboard argument goes through the translator's Push and the final int
				// through xlua_pushinteger; the other three use PushAny.
				translator.Push(L, p2);
				translator.PushAny(L, p3);
				LuaDLL.Lua.xlua_pushinteger(L, p4);
				
				// 5 arguments and no results, so settop only has the handler to remove.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 5, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public void __Gen_Delegate_Imp58(object p0, int p1, bool p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				LuaDLL.Lua.xlua_pushinteger(L, p1);
				// The bool reaches Lua as a boolean by way of lua_pushboolean, after the int
				// pushed with xlua_pushinteger.
				LuaDLL.Lua.lua_pushboolean(L, p2);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public void __Gen_Delegate_Imp59(object p0, SpringPanelDirection p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				// The SpringPanelDirection value is pushed with the translator's Push, as the
				// other enum and struct arguments in this file are, apart from GameModes.
				translator.Push(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public DisplayTextMsg __Gen_Delegate_Imp60(object p0, object p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// A single result converted to DisplayTextMsg.
				DisplayTextMsg __gen_ret2 = (DisplayTextMsg)translator.GetObject(L, __gen_error + 1, typeof(DisplayTextMsg));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public string __Gen_Delegate_Imp61(object p0, object p1, object p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// The one result is read as a string at __gen_error + 1 and must be taken before
				// settop pops it.
				string __gen_ret2 = LuaDLL.Lua.lua_tostring(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public string __Gen_Delegate_Imp62(object p0, object p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				string __gen_ret2 = LuaDLL.Lua.lua_tostring(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public bool __Gen_Delegate_Imp63(object p0, object p1, object p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// Lua truth rules apply here: only nil and false give false, and any other value,
				// 0 and the empty string included, gives true.
				bool __gen_ret2 = LuaDLL.Lua.lua_toboolean(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public string __Gen_Delegate_Imp64(object p0, int p1, object p2, object p3)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				// The int sits second among the arguments; the stack order always follows
				// parameter order, so Lua receives (p0, p1, p2, p3).
				LuaDLL.Lua.xlua_pushinteger(L, p1);
				translator.PushAny(L, p2);
				translator.PushAny(L, p3);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 4, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				string __gen_ret2 = LuaDLL.Lua.lua_tostring(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public long __Gen_Delegate_Imp65()
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				// With no arguments, no translator is fetched, and only the handler and the
				// function are pushed.
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				LuaDLL.Lua.lua_getref(L, luaReference);
				
				// 0 arguments and 1 result: the function sits at __gen_error + 1 and its result
				// replaces it there.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 0, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// Read as a 64-bit integer with lua_toint64 rather than with the int reader the
				// other methods use.
				long __gen_ret2 = LuaDLL.Lua.lua_toint64(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public string __Gen_Delegate_Imp66(int p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				LuaDLL.Lua.lua_getref(L, luaReference);
				// A single int argument, pushed straight onto the stack without a translator.
				LuaDLL.Lua.xlua_pushinteger(L, p0);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				string __gen_ret2 = LuaDLL.Lua.lua_tostring(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public void __Gen_Delegate_Imp67(object p0, object p1, double p2)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				// The double is pushed with lua_pushnumber and no conversion, because it is
				// already Lua's number type.
				LuaDLL.Lua.lua_pushnumber(L, p2);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 3, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public void __Gen_Delegate_Imp68(object p0, object p1, object p2, object p3, object p4, object p5, GameModes p6, object p7, object p8)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				translator.PushAny(L, p3);
				translator.PushAny(L, p4);
				translator.PushAny(L, p5);
				// The seventh argument, GameModes, goes through PushGameModes; the other eight use
				// PushAny, in parameter order.
				translator.PushGameModes(L, p6);
				translator.PushAny(L, p7);
				translator.PushAny(L, p8);
				
				// 9 arguments and no results; the stack holds the handler, the function and nine
				// values above the starting height.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 9, 0, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
		
		public DirectionPopMsgDialogData __Gen_Delegate_Imp69(object p0)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 1, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// A single result converted to DirectionPopMsgDialogData.
				DirectionPopMsgDialogData __gen_ret2 = (DirectionPopMsgDialogData)translator.GetObject(L, __gen_error + 1, typeof(DirectionPopMsgDialogData));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public GeneralMsgDialog __Gen_Delegate_Imp70(UnityEngine.Vector3 p0, object p1, object p2, PopMsgDialogDirection p3)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				// The Vector3 goes first through its own PushUnityEngineVector3; the
				// PopMsgDialogDirection goes last through Push.
				translator.PushUnityEngineVector3(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				translator.Push(L, p3);
				
				// 4 arguments and 1 result, which is converted to GeneralMsgDialog.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 4, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				GeneralMsgDialog __gen_ret2 = (GeneralMsgDialog)translator.GetObject(L, __gen_error + 1, typeof(GeneralMsgDialog));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public GeneralMsgDialog __Gen_Delegate_Imp71(UnityEngine.Vector3 p0, object p1, object p2, PopMsgDialogDirection p3, GeneralMsgDialog.GeneralMsgDialogLayout p4)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushUnityEngineVector3(L, p0);
				translator.PushAny(L, p1);
				translator.PushAny(L, p2);
				translator.Push(L, p3);
				// The only difference from Imp70 is the layout value, pushed fifth with Push, so
				// lua_pcall here takes 5 arguments.
				translator.Push(L, p4);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 5, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				GeneralMsgDialog __gen_ret2 = (GeneralMsgDialog)translator.GetObject(L, __gen_error + 1, typeof(GeneralMsgDialog));
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public bool __Gen_Delegate_Imp72(object p0, object p1)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				translator.PushAny(L, p1);
				
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 2, 1, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				
				// Same truth rules as Imp63: only nil and false give false.
				bool __gen_ret2 = LuaDLL.Lua.lua_toboolean(L, __gen_error + 1);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
				return __gen_ret2;
			}
		}
		
		public void __Gen_Delegate_Imp73(object p0, ref int p1, ref int p2, ref int p3, ref int p4)
		{
			lock (luaEnv.luaEnvLock)
			{
				var L = luaEnv.rawL;
				int __gen_error = LuaDLL.Lua.load_error_func(L, errorFuncRef);
				var translator = luaEnv.translator;
				LuaDLL.Lua.lua_getref(L, luaReference);
				translator.PushAny(L, p0);
				// Lua has no ref parameters, so the four ints go in by value as arguments and come
				// back as extra results.
				LuaDLL.Lua.xlua_pushinteger(L, p1);
				LuaDLL.Lua.xlua_pushinteger(L, p2);
				LuaDLL.Lua.xlua_pushinteger(L, p3);
				LuaDLL.Lua.xlua_pushinteger(L, p4);
				
				// 5 arguments and 4 results. The Lua function must return the new p1 to p4 in
				// order, and any it leaves out are padded with nil.
				int __gen_ret = LuaDLL.Lua.lua_pcall(L, 5, 4, __gen_error);
				if(__gen_ret != 0)
				{
				    luaEnv.ThrowExceptionFromError(__gen_error - 1);
				}
				
				
					
				// Results at __gen_error + 1 to + 4 are written back to p1 to p4. A return of 1,
				// 2, 3, 4 sets p1 = 1 and p4 = 4; a return of only 7 and 8 still overwrites p3 and
				// p4 from the nil slots instead of keeping their old values.
				p1 = LuaDLL.Lua.xlua_tointeger(L, __gen_error + 1);
				p2 = LuaDLL.Lua.xlua_tointeger(L, __gen_error + 2);
				p3 = LuaDLL.Lua.xlua_tointeger(L, __gen_error + 3);
				p4 = LuaDLL.Lua.xlua_tointeger(L, __gen_error + 4);
				LuaDLL.Lua.lua_settop(L, __gen_error - 1);
			}
		}
	}
}
