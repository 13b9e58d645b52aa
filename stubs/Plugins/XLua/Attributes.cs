// Stand-in for xLua's configuration attributes: marks read by xLua's code generator only.
using System;

namespace XLua
{
	public enum HotfixFlag { Stateless }

	public enum GenFlag { No }

	public class HotfixAttribute : Attribute
	{
		public HotfixAttribute(HotfixFlag flag = HotfixFlag.Stateless) { }
	}

	public class LuaCallCSharpAttribute : Attribute
	{
		public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No) { }
	}

	public class CSharpCallLuaAttribute : Attribute { }

	public class BlackListAttribute : Attribute { }

	public class DoNotGenAttribute : Attribute { }

	public class HotfixDelegateAttribute : Attribute { }
}
