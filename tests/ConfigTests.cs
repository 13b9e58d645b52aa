using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ConfigTests
	{
		// Each data manager of the game, loaded from its file.
		static void LoadEveryDataManager()
		{
			// Only concrete types whose direct base is DataMgrSingleton<T>; a type that derives
			// from one of them is not picked up.
			foreach (Type t in typeof(ConfigDataHelper).Assembly.GetTypes().Where(t => !t.IsAbstract && t.BaseType != null
				&& t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(DataMgrSingleton<>)))
			{
				// Reading the static Inst is what loads a manager's file; any error it logs lands
				// in GameRun.Errors.
				t.BaseType.GetProperty("Inst").GetValue(null);
			}
		}

		[Fact]
		public void Every_data_manager_loads_its_file_without_an_error()
		{
			GameRun.ToHangar();
			LoadEveryDataManager();
			Assert.Empty(GameRun.Errors);
		}

		// On a device whose locale writes decimals with a comma the data's dot decimals read as written: the start reaches the
		// hangar, every data manager loads, and the store's push plane shows its price and its discount.
		[Fact]
		public void In_a_comma_locale_the_data_loads_as_written()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// fr-FR writes decimals with a comma. The culture in force before is put back in
			// finally, so later tests read numbers as usual.
			CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
			try
			{
				Transform main = GameRun.ToHangar("\"Exp\":100");
				LoadEveryDataManager();
				GameRun.Click(main, "Store");
				Transform push = GameObject.Find("StorePage").transform.Find("Scroll/Table/PushPlane");
				Assert.Equal("6000", GameRun.Text(push, "Price"));
				Assert.Equal("20% OFF", GameRun.Text(push, "Discount"));
				Assert.Empty(GameRun.Errors);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void Managers_of_each_format_answer_from_their_files()
		{
			GameRun.ToHangar();
			Assert.Equal(new[] { "MS1", "MS2", "M3" }, DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponCodeList(WeaponType.Missile));
			Assert.Equal(PlaneCategory.B, DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory("B08"));
			Assert.Equal(4, DataMgrSingleton<OnlineRobotParaMgr>.Inst.GetRobotNameCnt());
		}

		// Pages reached from the start by taps show the language file's texts, no key completed from the data's ids:
		// the close-up's attributes, the achievements, the store's market, gold and supply boxes.
		[Fact]
		public void Pages_reached_from_the_start_show_no_language_key()
		{
			Transform main = GameRun.ToHangar("\"Exp\":100");
			GameRun.Click(main, "CloseUp");
			GameRun.Click(GameObject.Find("CloseUpPage").transform, "ShowDetail");
			NoKey("CloseUpPage");
			GameRun.Click(GameObject.Find("CloseUpPage").transform, "Back");
			GameRun.Click(main, "Achievement");
			NoKey("AchievementPage");
			GameRun.Click(main, "Store");
			NoKey("StorePage");
		}

		static void NoKey(string page)
		{
			foreach (UILabel label in GameObject.Find(page).GetComponentsInChildren<UILabel>())
			{
				// NGUI colour tags ([rrggbb], [-]) are removed first, so only the shown text is
				// checked; a null text counts as empty. A key is letters, an underscore, then a
				// letter or digit, as in CostName_A1.
				Assert.DoesNotMatch(@"[A-Za-z]_[A-Za-z0-9]", Regex.Replace(label.text ?? "", @"\[[0-9a-fA-F]{6}\]|\[-\]", ""));
			}
		}
	}
}
