/*
 * Adds a constructor forwarding to the base, plus void entry points that pack their one or two
 * object arguments into an array, with an empty type list, for the inherited Call.
 */
using System;

namespace XLua
{
	public partial class DelegateBridge : DelegateBridgeBase
	{
		public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
		{
		}

		public void __Gen_Delegate_Imp16(object p0)
		{
			Call(new[] { p0 }, Type.EmptyTypes);
		}

		public void __Gen_Delegate_Imp18(object p0, object p1)
		{
			Call(new[] { p0, p1 }, Type.EmptyTypes);
		}
	}
}
