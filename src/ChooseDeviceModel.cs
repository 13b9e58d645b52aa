using EZData;
using CYBEVIO;
using System;
using UnityEngine;

public class ChooseDeviceModel : Context
{
    private SubPage View;
    public ChooseDeviceModel(SubPage page)
    {
        View = page;
    }

    static Action bef=null;

    private readonly Property<int> _privateStepProperty = new Property<int>();

    public Property<int> StepProperty
    {
        get { return _privateStepProperty; }
    }

    public int Step
    {
        get { return StepProperty.GetValue(); }
        set { StepProperty.SetValue(value); }
    }

    public void ClickOldDevice()
    {
        LinkSameSystem = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LinkAndroidDevice");
        Step = 2;
        BaseSingletonPage<PopControllerPage>.inst.RegisterBackAction(() => {
            BaseSingletonPage<PopControllerPage>.inst.UnRegisterBackAction();
            ClickStart();
        });
    }

    public void ClickNewDevice()
    {
        // 如果已绑定账号，且账号已记录到服务器（存在多个设备）
        if (Singleton<SocialManager>.inst.Authed() && Singleton<SocialManager>.inst.GetUserId() == UserProfile.inst.SocialUserId)
        {
            // 达到玩法上限级不可进行账号转移或玩家尚未观看过视频
            if (UserProfile.inst.Level > DataMgrSingleton<UtilArgs>.Inst.AccountReplaceLevel
                || UserProfile.inst.ADShow == 0)
            {
                DialogPage.Show("UnableReplaceTitle", "UnableReplaceMsg", "Ok");
                return;
            }
        }

        SecurityCode = string.Empty;
        InputCode = string.Empty;
        ButtonSprite = "H_BTN_Gray_S";
        Step = 5;
        BaseSingletonPage<PopControllerPage>.inst.RegisterBackAction(()=> {
            BaseSingletonPage<PopControllerPage>.inst.UnRegisterBackAction();
            ClickStart();
        });
    }

    public void ClickSameSystem()
    {
        Step = 3;
        Platform platform = MonoSingleton<GameConfigManager>.inst.Config.currentPlatform;
        ButtonVisible = true;
        ButtonText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Ok");
        if (platform == Platform.Android || platform == Platform.Ios || platform == Platform.WX)
        {
            LinkSameSystemTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Link" + platform + "DeviceTitle");
            LinkSameSystemMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Link" + platform + "DeviceMsg");
        }
        else
        {
            LinkSameSystemTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LinkChinaDeviceTitle");
            LinkSameSystemMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LinkChinaDeviceMsg");
        }
        
        BaseSingletonPage<PopControllerPage>.inst.RegisterBackAction(() =>
        {
            BaseSingletonPage<PopControllerPage>.inst.UnRegisterBackAction();
            ClickOldDevice();
        });
    }

    public void ClickOtherSystem()
    {
        if (Singleton<SocialManager>.inst.Authed()
            && !string.IsNullOrEmpty(UserProfile.inst.SocialUserId)
            && UserProfile.inst.SocialUserId != Singleton<SocialManager>.inst.GetUserId()
            )
        {
            Platform platform = MonoSingleton<GameConfigManager>.inst.Config.currentPlatform;
            Step = 6;
            WrongAccountErrorTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WrongAccountTitle");
            WrongAccountErrorMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WrongAccount" + platform + "Msg");
            BaseSingletonPage<PopControllerPage>.inst.RegisterBackAction(() =>
            {
                BaseSingletonPage<PopControllerPage>.inst.UnRegisterBackAction();
                ClickStart();
            });
        }

        else
        {
            if (UserProfile.inst.Linked == 1)
            {
                DialogPage.Show("AlreadyLinkedTitle", "AlreadyLinkedMsg", "Ok");
                return;
            }
            MonoSingleton<Client>.inst.Request("CreateSecurityCode");
        }
    }

    public void ClickStart()
    {
        BaseSingletonPage<PopControllerPage>.inst.RegisterBackAction(() => {
            BaseSingletonPage<PopControllerPage>.inst.UnRegisterBackAction();
            MonoSingleton<PageController>.inst.ShowPopPage("SettingPage", PageData.Hash(new object[]{"SubPage", "Setting"}));
        });
        Platform platform = MonoSingleton<GameConfigManager>.inst.Config.currentPlatform;
        DataBindingWarning = string.Empty;
        if (!Singleton<SocialManager>.inst.Authed())
        {
            Step = 3;
            if (platform == Platform.Android || platform == Platform.Ios || platform == Platform.WX)
            {
                LinkSameSystemTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NotLogin" + platform + "Title");
                LinkSameSystemMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NotLogin" + platform + "Msg");
            }
            ButtonVisible = true;
            if (platform == Platform.Ios)
            {
                ButtonText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LoginGameCenter");
            }
            else
            {
                ButtonText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Login");
            }
            return;
        }
        if (platform == Platform.Android || platform == Platform.Ios || platform == Platform.WX)
        {
            if (string.IsNullOrEmpty(UserProfile.inst.SocialUserId))
            {
                Step = 3;
                ButtonVisible = false;
                LinkSameSystemTitle = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NotBinding" + platform + "Title");
                LinkSameSystemMsg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NotBinding" + platform + "Msg");
                DataBindingWarning = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DataBindingWarning");
                return;
            }
        }

        Step = 1;
    }

    public void ClickLinkDevice()
    {
        if (InputCode.Length == 12)
        {
            ClickOk();
            MonoSingleton<Client>.inst.Request("LinkToOtherDevice", InputCode);
        }
    }

    private readonly Property<string> _privateLinkSameSystemProperty = new Property<string>();

    public Property<string> LinkSameSystemProperty
    {
        get { return _privateLinkSameSystemProperty; }
    }

    public string LinkSameSystem
    {
        get { return LinkSameSystemProperty.GetValue(); }
        set { LinkSameSystemProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLinkSameSystemTitleProperty = new Property<string>();

    public Property<string> LinkSameSystemTitleProperty
    {
        get { return _privateLinkSameSystemTitleProperty; }
    }

    public string LinkSameSystemTitle
    {
        get { return LinkSameSystemTitleProperty.GetValue(); }
        set { LinkSameSystemTitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLinkSameSystemMsgProperty = new Property<string>();

    public Property<string> LinkSameSystemMsgProperty
    {
        get { return _privateLinkSameSystemMsgProperty; }
    }

    public string LinkSameSystemMsg
    {
        get { return LinkSameSystemMsgProperty.GetValue(); }
        set { LinkSameSystemMsgProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDataBindingWarningProperty = new Property<string>();
    public Property<string> DataBindingWarningProperty
    {
        get { return _privateDataBindingWarningProperty; }
    }

    public string DataBindingWarning
    {
        get { return DataBindingWarningProperty.GetValue(); }
        set { DataBindingWarningProperty.SetValue(value); }
    }

    private readonly Property<string> _privateButtonSpriteProperty = new Property<string>();

    public Property<string> ButtonSpriteProperty
    {
        get { return _privateButtonSpriteProperty; }
    }

    public string ButtonSprite
    {
        get { return ButtonSpriteProperty.GetValue(); }
        set { ButtonSpriteProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();

    public Property<bool> ButtonVisibleProperty
    {
        get { return _privateButtonVisibleProperty; }
    }

    public bool ButtonVisible
    {
        get { return ButtonVisibleProperty.GetValue(); }
        set { ButtonVisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateButtonTextProperty = new Property<string>();

    public Property<string> ButtonTextProperty
    {
        get { return _privateButtonTextProperty; }
    }

    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSecurityCodeProperty = new Property<string>();

    public Property<string> SecurityCodeProperty
    {
        get { return _privateSecurityCodeProperty; }
    }

    public string SecurityCode
    {
        get { return SecurityCodeProperty.GetValue(); }
        set { SecurityCodeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateInputCodeProperty = new Property<string>();

    public Property<string> InputCodeProperty
    {
        get { return _privateInputCodeProperty; }
    }

    public string InputCode
    {
        get { return InputCodeProperty.GetValue(); }
        set { InputCodeProperty.SetValue(value); }
    }

    private readonly Property<int> _privateEffectiveTimeProperty = new Property<int>();

    public Property<int> EffectiveTimeProperty
    {
        get { return _privateEffectiveTimeProperty; }
    }

    public int EffectiveTime
    {
        get { return EffectiveTimeProperty.GetValue(); }
        set { EffectiveTimeProperty.SetValue(value); }
    }

    private readonly Property<string> _privateEffectiveTimeStrProperty = new Property<string>();

    public Property<string> EffectiveTimeStrProperty
    {
        get { return _privateEffectiveTimeStrProperty; }
    }

    public string EffectiveTimeStr
    {
        get { return EffectiveTimeStrProperty.GetValue(); }
        set { EffectiveTimeStrProperty.SetValue(value); }
    }

    public void ClickOk()
    {
        MonoSingleton<PageController>.inst.ShowPopPage(View.pageName, PageData.Hash(new object[]{"SubPage", "Setting"}));
        BaseSingletonPage<PopControllerPage>.inst.UnRegisterBackAction();
    }

    public void ClickButton()
    {
        if (!Singleton<SocialManager>.inst.Authed())
        {
            Singleton<SocialManager>.inst.Authenticate((success, result) =>
            {
                if (success)
                {
                    var socialUserId = result;
                    if (socialUserId != UserProfile.inst.SocialUserId)
                    {
                        // 当前 token 未绑定到该账号，检查账号状态
                        MonoSingleton<Client>.inst.Request("CheckAccount", socialUserId);
                    }
                    else
                    {
                        ClickStart();
                    }
                }
                else
                {
                    DialogPage.Show("Error", "LoginFailed", "Ok");
                    #if UNITY_EDITOR
                    UnityEditor.EditorApplication.isPlaying = false;
                    #endif
                }
            });
        }
        else
        {
            ClickOk();
        }
    }

    private readonly Property<string> _privateWrongAccountErrorTitleProperty = new Property<string>();

    public Property<string> WrongAccountErrorTitleProperty
    {
        get { return _privateWrongAccountErrorTitleProperty; }
    }

    public string WrongAccountErrorTitle
    {
        get { return WrongAccountErrorTitleProperty.GetValue(); }
        set { WrongAccountErrorTitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateWrongAccountErrorMsgProperty = new Property<string>();

    public Property<string> WrongAccountErrorMsgProperty
    {
        get { return _privateWrongAccountErrorMsgProperty; }
    }

    public string WrongAccountErrorMsg
    {
        get { return WrongAccountErrorMsgProperty.GetValue(); }
        set { WrongAccountErrorMsgProperty.SetValue(value); }
    }
}
