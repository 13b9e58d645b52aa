/*
 * Backs a customer-service sub-page whose bound flags IsChinese and QuestionnaireVisible are set
 * in OnCreate. OnBringIn clears the questionnaire hint and re-lays the grid. Most social buttons
 * open a URL that the game config looks up by service name. Weixin and QQ instead reopen this page
 * on its "HowTo" sub-page and pass the current page and sub-page names along.
 */
using EZData;
using UnityEngine;

public class CustomerServiceInfoPageLogic : SubPage
{
    private readonly Property<bool> _privateIsChineseProperty;
    private readonly Property<bool> _privateQuestionnaireVisibleProperty;
    public UIGrid grid;

    public CustomerServiceInfoPageLogic()
    {
        _privateIsChineseProperty = new Property<bool>();
        _privateQuestionnaireVisibleProperty = new Property<bool>();
    }

    public Property<bool> IsChineseProperty
    {
        get { return _privateIsChineseProperty; }
    }

    public bool IsChinese
    {
        get { return IsChineseProperty.GetValue(); }
        set { IsChineseProperty.SetValue(value); }
    }

    public Property<bool> QuestionnaireVisibleProperty
    {
        get { return _privateQuestionnaireVisibleProperty; }
    }

    public bool QuestionnaireVisible
    {
        get { return QuestionnaireVisibleProperty.GetValue(); }
        set { QuestionnaireVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Facebook, Twitter, Weibo and Tieba follow the same pattern: one lowercase key goes to
    /// CustomerService_url, and the returned string goes to Application.OpenURL.
    /// </summary>
    public void FollowFacebook()
    {
        Application.OpenURL(MonoSingleton<GameConfigManager>.inst.Config.CustomerService_url("facebook"));
    }

    public void FollowTwiter()
    {
        Application.OpenURL(MonoSingleton<GameConfigManager>.inst.Config.CustomerService_url("twitter"));
    }

    public void FollowWeibo()
    {
        Application.OpenURL(MonoSingleton<GameConfigManager>.inst.Config.CustomerService_url("weibo"));
    }

    /// <summary>
    /// Reopens this same page rather than leaving the app, with "FromPage" and "FromSubPage"
    /// recording where the player came from.
    /// </summary>
    public void FollowWeixin()
    {
        MonoSingleton<PageController>.inst.ShowPopPage(pageName, PageData.Hash(new object[]
        {
            "SubPage", "HowTo",
            "CustomerService", "Weixin",
            "FromPage", pageName,
            "FromSubPage", subPageName
        }));
    }

    public void FollowTieba()
    {
        Application.OpenURL(MonoSingleton<GameConfigManager>.inst.Config.CustomerService_url("tieba"));
    }

    /// <summary>
    /// Same as FollowWeixin, but with "QQ" as the CustomerService value.
    /// </summary>
    public void FollowQQ()
    {
        MonoSingleton<PageController>.inst.ShowPopPage(pageName, PageData.Hash(new object[]
        {
            "SubPage", "HowTo",
            "CustomerService", "QQ",
            "FromPage", pageName,
            "FromSubPage", subPageName
        }));
    }

    public void ClickQuestionnaire()
    {
        Application.OpenURL(DataMgrSingleton<GameEtcCfgMgr>.Inst.QuestionnaireUrl);
    }

    public override void OnCreate(PageData data)
    {
        // Only Simplified Chinese counts, so every other language leaves IsChinese false.
        IsChinese = MonoBehaviourSingleton<LanguageManager>.inst.Language == SupportedLanguage.Simplified_Chinese;
        // Both the config switch and the level bound must hold, and the level test is inclusive:
        // with QuestionnaireLevel 10, a level-10 player sees the entry and a level-9 player does
        // not.
        if (DataMgrSingleton<GameEtcCfgMgr>.Inst.QuestionnaireVisible
            && UserProfile.inst.Level >= DataMgrSingleton<GameEtcCfgMgr>.Inst.QuestionnaireLevel)
        {
            QuestionnaireVisible = true;
        }
        else
        {
            QuestionnaireVisible = false;
        }
    }

    public override void OnBringIn(PageData data)
    {
        // The stored hint value is reset to 0 on every bring-in, not only the first.
        MonoSingleton<LocalUserProfileManager>.inst.SetInt("QuestionnaireHint", 0);
        // Sets NGUI's flag so the grid repositions its children on its next update.
        grid.repositionNow = true;
    }
}
