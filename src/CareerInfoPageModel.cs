/*
 * Holds bindable state for a level info view: name, intro, several hints, a lock flag, a start
 * button background and a collection of bonus cost items. Each field pairs an EZData.Property for
 * the view with a plain accessor. Tap handlers forward to the OnTapCloseEvt and OnTapStartEvt
 * delegates, which the owner sets; with no delegate set, a tap does nothing.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

public class CareerInfoPageModel : CommonModel
{
    // UI事件

    public Action OnTapCloseEvt;

    /// <summary>
    /// Both delegates are plain public fields, so assigning one replaces any earlier handler
    /// instead of adding to it.
    /// </summary>
    public Action OnTapStartEvt;

    #region 数据访问（供编辑器）

    private readonly EZData.Property<string> _privateLevelNameProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelNameProperty
    {
        get { return _privateLevelNameProperty; }
    }

    public string LevelName
    {
        get { return LevelNameProperty.GetValue(); }
        set { LevelNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLevelIntroProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelIntroProperty
    {
        get { return _privateLevelIntroProperty; }
    }

    public string LevelIntro
    {
        get { return LevelIntroProperty.GetValue(); }
        set { LevelIntroProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLevelHintProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelHintProperty
    {
        get { return _privateLevelHintProperty; }
    }

    public string LevelHint
    {
        get { return LevelHintProperty.GetValue(); }
        set { LevelHintProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateRepeatHintProperty = new EZData.Property<string>();
    public EZData.Property<string> RepeatHintProperty
    {
        get { return _privateRepeatHintProperty; }
    }

    public string RepeatHint
    {
        get { return RepeatHintProperty.GetValue(); }
        set { RepeatHintProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBonusHintProperty = new EZData.Property<string>();
    public EZData.Property<string> BonusHintProperty
    {
        get { return _privateBonusHintProperty; }
    }

    public string BonusHint
    {
        get { return BonusHintProperty.GetValue(); }
        set { BonusHintProperty.SetValue(value); }
    }

    /// <summary>
    /// Created once and read-only, so bonus items are added to and removed from this same
    /// collection.
    /// </summary>
    private readonly EZData.Collection<UICostItemModel> _privateBonusList = new EZData.Collection<UICostItemModel>(false);
    public EZData.Collection<UICostItemModel> BonusList
    {
        get { return _privateBonusList; }
    }

    private readonly EZData.Property<string> _privateStartBtnBGProperty = new EZData.Property<string>();
    public EZData.Property<string> StartBtnBGProperty
    {
        get { return _privateStartBtnBGProperty; }
    }

    public string StartBtnBG
    {
        get { return StartBtnBGProperty.GetValue(); }
        set { StartBtnBGProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLockedHintProperty = new EZData.Property<string>();
    public EZData.Property<string> LockedHintProperty
    {
        get { return _privateLockedHintProperty; }
    }

    public string LockedHint
    {
        get { return LockedHintProperty.GetValue(); }
        set { LockedHintProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateIsLockedProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsLockedProperty
    {
        get { return _privateIsLockedProperty; }
    }

    public bool IsLocked
    {
        get { return IsLockedProperty.GetValue(); }
        set { IsLockedProperty.SetValue(value); }
    }

    #endregion

    public void OnTapClose()
    {
        if (OnTapCloseEvt != null)
        {
            OnTapCloseEvt();
        }
    }

    public void OnTapStart()
    {
        if (OnTapStartEvt != null)
        {
            OnTapStartEvt();
        }
    }

    /// <summary>
    /// Goes through OnTapClose, so both entry points reach the same close handler and the same null
    /// check.
    /// </summary>
    public void ClickClose()
    {
        OnTapClose();
    }
}
