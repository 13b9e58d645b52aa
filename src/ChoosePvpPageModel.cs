/*
 * Data context for ChoosePvpPage. Each readonly Property field backs a pair of members: an
 * ...Property getter for the view's bindings and a plain accessor that reads or writes the value.
 * The page fills these values from InitPage. The tap methods forward ClickClose, OnTap1v1 and
 * OnTap2v2 to the page set by BindPage. ClickChest works out today's remaining chest count on its
 * own and shows it in a ConfirmPage.
 */
using EZData;
using UnityEngine;

public class ChoosePvpPageModel : Context
{
	/// <summary>
	/// Set only by BindPage; ClickClose, OnTap1v1 and OnTap2v2 dereference it, so BindPage must be
	/// called before any tap reaches them.
	/// </summary>
	private ChoosePvpPage page;

	/// <summary>
	/// Each Property field is readonly and its getter returns the same instance, so bindings made
	/// on it keep receiving value changes.
	/// </summary>
	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly Property<string> _privateMsgProperty = new Property<string>();

	private readonly Property<string> _privateBtnTxt_1v1Property = new Property<string>();

	private readonly Property<string> _privateBtnTxt_2v2Property = new Property<string>();

	private readonly Property<string> _privateBtnSprite_2v2Property = new Property<string>();

	private readonly Property<string> _privateLockedHint_2v2Property = new Property<string>();

	private readonly Property<string> _privateAreaProperty = new Property<string>();

	/// <summary>
	/// The only bool property here; the page sets it from the 1v1 unlock state.
	/// </summary>
	private readonly Property<bool> _privateIsPvpOpenProperty = new Property<bool>();

	/// <summary>
	/// Holds text in the form "used/limit", built by ChoosePvpPage.RefreshChestStatus.
	/// </summary>
	private readonly Property<string> _privateChestStatusProperty = new Property<string>();

	public ChoosePvpPageModel()
	{
	}

	public Property<string> TitleProperty
	{
		get
		{
			return this._privateTitleProperty;
		}
	}

	public string Title
	{
		get
		{
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	public Property<string> MsgProperty
	{
		get
		{
			return this._privateMsgProperty;
		}
	}

	public string Msg
	{
		get
		{
			return this.MsgProperty.GetValue();
		}
		set
		{
			this.MsgProperty.SetValue(value);
		}
	}

	public Property<string> BtnTxt_1v1Property
	{
		get
		{
			return this._privateBtnTxt_1v1Property;
		}
	}

	public string BtnTxt_1v1
	{
		get
		{
			return this.BtnTxt_1v1Property.GetValue();
		}
		set
		{
			this.BtnTxt_1v1Property.SetValue(value);
		}
	}

	public Property<string> BtnTxt_2v2Property
	{
		get
		{
			return this._privateBtnTxt_2v2Property;
		}
	}

	public string BtnTxt_2v2
	{
		get
		{
			return this.BtnTxt_2v2Property.GetValue();
		}
		set
		{
			this.BtnTxt_2v2Property.SetValue(value);
		}
	}

	public Property<string> BtnSprite_2v2Property
	{
		get
		{
			return this._privateBtnSprite_2v2Property;
		}
	}

	public string BtnSprite_2v2
	{
		get
		{
			return this.BtnSprite_2v2Property.GetValue();
		}
		set
		{
			this.BtnSprite_2v2Property.SetValue(value);
		}
	}

	public Property<string> LockedHint_2v2Property
	{
		get
		{
			return this._privateLockedHint_2v2Property;
		}
	}

	public string LockedHint_2v2
	{
		get
		{
			return this.LockedHint_2v2Property.GetValue();
		}
		set
		{
			this.LockedHint_2v2Property.SetValue(value);
		}
	}

	public Property<string> AreaProperty
	{
		get
		{
			return this._privateAreaProperty;
		}
	}

	public string Area
	{
		get
		{
			return this.AreaProperty.GetValue();
		}
		set
		{
			this.AreaProperty.SetValue(value);
		}
	}

	public Property<bool> IsPvpOpenProperty
	{
		get
		{
			return this._privateIsPvpOpenProperty;
		}
	}

	public bool IsPvpOpen
	{
		get
		{
			return this.IsPvpOpenProperty.GetValue();
		}
		set
		{
			this.IsPvpOpenProperty.SetValue(value);
		}
	}

	public Property<string> ChestStatusProperty
	{
		get
		{
			return this._privateChestStatusProperty;
		}
	}

	public string ChestStatus
	{
		get
		{
			return this.ChestStatusProperty.GetValue();
		}
		set
		{
			this.ChestStatusProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Called by ChoosePvpPage.Awake right after this model is constructed.
	/// </summary>
	public void BindPage(ChoosePvpPage page)
	{
		this.page = page;
	}

	public void ClickClose()
	{
		this.page.Hide();
	}

	public void OnTap1v1()
	{
		this.page.OnTap1v1();
	}

	public void OnTap2v2()
	{
		this.page.OnTap2v2();
	}

	/// <summary>
	/// Uses the same clamp as RefreshChestStatus, then the remaining count is the limit minus the
	/// clamped count. For example, pvpBp 5 with 7 matches today clamps to 5 and leaves 0; with 2
	/// matches it leaves 3. Because of the clamp, the remaining count is never negative when pvpBp
	/// is non-negative.
	/// </summary>
	public void ClickChest()
	{
		int militaryRank = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
		RankDataCfgItem rankDataCfgItem = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(militaryRank);
		int num = Singleton<BlueprintBonusPkgRecordMgr>.inst.GetPvpOccurTimesThisDay();
		int pvpBp = rankDataCfgItem.pvpBp;
		num = Mathf.Clamp(num, 0, pvpBp);
		int num2 = pvpBp - num;
		PageData pageData = new PageData();
		pageData["title"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpBpChestTitle", new object[0]);
		pageData["message"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpBpChestHint", new object[]
		{
			pvpBp
		});
		pageData["subMessage"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TodayLeft", new object[]
		{
			num2
		});
		pageData["centerBtnTxt"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Ok", new object[0]);
		// A null handler leaves the center button without an extra action.
		pageData["centerBtnEvtHandle"] = null;
		pageData["layout"] = ConfirmDialogPage.Layout.Layout2;
		MonoSingleton<PageController>.inst.ShowPopPage("ConfirmPage", pageData);
	}
}
