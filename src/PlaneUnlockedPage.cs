/*
 * Announces a newly unlocked plane through five data-bound string fields: title, plane name, icon
 * path, extra info and hint. Each field is a readonly Property<string> exposed for binding, with a
 * plain string accessor that reads and writes through it. Awake attaches PageEventComponent to the
 * page's game object. RefreshPage then fills every field from a plane code, using the plane data
 * managers, LocalizeUtils and localized text from LanguageManager. OnTapClose and
 * OnPageEvtFinishDismiss have empty bodies.
 */
using UnityEngine;
using EZData;

public class PlaneUnlockedPage : MonoBehaviourContext {
    /// <summary>
    /// The Property getter always returns the same backing instance, so a binding made once keeps
    /// seeing later values written through Title.
    /// </summary>
    public Property<string> TitleProperty
    {
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title
    {
        get
        {
            return TitleProperty.GetValue();
        }
        set
        {
            TitleProperty.SetValue(value);
        }
    }
    public Property<string> PlaneNameProperty
    {
        get
        {
            return _privatePlaneNameProperty;
        }
    }

    public string PlaneName
    {
        get
        {
            return PlaneNameProperty.GetValue();
        }
        set
        {
            PlaneNameProperty.SetValue(value);
        }
    }
    public Property<string> PlaneIconProperty
    {
        get
        {
            return _privatePlaneIconProperty;
        }
    }

    /// <summary>
    /// PlaneIcon holds a texture path string from UIDataUtils, not a loaded image.
    /// </summary>
    public string PlaneIcon
    {
        get
        {
            return PlaneIconProperty.GetValue();
        }
        set
        {
            PlaneIconProperty.SetValue(value);
        }
    }
    public Property<string> ExtraInfoProperty
    {
        get
        {
            return _privateExtraInfoProperty;
        }
    }

    public string ExtraInfo
    {
        get
        {
            return ExtraInfoProperty.GetValue();
        }
        set
        {
            ExtraInfoProperty.SetValue(value);
        }
    }
    public Property<string> HintProperty
    {
        get
        {
            return _privateHintProperty;
        }
    }

    public string Hint
    {
        get
        {
            return HintProperty.GetValue();
        }
        set
        {
            HintProperty.SetValue(value);
        }
    }

    void Awake()
    {
        PageEventComponent.Attach(this.gameObject);
    }

    public void RefreshPage(string _planeCode)
    {
        // Both lookups use the same code. RefreshPage reads info.Category from the first, so it
        // depends on that lookup returning an entry.
        PlaneEtcInfo info = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(_planeCode);
        PlaneNature nature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(_planeCode);

        // ExtraInfo is built as two lines, "<Class label>:<category>" and "<Type label>:<localized
        // nature>", with the labels looked up by the keys "Class" and "Type".
        string extraStr = string.Empty;
        extraStr += MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Class") + ":" + info.Category;
        extraStr += "\n" + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Type") + ":" + LocalizeUtils.GetPlaneNature(nature);
        ExtraInfo = extraStr;
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NewPlaneUnlocked");
        PlaneName = LocalizeUtils.GetPlaneName(_planeCode);
        PlaneIcon = UIDataUtils.GetPlaneTexturePath(_planeCode);
        Hint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NewPlaneUnlockedHint");
    }

    public void OnTapClose()
    {
    }

    void OnPageEvtFinishDismiss()
    {
    }

    #region Private
    /// <summary>
    /// The backing fields are readonly and created with the object, so every Property getter
    /// returns a non-null instance.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privatePlaneNameProperty = new Property<string>();

    private readonly Property<string> _privatePlaneIconProperty = new Property<string>();

    private readonly Property<string> _privateExtraInfoProperty = new Property<string>();

    private readonly Property<string> _privateHintProperty = new Property<string>();
    #endregion
}
