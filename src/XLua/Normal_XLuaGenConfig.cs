/*
 * Declares XLua config contracts listing GC-optimized types, Lua/C# call types with a blacklist,
 * and reflection-used types.
 */
using System;
using System.Collections.Generic;

namespace XLua
{
	public interface GCOptimizeConfig
	{
		List<Type> TypeList { get; }
		Dictionary<Type, List<string>> AdditionalProperties { get; }
	}

	public interface GenConfig
	{
		List<Type> LuaCallCSharp { get; }
		List<Type> CSharpCallLua { get; }
		List<List<string>> BlackList { get; }
	}

	public interface ReflectionConfig
	{
		List<Type> ReflectionUse { get; }
	}
}
