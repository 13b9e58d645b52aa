/*
 * Holds the values a loading screen shows, each in an EZData Property so bound UI can follow
 * changes. SetLoading fills most of them at once. It takes them from the game config and from the
 * LoadingRootManager, LanguageManager, LoadingTipManager and ChannelManager singletons, so those
 * must exist before it is called. It leaves PreLoadingVisible and LoadingTip_China as they are.
 */
using EZData;
using UnityEngine;

public class LoadingModel:Context
{
    /// <summary>
    /// Each value pairs a readonly Property, exposed for binding, with a plain accessor that reads
    /// and writes through GetValue and SetValue.
    /// </summary>
    private readonly Property<float> _privateLoadingProgressProperty = new Property<float>();
    public Property<float> LoadingProgressProperty{get {return _privateLoadingProgressProperty;}}
    public float LoadingProgress
    {
        get{return LoadingProgressProperty.GetValue();}
        set{LoadingProgressProperty.SetValue(value);}
    }
    private readonly Property<string> _privateLoadingTextProperty = new Property<string>();
    public Property<string> LoadingTextProperty{get {return _privateLoadingTextProperty;}}
    public string LoadingText
    {
        get{return LoadingTextProperty.GetValue();}
        set{LoadingTextProperty.SetValue(value);}
    }
    private readonly Property<string> _privateLoadingTipProperty = new Property<string>();
    public Property<string> LoadingTipProperty{get {return _privateLoadingTipProperty;}}
    public string LoadingTip
    {
        get{return LoadingTipProperty.GetValue();}
        set{LoadingTipProperty.SetValue(value);}
    }
    private readonly Property<string> _privateLoadingTip_ChinaProperty = new Property<string>();
    public Property<string> LoadingTip_ChinaProperty{get {return _privateLoadingTip_ChinaProperty;}}
    public string LoadingTip_China
    {
        get{return LoadingTip_ChinaProperty.GetValue();}
        set{LoadingTip_ChinaProperty.SetValue(value);}
    }
    private readonly Property<string> _privateLoadingIconNameProperty = new Property<string>();
    public Property<string> LoadingIconNameProperty{get {return _privateLoadingIconNameProperty;}}
    public string LoadingIconName
    {
        get{return LoadingIconNameProperty.GetValue();}
        set{LoadingIconNameProperty.SetValue(value);}
    }
    private readonly Property<string> _privateVersionProperty = new Property<string>();
    public Property<string> VersionProperty{get {return _privateVersionProperty;}}
    public string Version
    {
        get{return VersionProperty.GetValue();}
        set{VersionProperty.SetValue(value);}
    }
    private readonly Property<string> _privateLoadingNameProperty = new Property<string>();
    public Property<string> LoadingNameProperty{get {return _privateLoadingNameProperty;}}
    public string LoadingName
    {
        get{return LoadingNameProperty.GetValue();}
        set{LoadingNameProperty.SetValue(value);}
    }
    private readonly Property<Vector3> _privateLoadingIconScaleProperty = new Property<Vector3>();
    public Property<Vector3> LoadingIconScaleProperty{get {return _privateLoadingIconScaleProperty;}}
    public Vector3 LoadingIconScale
    {
        get{return LoadingIconScaleProperty.GetValue();}
        set{LoadingIconScaleProperty.SetValue(value);}
    }
    private readonly Property<bool> _privatePreLoadingVisibleProperty = new Property<bool>();
    public Property<bool> PreLoadingVisibleProperty{get {return _privatePreLoadingVisibleProperty;}}
    public bool PreLoadingVisible
    {
        get{return PreLoadingVisibleProperty.GetValue();}
        set{PreLoadingVisibleProperty.SetValue(value);}
    }
    /// <summary>
    /// The text argument is a language key, not display text; it is turned into shown text through
    /// LanguageManager.GetValue.
    /// </summary>
    public void SetLoading(GameConfig config, string text)
    {
        // The name comes from LoadingRootManager's width and heigh; for example 1920 and 1080 give
        // "Loading_1920X1080".
        LoadingName = "Loading_" + MonoSingleton<LoadingRootManager>.inst.width + "X" + MonoSingleton<LoadingRootManager>.inst.heigh;
        LoadingText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(text);
        LoadingTip = MonoBehaviourSingleton<LoadingTipManager>.inst.GetRandomLoadingTip();

        // Simplified Chinese gives the ZH_CN icon and Traditional Chinese the ZH_TW icon. Any
        // other language falls back to the EN icon.
        if (MonoBehaviourSingleton<LanguageManager>.inst.Language == SupportedLanguage.Simplified_Chinese)
        {
            LoadingIconName = "LoadingIcon_ZH_CN";
        }
        else if (MonoBehaviourSingleton<LanguageManager>.inst.Language == SupportedLanguage.Traditional_Chinese)
        {
            LoadingIconName = "LoadingIcon_ZH_TW";
        }
        else
        {
            LoadingIconName = "LoadingIcon_EN";
        }


        // Debug builds add a colon and the channel name after displayVersion. Other builds show
        // displayVersion alone.
        if (MyDebug.Debug.isDebugBuild) 
        {
            Version = config.CurrentConfig.displayVersion + ":" + MonoBehaviourSingleton<ChannelManager>.inst.GetChannelName();
        }
        else
        {
            Version = config.CurrentConfig.displayVersion;
        }


        // The cast to float comes before the division, so integer division cannot cut the ratio
        // down to a whole number. A 1024x768 screen gives 1.3333334, a 4:3 shape, which scales the
        // icon by 1.2. A 1920x1080 screen gives about 1.78, so the scale stays at one.
        float rate = (float)Screen.width / Screen.height;
        if (Mathf.Approximately(rate, 1.3333334f))
        {
            LoadingIconScale = Vector3.one * 1.2f;
        }
        else
        {
            LoadingIconScale = Vector3.one;
        }
    }
}
