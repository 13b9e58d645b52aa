/*
 * Settings page split into a bindable SettingModel and the SubPage that owns it. SettingPageLogic
 * builds the model in Awake and sets it as the view's context. OnCreate then fills language,
 * sound, music and account fields from LanguageManager and LocalSettingManager. The model's toggle
 * handlers flip the stored setting first and copy it back into the bound property. Its other
 * handlers open pop pages or dialogs for the tutorial, account, credits, name change and language.
 */
using UnityEngine;
using EZData;

public class SettingModel : Context
{
    /// <summary>
    /// Owning page, whose pageName and subPageName go into the pop-page data so the opened sub-page
    /// knows where it came from.
    /// </summary>
    SubPage View;

    public SettingModel(SubPage page)
    {
        View = page;
    }

    private readonly EZData.Property<string> _privateAccountButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> AccountButtonTextProperty
    {
        get
        {
            return _privateAccountButtonTextProperty;
        }
    }
    public string AccountButtonText
    {
        get
        {
            return AccountButtonTextProperty.GetValue();
        }
        set
        {
            AccountButtonTextProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateLanguageProperty = new EZData.Property<string>();
    public EZData.Property<string> LanguageProperty
    {
        get
        {
            return _privateLanguageProperty;
        }
    }
    public string Language
    {
        get
        {
            return LanguageProperty.GetValue();
        }
        set
        {
            LanguageProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateSoundOnProperty = new EZData.Property<bool>();
    public EZData.Property<bool> SoundOnProperty
    {
        get
        {
            return _privateSoundOnProperty;
        }
    }
    public bool SoundOn
    {
        get
        {
            return SoundOnProperty.GetValue();
        }
        set
        {
            SoundOnProperty.SetValue(value);
            // Every set also rewrites SoundStateLabel with localized On or Off text, so the label
            // always follows the flag.
            SoundStateLabel = value ? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("On") : MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Off");
        }
    }

    private readonly EZData.Property<bool> _privateMusicOnProperty = new EZData.Property<bool>();
    public EZData.Property<bool> MusicOnProperty
    {
        get
        {
            return _privateMusicOnProperty;
        }
    }
    public bool MusicOn
    {
        get
        {
            return MusicOnProperty.GetValue();
        }
        set
        {
            MusicOnProperty.SetValue(value);
            // Same pairing as SoundOn: the music label is rewritten on every set.
            MusicStateLabel = value ? MonoBehaviourSingleton<LanguageManager>.inst.GetValue("On") : MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Off");
        }
    }

    private readonly EZData.Property<string> _privateMusicStateLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> MusicStateLabelProperty
    {
        get
        {
            return _privateMusicStateLabelProperty;
        }
    }
    public string MusicStateLabel
    {
        get
        {
            return MusicStateLabelProperty.GetValue();
        }
        set
        {
            MusicStateLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateSoundStateLabelProperty = new EZData.Property<string>();
    public EZData.Property<string> SoundStateLabelProperty
    {
        get
        {
            return _privateSoundStateLabelProperty;
        }
    }
    public string SoundStateLabel
    {
        get
        {
            return SoundStateLabelProperty.GetValue();
        }
        set
        {
            SoundStateLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateAccountVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> AccountVisibleProperty
    {
        get
        {
            return _privateAccountVisibleProperty;
        }
    }
    public bool AccountVisible
    {
        get
        {
            return AccountVisibleProperty.GetValue();
        }
        set
        {
            AccountVisibleProperty.SetValue(value);
        }
    }

    public void ClickSound()
    {
        // Toggles the persisted setting, then reads it back, so the model shows what
        // LocalSettingManager actually holds.
        MonoSingleton<LocalSettingManager>.inst.SoundOn = !MonoSingleton<LocalSettingManager>.inst.SoundOn;
        SoundOn = MonoSingleton<LocalSettingManager>.inst.SoundOn;
    }

    public void ClickMusic()
    {
        MonoSingleton<LocalSettingManager>.inst.MusicOn = !MonoSingleton<LocalSettingManager>.inst.MusicOn;
        MusicOn = MonoSingleton<LocalSettingManager>.inst.MusicOn;
    }

    public void ClickTutorial()
    {
        TutorialMgr.Inst.LearnHowToFight();
    }

    public void ClickAccount()
    {
        // One specific channel id gets a confirm dialog whose Ok action logs out of the social
        // account. Every other channel opens the DeviceLink sub-page on this same page, with
        // FromPage and FromSubPage naming the current view.
        if (MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId() == "160136")
            DialogPage.Show("SwitchAccount", "SwitchAccountMsg", "Cancel", null, "Ok", () =>
            {
                Singleton<SocialManager>.inst.Logout();
            });
        else
            MonoSingleton<PageController>.inst.ShowPopPage(View.pageName, PageData.Hash(
                "SubPage", "DeviceLink",
                "FromPage", View.pageName,
                "FromSubPage", View.subPageName));
    }

    public void ClickCredit()
    {
        // The alpha value passed is 1/256, about 0.0039.
        MonoSingleton<PageController>.inst.ShowPopPage("CreditPage", PageData.Hash("alpha", 1 / 256f));
    }

    public void ClickChangeName()
    {
        // There are two gates. First the feature must be unlocked by player level, and this dialog
        // formats ChangeNameLimit into its message. Then the alias record must still allow a
        // change.
        if (!GameFuncMgr.IsChangeNameOpened())
        {
            DialogPage.Show(MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CanNotChangeAliasTitle"), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UnlockAtPlayerLevel", GameFuncMgr.ChangeNameLimit), MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OK"));
            return;
        }

        if (Singleton<UserAliasRecordMgr>.inst.CanUserAliasChange)
            MonoSingleton<PageController>.inst.ShowPopPage("InputPage");
        else
            DialogPage.Show("CanNotChangeAliasTitle", "CanNotChangeAliasMsg", "Ok");
    }

    public void ClickLanguage()
    {
        // Opens the ChooseLanguage sub-page on this same page, with FromPage and FromSubPage
        // naming the current view.
        MonoSingleton<PageController>.inst.ShowPopPage(View.pageName, PageData.Hash("SubPage", "ChooseLanguage",
            "FromPage", View.pageName,
            "FromSubPage", View.subPageName));
    }
}

public class SettingPageLogic : SubPage
{
    SettingModel model;

    void Awake()
    {
        // OnCreate writes into model, so it relies on Awake having created it and set it as the
        // view context.
        model = new SettingModel(this);
        View.SetContext(model);
    }

    public override void OnCreate(PageData data)
    {
        // languageSorted is indexed by the current Language value to get the text shown.
        model.Language = MonoBehaviourSingleton<LanguageManager>.inst.languageSorted[MonoBehaviourSingleton<LanguageManager>.inst.Language];
        model.SoundOn = MonoSingleton<LocalSettingManager>.inst.SoundOn;
        model.MusicOn = MonoSingleton<LocalSettingManager>.inst.MusicOn;
        // This page always shows the account button.
        model.AccountVisible = true;
        model.AccountButtonText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Account");
    }
}
