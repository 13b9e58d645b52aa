/*
 * Shows a player's profile statistics: season medals, total time, match and win counts for two PVP
 * modes, owned plane count and total flight time. Each shown value is an EZData Property<T> with a
 * caption property beside it. OnCreate fills all nine captions once from LanguageManager, and
 * OnBringIn fills the values each time the page is brought in. The values come either from a
 * PlayerProfile passed in the page data or, when none is passed, from the local record managers;
 * both paths write the same nine value properties, so switching sources leaves nothing stale.
 */
using UnityEngine;
using EZData;

/// <summary>
/// The page itself carries the bindable properties rather than a separate model class, each as a
/// readonly Property field behind a Property getter and a typed forwarding property.
/// </summary>
public class PlayerInfoPage : SubInnerPage
{
    /// <summary>
    /// Localized caption for the medal value, set once in OnCreate from the key
    /// "CurrentMedalLabel".
    /// </summary>
    private readonly Property<string> _privateCurrentMedalLabelProperty = new Property<string>();

    public Property<string> CurrentMedalLabelProperty
    {
        get
        {
            return this._privateCurrentMedalLabelProperty;
        }
    }

    public string CurrentMedalLabel
    {
        get
        {
            return this.CurrentMedalLabelProperty.GetValue();
        }
        set
        {
            this.CurrentMedalLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Medal count for the current season, stored as an int with no formatting.
    /// </summary>
    private readonly Property<int> _privateCurrentMedalValueProperty = new Property<int>();

    public Property<int> CurrentMedalValueProperty
    {
        get
        {
            return this._privateCurrentMedalValueProperty;
        }
    }

    public int CurrentMedalValue
    {
        get
        {
            return this.CurrentMedalValueProperty.GetValue();
        }
        set
        {
            this.CurrentMedalValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Caption for the first PVP mode's total time; OnCreate fills this and the other PVP captions
    /// from keys matching their property names.
    /// </summary>
    private readonly Property<string> _privatePVP1TimeLabelProperty = new Property<string>();

    public Property<string> PVP1TimeLabelProperty
    {
        get
        {
            return this._privatePVP1TimeLabelProperty;
        }
    }

    public string PVP1TimeLabel
    {
        get
        {
            return this.PVP1TimeLabelProperty.GetValue();
        }
        set
        {
            this.PVP1TimeLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Already formatted text: both profile paths pass the raw total time through
    /// TimeFormatter.FormatFlyTime with unit type t1.
    /// </summary>
    private readonly Property<string> _privatePVP1TimeProperty = new Property<string>();

    public Property<string> PVP1TimeProperty
    {
        get
        {
            return this._privatePVP1TimeProperty;
        }
    }

    public string PVP1Time
    {
        get
        {
            return this.PVP1TimeProperty.GetValue();
        }
        set
        {
            this.PVP1TimeProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Caption for the first PVP mode's match count.
    /// </summary>
    private readonly Property<string> _privatePVP1CountLabelProperty = new Property<string>();

    public Property<string> PVP1CountLabelProperty
    {
        get
        {
            return this._privatePVP1CountLabelProperty;
        }
    }

    public string PVP1CountLabel
    {
        get
        {
            return this.PVP1CountLabelProperty.GetValue();
        }
        set
        {
            this.PVP1CountLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Match count for the first PVP mode, stored as an int straight from the source.
    /// </summary>
    private readonly Property<int> _privatePVP1CountProperty = new Property<int>();

    public Property<int> PVP1CountProperty
    {
        get
        {
            return this._privatePVP1CountProperty;
        }
    }

    public int PVP1Count
    {
        get
        {
            return this.PVP1CountProperty.GetValue();
        }
        set
        {
            this.PVP1CountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Caption for the first PVP mode's win count.
    /// </summary>
    private readonly Property<string> _privatePVP1WinCountLabelProperty = new Property<string>();

    public Property<string> PVP1WinCountLabelProperty
    {
        get
        {
            return this._privatePVP1WinCountLabelProperty;
        }
    }

    public string PVP1WinCountLabel
    {
        get
        {
            return this.PVP1WinCountLabelProperty.GetValue();
        }
        set
        {
            this.PVP1WinCountLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Win count for the first PVP mode, stored as an int without being combined with PVP1Count.
    /// </summary>
    private readonly Property<int> _privatePVP1WinCountProperty = new Property<int>();

    public Property<int> PVP1WinCountProperty
    {
        get
        {
            return this._privatePVP1WinCountProperty;
        }
    }

    public int PVP1WinCount
    {
        get
        {
            return this.PVP1WinCountProperty.GetValue();
        }
        set
        {
            this.PVP1WinCountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The second PVP mode's captions and values mirror the first mode's, read from the PVP2 fields
    /// of the same sources.
    /// </summary>
    private readonly Property<string> _privatePVP2TimeLabelProperty = new Property<string>();

    public Property<string> PVP2TimeLabelProperty
    {
        get
        {
            return this._privatePVP2TimeLabelProperty;
        }
    }

    public string PVP2TimeLabel
    {
        get
        {
            return this.PVP2TimeLabelProperty.GetValue();
        }
        set
        {
            this.PVP2TimeLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Formatted the same way as PVP1Time, with FormatFlyTime and unit type t1.
    /// </summary>
    private readonly Property<string> _privatePVP2TimeProperty = new Property<string>();

    public Property<string> PVP2TimeProperty
    {
        get
        {
            return this._privatePVP2TimeProperty;
        }
    }

    public string PVP2Time
    {
        get
        {
            return this.PVP2TimeProperty.GetValue();
        }
        set
        {
            this.PVP2TimeProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privatePVP2CountLabelProperty = new Property<string>();

    public Property<string> PVP2CountLabelProperty
    {
        get
        {
            return this._privatePVP2CountLabelProperty;
        }
    }

    public string PVP2CountLabel
    {
        get
        {
            return this.PVP2CountLabelProperty.GetValue();
        }
        set
        {
            this.PVP2CountLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Match count for the second PVP mode, read from PVP2Count of either source.
    /// </summary>
    private readonly Property<int> _privatePVP2CountProperty = new Property<int>();

    public Property<int> PVP2CountProperty
    {
        get
        {
            return this._privatePVP2CountProperty;
        }
    }

    public int PVP2Count
    {
        get
        {
            return this.PVP2CountProperty.GetValue();
        }
        set
        {
            this.PVP2CountProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privatePVP2WinCountLabelProperty = new Property<string>();

    public Property<string> PVP2WinCountLabelProperty
    {
        get
        {
            return this._privatePVP2WinCountLabelProperty;
        }
    }

    public string PVP2WinCountLabel
    {
        get
        {
            return this.PVP2WinCountLabelProperty.GetValue();
        }
        set
        {
            this.PVP2WinCountLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Win count for the second PVP mode, read from PVP2WinCount of either source.
    /// </summary>
    private readonly Property<int> _privatePVP2WinCountProperty = new Property<int>();

    public Property<int> PVP2WinCountProperty
    {
        get
        {
            return this._privatePVP2WinCountProperty;
        }
    }

    public int PVP2WinCount
    {
        get
        {
            return this.PVP2WinCountProperty.GetValue();
        }
        set
        {
            this.PVP2WinCountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Caption for the owned-plane count.
    /// </summary>
    private readonly Property<string> _privatePlaneOwnedLabelProperty = new Property<string>();

    public Property<string> PlaneOwnedLabelProperty
    {
        get
        {
            return this._privatePlaneOwnedLabelProperty;
        }
    }

    public string PlaneOwnedLabel
    {
        get
        {
            return this.PlaneOwnedLabelProperty.GetValue();
        }
        set
        {
            this.PlaneOwnedLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Stored as a string, unlike the other counts: both paths call ToString on the count before
    /// assigning it.
    /// </summary>
    private readonly Property<string> _privatePlaneOwnedValueProperty = new Property<string>();

    public Property<string> PlaneOwnedValueProperty
    {
        get
        {
            return this._privatePlaneOwnedValueProperty;
        }
    }

    public string PlaneOwnedValue
    {
        get
        {
            return this.PlaneOwnedValueProperty.GetValue();
        }
        set
        {
            this.PlaneOwnedValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Caption for the overall flight time, set once in OnCreate.
    /// </summary>
    private readonly Property<string> _privateTotalFlyTimeLabelProperty = new Property<string>();

    public Property<string> TotalFlyTimeLabelProperty
    {
        get
        {
            return this._privateTotalFlyTimeLabelProperty;
        }
    }

    public string TotalFlyTimeLabel
    {
        get
        {
            return this.TotalFlyTimeLabelProperty.GetValue();
        }
        set
        {
            this.TotalFlyTimeLabelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Overall flight time, formatted with FormatFlyTime like the PVP times but from the TotalTime
    /// field of the source.
    /// </summary>
    private readonly Property<string> _privateTotalFlyTimeValueProperty = new Property<string>();

    public Property<string> TotalFlyTimeValueProperty
    {
        get
        {
            return this._privateTotalFlyTimeValueProperty;
        }
    }

    public string TotalFlyTimeValue
    {
        get
        {
            return this.TotalFlyTimeValueProperty.GetValue();
        }
        set
        {
            this.TotalFlyTimeValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Fills only the nine captions; values are left to OnBringIn, so captions are read from
    /// LanguageManager once per OnCreate while values refresh on every bring-in.
    /// </summary>
    public override void OnCreate(PageData param)
    {
        this.CurrentMedalLabel = LanguageManager.inst.GetValue("CurrentMedalLabel");
        this.PlaneOwnedLabel = LanguageManager.inst.GetValue("PlaneOwnedLabel");
        this.TotalFlyTimeLabel = LanguageManager.inst.GetValue("TotalFlyTimeLabel");

        this.PVP1TimeLabel = LanguageManager.inst.GetValue("PVP1TimeLabel");
        this.PVP1CountLabel = LanguageManager.inst.GetValue("PVP1CountLabel");
        this.PVP1WinCountLabel = LanguageManager.inst.GetValue("PVP1WinCountLabel");

        this.PVP2TimeLabel = LanguageManager.inst.GetValue("PVP2TimeLabel");
        this.PVP2CountLabel = LanguageManager.inst.GetValue("PVP2CountLabel");
        this.PVP2WinCountLabel = LanguageManager.inst.GetValue("PVP2WinCountLabel");
    }

    /// <summary>
    /// A "PlayerProfile" entry in the page data selects another player's stored profile; without it
    /// the local player's own records are shown. The entry is cast directly, so a value of another
    /// type throws InvalidCastException, and a null value passes the cast but fails when
    /// ShowPlayerProfile reads its fields.
    /// </summary>
    public override void OnBringIn(PageData data)
    {
        if (data.ContainsKey("PlayerProfile"))
        {
            PlayerProfile profile = (PlayerProfile)data["PlayerProfile"];
            ShowPlayerProfile(profile);
        }
        else
        {
            ShowUserProfile();
        }
    }

    /// <summary>
    /// Reads the local player's figures from the record manager singletons at call time: season
    /// medals from MedalRecordMgr, times and counts from BattleRecordMgr, and the owned count from
    /// PlaneRecordMgr.
    /// </summary>
    private void ShowUserProfile()
    {
        this.CurrentMedalValue = Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal();

        // FormatFlyTime turns the raw total into display text; unit type t1 is used for every time
        // on this page.
        this.PVP1Time = TimeFormatter.FormatFlyTime(Singleton<BattleRecordMgr>.inst.PVP1TotalTime, TimeFormatter.TimeUnitType.t1);
        this.PVP1Count = Singleton<BattleRecordMgr>.inst.PVP1Count;
        this.PVP1WinCount = Singleton<BattleRecordMgr>.inst.PVP1WinCount;

        this.PVP2Time = TimeFormatter.FormatFlyTime(Singleton<BattleRecordMgr>.inst.PVP2TotalTime, TimeFormatter.TimeUnitType.t1);
        this.PVP2Count = Singleton<BattleRecordMgr>.inst.PVP2Count;
        this.PVP2WinCount = Singleton<BattleRecordMgr>.inst.PVP2WinCount;

        this.PlaneOwnedValue = Singleton<PlaneRecordMgr>.inst.GetOwnedPlanesCount().ToString();
        this.TotalFlyTimeValue = TimeFormatter.FormatFlyTime(Singleton<BattleRecordMgr>.inst.TotalTime, TimeFormatter.TimeUnitType.t1);
    }

    /// <summary>
    /// Public so callers can show a profile directly; it writes the same nine values as
    /// ShowUserProfile, taken from the profile's fields instead of the managers.
    /// </summary>
    public void ShowPlayerProfile(PlayerProfile profile)
    {
        this.CurrentMedalValue = profile.CurrentSeasonMedal;

        this.PVP1Time = TimeFormatter.FormatFlyTime(profile.PVP1TotalTime, TimeFormatter.TimeUnitType.t1);
        this.PVP1Count = profile.PVP1Count;
        this.PVP1WinCount = profile.PVP1WinCount;

        this.PVP2Time = TimeFormatter.FormatFlyTime(profile.PVP2TotalTime, TimeFormatter.TimeUnitType.t1);
        this.PVP2Count = profile.PVP2Count;
        this.PVP2WinCount = profile.PVP2WinCount;

        this.PlaneOwnedValue = profile.OwnedPlaneCount.ToString();
        this.TotalFlyTimeValue = TimeFormatter.FormatFlyTime(profile.TotalTime, TimeFormatter.TimeUnitType.t1);
    }
}
