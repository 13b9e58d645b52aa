/*
 * Holds the bindable state of the pause panel and handles its button clicks. Each setting is a
 * Property<T> object for binding, plus a plain accessor that reads and writes through GetValue and
 * SetValue. Control settings live in LocalUserProfileManager: tap handlers write the profile first
 * and then call RefreshSetting, which copies it back into the properties and broadcasts
 * RefreshSetting. Sub-page navigation uses two steps. SetSubPage records currentSubPage and sets
 * back-button visibility, and BringinSubpage shows or hides the pause and setting tween objects.
 */
using EZData;
using MyDebug;

public class PausePanelContext : Context
{
    public UIPlayTween pauseTween;

    public UIPlayTween helpTween;

    public UIPlayTween settingTween;

    /// <summary>
    /// Only SetSubPage should change this, so that IsBackBtnVisible stays in step with it.
    /// </summary>
    public PausePanelContext.SubPage currentSubPage;

    /// <summary>
    /// Each backing Property is readonly and created once, so bindings made through the public
    /// XxxProperty getters stay attached for the context's lifetime.
    /// </summary>
    private readonly Property<string> _privateModeHintProperty = new Property<string>();

    private readonly Property<bool> _privateIsGravityProperty = new Property<bool>();

    private readonly Property<string> _privateSpriteGravityBtnProperty = new Property<string>();

    private readonly Property<bool> _privateIsControlPadProperty = new Property<bool>();

    private readonly Property<bool> _privateIsRevertYProperty = new Property<bool>();

    private readonly Property<bool> _privateIsBackBtnVisibleProperty = new Property<bool>();

    private readonly Property<float> _privateAlphaDFMProperty = new Property<float>();

    private readonly Property<float> _privateAlphaGravityProperty = new Property<float>();

    private readonly Property<float> _privateAlphaControlPadProperty = new Property<float>();

    private readonly Property<float> _privateAlphaRevertYProperty = new Property<float>();

    private readonly Property<bool> _privateIsSettingBtnVisibleProperty = new Property<bool>();

    private readonly Property<string> _privateConfirmBtnSpriteProperty = new Property<string>();

    private readonly Property<bool> _privateIsPvpModeProperty = new Property<bool>();

    public Property<string> ModeHintProperty
    {
        get
        {
            return _privateModeHintProperty;
        }
    }

    public string ModeHint
    {
        get
        {
            return ModeHintProperty.GetValue();
        }
        set
        {
            ModeHintProperty.SetValue(value);
        }
    }

    public Property<bool> IsGravityProperty
    {
        get
        {
            return _privateIsGravityProperty;
        }
    }

    public bool IsGravity
    {
        get
        {
            return IsGravityProperty.GetValue();
        }
        set
        {
            IsGravityProperty.SetValue(value);
        }
    }

    public Property<string> SpriteGravityBtnProperty
    {
        get
        {
            return _privateSpriteGravityBtnProperty;
        }
    }

    public string SpriteGravityBtn
    {
        get
        {
            return SpriteGravityBtnProperty.GetValue();
        }
        set
        {
            SpriteGravityBtnProperty.SetValue(value);
        }
    }

    public Property<bool> IsControlPadProperty
    {
        get
        {
            return _privateIsControlPadProperty;
        }
    }

    public bool IsControlPad
    {
        get
        {
            return IsControlPadProperty.GetValue();
        }
        set
        {
            IsControlPadProperty.SetValue(value);
        }
    }

    public Property<bool> IsRevertYProperty
    {
        get
        {
            return _privateIsRevertYProperty;
        }
    }

    public bool IsRevertY
    {
        get
        {
            return IsRevertYProperty.GetValue();
        }
        set
        {
            IsRevertYProperty.SetValue(value);
        }
    }

    public Property<bool> IsBackBtnVisibleProperty
    {
        get
        {
            return _privateIsBackBtnVisibleProperty;
        }
    }

    public bool IsBackBtnVisible
    {
        get
        {
            return IsBackBtnVisibleProperty.GetValue();
        }
        set
        {
            IsBackBtnVisibleProperty.SetValue(value);
        }
    }

    public Property<float> AlphaDFMProperty
    {
        get
        {
            return _privateAlphaDFMProperty;
        }
    }

    public float AlphaDFM
    {
        get
        {
            return AlphaDFMProperty.GetValue();
        }
        set
        {
            AlphaDFMProperty.SetValue(value);
        }
    }

    public Property<float> AlphaGravityProperty
    {
        get
        {
            return _privateAlphaGravityProperty;
        }
    }

    public float AlphaGravity
    {
        get
        {
            return AlphaGravityProperty.GetValue();
        }
        set
        {
            AlphaGravityProperty.SetValue(value);
        }
    }

    public Property<float> AlphaControlPadProperty
    {
        get
        {
            return _privateAlphaControlPadProperty;
        }
    }

    public float AlphaControlPad
    {
        get
        {
            return AlphaControlPadProperty.GetValue();
        }
        set
        {
            AlphaControlPadProperty.SetValue(value);
        }
    }

    public Property<float> AlphaRevertYProperty
    {
        get
        {
            return _privateAlphaRevertYProperty;
        }
    }

    public float AlphaRevertY
    {
        get
        {
            return AlphaRevertYProperty.GetValue();
        }
        set
        {
            AlphaRevertYProperty.SetValue(value);
        }
    }

    public Property<bool> IsSettingBtnVisibleProperty
    {
        get
        {
            return _privateIsSettingBtnVisibleProperty;
        }
    }

    public bool IsSettingBtnVisible
    {
        get
        {
            return IsSettingBtnVisibleProperty.GetValue();
        }
        set
        {
            IsSettingBtnVisibleProperty.SetValue(value);
        }
    }

    public Property<string> ConfirmBtnSpriteProperty
    {
        get
        {
            return _privateConfirmBtnSpriteProperty;
        }
    }

    public string ConfirmBtnSprite
    {
        get
        {
            return ConfirmBtnSpriteProperty.GetValue();
        }
        set
        {
            ConfirmBtnSpriteProperty.SetValue(value);
        }
    }

    public Property<bool> IsPvpModeProperty
    {
        get
        {
            return _privateIsPvpModeProperty;
        }
    }

    public bool IsPvpMode
    {
        get
        {
            return IsPvpModeProperty.GetValue();
        }
        set
        {
            IsPvpModeProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Does nothing in control-pad mode. Otherwise it hides the pause page, opens calibration, and
    /// clears the sub-page.
    /// </summary>
    public void Click_Recalibrate()
    {
        if (IsControlPad)
        {
            return;
        }
        MonoSingleton<PageController>.inst.ShowPausePage(false);
        MonoSingleton<PageController>.inst.ShowCalibratePage(true);
        SetSubPage(PausePanelContext.SubPage.None);
    }

    /// <summary>
    /// Only logs a warning. The tutorial check returns either way, so the click has no other
    /// effect.
    /// </summary>
    public void Click_Help()
    {
        Debug.LogWarning("Click_Help 暂不响应!");
        if (TutorialMgr.Inst.IsWork)
        {
            return;
        }
    }

    /// <summary>
    /// During a tutorial, the setting screen is not opened. In gravity mode the click goes to
    /// recalibration instead, and in control-pad mode it only logs.
    /// </summary>
    public void Click_Setting()
    {
        if (TutorialMgr.Inst.IsWork)
        {
            if (!IsControlPad)
            {
                Click_Recalibrate();
            }
            Debug.LogWarning("Click_Setting 引导中不响应.");
            return;
        }
        BringInSetting();
    }

    /// <summary>
    /// The sub-page is cleared and the page hidden before Surrender is broadcast, so listeners run
    /// with the pause panel already closed.
    /// </summary>
    public void Click_Surrender()
    {
        SetSubPage(PausePanelContext.SubPage.None);
        MonoSingleton<PageController>.inst.ShowPausePage(false);
        Messenger.Broadcast("Surrender");
    }

    public void Click_Resume()
    {
        SetSubPage(PausePanelContext.SubPage.None);
        MonoSingleton<PageController>.inst.ShowPausePage(false);
    }

    public void Click_Close()
    {
        SetSubPage(PausePanelContext.SubPage.None);
        MonoSingleton<PageController>.inst.ShowPausePage(false);
    }

    /// <summary>
    /// Only the Help and Setting sub-pages react to back; on Pause or None the tap is ignored.
    /// </summary>
    public void OnTapBack()
    {
        if (currentSubPage == PausePanelContext.SubPage.Help)
        {
            Click_HelpBack();
        }
        else if (currentSubPage == PausePanelContext.SubPage.Setting)
        {
            Click_SettingBack();
        }
    }

    public void OnTapConfirm()
    {
        Messenger.Broadcast("ConfirmSelectControl");
    }

    /// <summary>
    /// Changes only the sub-page state and does not call BringinSubpage, which has no Help case.
    /// </summary>
    private void Click_HelpBack()
    {
        SetSubPage(PausePanelContext.SubPage.Pause);
    }

    /// <summary>
    /// Unlike Help, Setting has its own tween object, so returning must also swap the visible
    /// objects back to the pause tween.
    /// </summary>
    private void Click_SettingBack()
    {
        SetSubPage(PausePanelContext.SubPage.Pause);
        BringinSubpage(PausePanelContext.SubPage.Pause);
    }

    public void ClickClose()
    {
        Click_Close();
    }

    /// <summary>
    /// Example: Help or Setting shows the back button, while Pause and None hide it.
    /// </summary>
    public void SetSubPage(PausePanelContext.SubPage subpage)
    {
        currentSubPage = subpage;
        if (currentSubPage == PausePanelContext.SubPage.Help)
        {
            IsBackBtnVisible = true;
        }
        else if (currentSubPage == PausePanelContext.SubPage.Setting)
        {
            IsBackBtnVisible = true;
        }
        else
        {
            IsBackBtnVisible = false;
        }
    }

    private void BringInSetting()
    {
        SetSubPage(PausePanelContext.SubPage.Setting);
        BringinSubpage(PausePanelContext.SubPage.Setting);
    }

    /// <summary>
    /// Runs BringInSetting first, then dims both mode buttons to 0.5 and sets the gray confirm
    /// sprite. Any later mode tap resets these through RefreshSetting and the green sprite.
    /// </summary>
    public void InitSettingPanelInTutorial()
    {
        BringInSetting();
        AlphaGravity = 0.5f;
        AlphaControlPad = 0.5f;
        ConfirmBtnSprite = "H_BTN_Gray_S";
    }

    /// <summary>
    /// Help has no case here, so it falls to default like None and hides both tween objects.
    /// </summary>
    public void BringinSubpage(PausePanelContext.SubPage subpage)
    {
        switch (subpage)
        {
        case PausePanelContext.SubPage.Pause:
            pauseTween.gameObject.SetActive(true);
            settingTween.gameObject.SetActive(false);
            break;
        case PausePanelContext.SubPage.Setting:
            pauseTween.gameObject.SetActive(false);
            settingTween.gameObject.SetActive(true);
            break;
        default:
            pauseTween.gameObject.SetActive(false);
            settingTween.gameObject.SetActive(false);
            break;
        }
    }

    /// <summary>
    /// Reads the profile afresh each time. The active choice gets alpha 1 and the inactive one 0.5.
    /// Example: control pad on gives AlphaControlPad 1 and AlphaGravity 0.5, with IsGravity false.
    /// </summary>
    public void RefreshSetting()
    {
        bool isControlPad = MonoSingleton<LocalUserProfileManager>.inst.IsControlPad;
        bool isRevertY = MonoSingleton<LocalUserProfileManager>.inst.IsRevertY;
        bool isOpenDFM = MonoSingleton<LocalUserProfileManager>.inst.IsOpenDFM;
        IsGravity = !isControlPad;
        IsControlPad = isControlPad;
        IsRevertY = isRevertY;
        AlphaGravity = ((!isControlPad) ? 1f : 0.5f);
        AlphaControlPad = ((!isControlPad) ? 0.5f : 1f);
        AlphaRevertY = ((!isRevertY) ? 0.5f : 1f);
        AlphaDFM = ((!isOpenDFM) ? 0.5f : 1f);
        Messenger.Broadcast("RefreshSetting");
    }

    public void OnTapGravityBtn()
    {
        // The profile is written only when the mode changes, but refresh, broadcast and the green
        // confirm sprite happen on every tap.
        if (!IsGravity)
        {
            MonoSingleton<LocalUserProfileManager>.inst.IsControlPad = false;
        }
        RefreshSetting();
        Messenger.Broadcast("SelectControlMode");
        ConfirmBtnSprite = "H_BTN_Green_S";
    }

    public void OnTapControlPadBtn()
    {
        if (!IsControlPad)
        {
            MonoSingleton<LocalUserProfileManager>.inst.IsControlPad = true;
        }
        RefreshSetting();
        Messenger.Broadcast("SelectControlMode");
        ConfirmBtnSprite = "H_BTN_Green_S";
    }

    public void OnTapRevertBtn()
    {
        // Toggles from the context's cached IsRevertY, which matches the profile only as of the
        // last RefreshSetting.
        MonoSingleton<LocalUserProfileManager>.inst.IsRevertY = !IsRevertY;
        RefreshSetting();
    }

    public void OnTapDFMBtn()
    {
        // Unlike the revert toggle, this reads the current value from the profile itself, not from
        // a context property.
        MonoSingleton<LocalUserProfileManager>.inst.IsOpenDFM = !MonoSingleton<LocalUserProfileManager>.inst.IsOpenDFM;
        RefreshSetting();
    }

    /// <summary>
    /// None is the state after the panel is dismissed or left.
    /// </summary>
    public enum SubPage
    {
        Pause = 0,
        Help = 1,
        Setting = 2,
        None = 3
    }
}
