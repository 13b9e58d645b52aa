using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ConfigTests
	{
		[Fact]
		public void Every_data_manager_loads_its_file_without_an_error()
		{
			GameRun.ToHangar();
			foreach (Type t in typeof(ConfigDataHelper).Assembly.GetTypes().Where(t => !t.IsAbstract && t.BaseType != null
				&& t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(DataMgrSingleton<>)))
			{
				t.BaseType.GetProperty("Inst").GetValue(null);
			}
			Assert.Empty(GameRun.Errors);
		}

		[Fact]
		public void Managers_of_each_format_answer_from_their_files()
		{
			GameRun.ToHangar();
			Assert.Equal(new[] { "MS1", "MS2", "M3" }, DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponCodeList(WeaponType.Missile));
			Assert.Equal(PlaneCategory.B, DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory("B08"));
			Assert.Equal(4, DataMgrSingleton<OnlineRobotParaMgr>.Inst.GetRobotNameCnt());
		}
	}
}
