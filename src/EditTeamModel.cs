/*
 * Backs the team create and edit form. It holds bindable properties for name, avatar, description,
 * type and rank requirement, plus button handlers that either create a new team or save changes to
 * the current one. Type and requirement are kept as indexes: TeamTypeValue counts through
 * TeamTypeEnum's values and TeamRequireValue indexes teamRequireList. The Update* methods copy
 * them into display strings. ClickCreate and ClickSave both branch on TeamManager.IsInTeam, so at
 * most one of them acts. Name and description are run through InputFilter before use. Creating a
 * team goes through a gold purchase, and TeamManager.CreateTeam is called only from its success
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EditTeamModel : EZData.Context
{
    private SubPage View;
    private readonly EZData.Property<string> _privateTeamNameProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateTeamNameModifiableProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateTeamAvatarProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTeamDescProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTeamTypeProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTeamRequireProperty = new EZData.Property<string>();
    /// <summary>
    /// Requirement values are indexed by TeamRequireValue, and a value of 0 displays the localized
    /// NoRequire text. The list must be filled before any switch, update, create or edit indexes
    /// it.
    /// </summary>
    public List<int> teamRequireList = new List<int>();

    private readonly EZData.Property<int> _privateCreateTeamPriceProperty = new EZData.Property<int>();
    private readonly EZData.Property<Color> _privateCreateTeamPriceColorProperty = new EZData.Property<Color>();
    private readonly EZData.Property<bool> _privateIsInTeamProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateCreateBtnSpriteProperty = new EZData.Property<string>();

    public EditTeamModel(SubPage page)
    {
        View = page;
    }

    public EZData.Property<string> TeamNameProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamNameProperty;
        }
    }

    public string TeamName
    {
        [XLua.BlackList]
        get
        {

            return TeamNameProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamNameProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> TeamNameModifiableProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamNameModifiableProperty;
        }
    }

    public bool TeamNameModifiable
    {
        [XLua.BlackList]
        get
        {

            return TeamNameModifiableProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamNameModifiableProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamAvatarProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamAvatarProperty;
        }
    }

    public string TeamAvatar
    {
        [XLua.BlackList]
        get
        {

            return TeamAvatarProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamAvatarProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamDescProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamDescProperty;
        }
    }

    public string TeamDesc
    {
        [XLua.BlackList]
        get
        {

            return TeamDescProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamDescProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamTypeProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamTypeProperty;
        }
    }

    public string TeamType
    {
        [XLua.BlackList]
        get
        {

            return TeamTypeProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamTypeProperty.SetValue(value);
        }
    }

    /// <summary>
    /// TeamTypeValue and TeamRequireValue are plain auto-properties, not bindable. After setting
    /// them, run UpdateTeamTypeValue or UpdateTeamRequireValue to refresh the displayed text.
    /// </summary>
    public int TeamTypeValue
    {
        [XLua.BlackList]
        set;

        [XLua.BlackList]
        get;
    }

    public EZData.Property<string> TeamRequireProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamRequireProperty;
        }
}

    public string TeamRequire
    {
        [XLua.BlackList]
        get
        {

            return TeamRequireProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamRequireProperty.SetValue(value);
        }
    }

    public int TeamRequireValue
    {
        [XLua.BlackList]
        set;

        [XLua.BlackList]
        get;
    }

    /// <summary>
    /// 切换战队类型左按钮
    /// </summary>
    public void OnTapSwitchTeamTypeLeftHandler()
    {
        // Wraps 0 to the last index. For example, with 3 enum values, 0 becomes 2. The index is
        // later cast to TeamTypeEnum, which lines up only if the enum's values run 0..count-1.
        int count = Enum.GetValues(typeof(TeamTypeEnum)).Length;
        if(TeamTypeValue == 0)
        {
            TeamTypeValue = count - 1;
        }
        else
        {
            TeamTypeValue--;
        }

        UpdateTeamTypeValue();
    }
    /// <summary>
    ///  切换战队类型右按钮
    /// </summary>
    public void OnTapSwitchTeamTypeRightHandler()
    {
        // Wraps the last index back to 0. For example, with 3 values, 2 becomes 0.
        int count = Enum.GetValues(typeof(TeamTypeEnum)).Length;
        if(TeamTypeValue == count -1)
        {
            TeamTypeValue = 0;
        }
        else
        {
            TeamTypeValue++;
        }

        UpdateTeamTypeValue();
    }
    /// <summary>
    /// 切换战队排位左按钮
    /// </summary>
    public void OnTapSwitchTeamRequireLeftHandler()
    {
        // Uses the same wraparound over teamRequireList. For example, with 4 entries, 0 becomes 3
        // and 2 becomes 1.
        int count = teamRequireList.Count;
        if(TeamRequireValue == 0)
        {
            TeamRequireValue = count - 1;
        }
        else
        {
            TeamRequireValue--;
        }
        UpdateTeamRequireValue();
    }
    /// <summary>
    /// 切换战队排位右按钮
    /// </summary>
    public void OnTapSwitchTeamRequireRightHandler()
    {
        // Steps forward through the list, wrapping the last index back to 0.
        int count = teamRequireList.Count;
        if(TeamRequireValue == count - 1)
        {
            TeamRequireValue = 0;
        }
        else
        {
            TeamRequireValue++;
        }

        UpdateTeamRequireValue();
    }

    public void UpdateTeamTypeValue()
    {
        TeamType = UIDataUtils.GetTeamType(TeamTypeValue);
    }

    public void UpdateTeamRequireValue()
    {
        // For example, a list of [0, 1000, 2000] at index 1 shows "1000", while index 0 shows the
        // NoRequire translation.
        TeamRequire = teamRequireList[TeamRequireValue] == 0 ? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NoRequire") : teamRequireList[TeamRequireValue].ToString();
    }

    public EZData.Property<int> CreateTeamPriceProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateCreateTeamPriceProperty;
        }
    }

    public int CreateTeamPrice
    {
        [XLua.BlackList]
        get
        {

            return CreateTeamPriceProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            CreateTeamPriceProperty.SetValue(value);
        }
    }

    public EZData.Property<Color> CreateTeamPriceColorProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateCreateTeamPriceColorProperty;
        }
    }

    public Color CreateTeamPriceColor
    {
        [XLua.BlackList]
        get
        {

            return CreateTeamPriceColorProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            CreateTeamPriceColorProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsInTeamProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateIsInTeamProperty;
        }
    }

    public bool IsInTeam
    {
        [XLua.BlackList]
        get
        {

            return IsInTeamProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            IsInTeamProperty.SetValue(value);
        }
    }

    public EZData.Property<string> CreateBtnSpriteProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateCreateBtnSpriteProperty;
        }
    }

    public string CreateBtnSprite
    {
        [XLua.BlackList]
        get
        {

            return CreateBtnSpriteProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            CreateBtnSpriteProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The name is filtered with 24 and true and the description with 114 and false. Both overwrite
    /// the bound values, so the input fields show the filtered text.
    /// </summary>
    private void ProcessTeamName()
    {
        TeamName = InputFilter.Filter(TeamName, 24, true);
    }

    private void ProcessTeamDesc()
    {
        TeamDesc = InputFilter.Filter(TeamDesc, 114, false);
    }

    private void CreateTeam()
    {
        // Filtering runs before the empty check, so a name that filters down to empty gets the
        // TeamNameIsNull dialog.
        ProcessTeamName();
        ProcessTeamDesc();

        if (string.IsNullOrEmpty(TeamName))
        {
            DialogPage.Show("Error", "TeamNameIsNull","OK",null);
            return;
        }

        // The price comes from UtilArgs.CreateTeamGold, not from CreateTeamPrice. The team is
        // requested only in the purchase success callback.
        Cost cost = new Cost(CostType.gold, DataMgrSingleton<UtilArgs>.Inst.CreateTeamGold);
        Singleton<PurchaseWorkflow>.inst.StartPurchase(cost, () =>
        {
            OnPurchaseSuccessHandle();
        });
    }

    private void OnPurchaseSuccessHandle()
    {
        // Sends the form as it stands when the purchase succeeds. The type index is cast to
        // TeamTypeEnum and the requirement index is resolved through teamRequireList.
        MonoSingleton<TeamManager>.inst.CreateTeam(TeamName, TeamAvatar, (TeamTypeEnum)TeamTypeValue, teamRequireList[TeamRequireValue], TeamDesc);
    }

    private void EditTeam()
    {
        string desc = TeamDesc;
        if (desc != null && desc.StartsWith("Debug://"))
        {
            Debugger.ProcessDebug(desc);
            return;
        }

        ProcessTeamDesc();
        // Only a change in avatar, type, requirement or description brings up the confirm dialog.
        // The name is neither compared nor passed to EditTeam, and with no change the page just
        // goes back.
        if (TeamAvatar != MonoSingleton<TeamManager>.inst.TeamAvatar
            || TeamTypeValue != (int)MonoSingleton<TeamManager>.inst.TeamType
            ||teamRequireList[TeamRequireValue] != MonoSingleton<TeamManager>.inst.TeamRequire
            || TeamDesc != MonoSingleton<TeamManager>.inst.TeamDesc)
        {
            DialogPage.Show("EditTeamConfirmTitle", "EditTeamConfirmMsg",
                "Cancel", null,
                "Ok", () =>
                {
                    // On Ok the page goes back first, then EditTeam reads the model's fields as
                    // they are when the callback runs.
                    View.basePage.GoBack();
                    MonoSingleton<TeamManager>.inst.EditTeam(TeamAvatar, (TeamTypeEnum)TeamTypeValue, teamRequireList[TeamRequireValue], TeamDesc);
                });
        }
        else
        {
            View.basePage.GoBack();
        }
    }

    /// <summary>
    /// 创建战队按钮
    /// </summary>
    public void ClickCreate()
    {
        // Does nothing for a player already in a team, and ClickSave does nothing for a player
        // outside one.
        if (!MonoSingleton<TeamManager>.inst.IsInTeam)
        {
            CreateTeam();
        }
    }

    /// <summary>
    /// 保存战队按钮
    /// </summary>
    public void ClickSave()
    {
        if (MonoSingleton<TeamManager>.inst.IsInTeam)
        {
            EditTeam();
        }
    }

    public void ShowTeamAvatarPage()
    {
        // Reopens this same page on its TeamAvatar subpage. It passes the current code under the
        // TeamAvatar key, which EditTeamAvatarPageLogic.OnBringIn reads.
        MonoSingleton<PageController>.inst.ShowPopPage(View.pageName, PageData.Hash("SubPage", "TeamAvatar", "FromPage", View.pageName, "FromSubPage", View.subPageName,
            "Team", MonoSingleton<TeamManager>.inst.myTeam,"TeamAvatar",TeamAvatar));
    }

    /// <summary>
    /// 当战队名输入框内容变化时
    /// </summary>
    public void OnTeamNameChange()
    {
        //在没有加入战队的情况下
        if (!MonoSingleton<TeamManager>.inst.IsInTeam)
        {
            ProcessTeamName();
            if (String.IsNullOrEmpty(TeamName))
            {
                CreateBtnSprite = "H_BTN_Gray_S";
            }
            else
            {
                CreateBtnSprite = "H_BTN_Green_S";
            }
        }
        else
        {
            CreateBtnSprite = "H_BTN_Green_S";
        }
    }
}
