/*
 * Binding context for the general medal page, holding three groups of observable values. The
 * current-season group has a rank sprite, medal count, league name, the season maximum with its
 * sprite, and the overall general medal count. The best-season and last-season groups each have a
 * rank sprite, medal count, season rank text and season time text. Each value sits in a readonly
 * EZData Property and is exposed twice: as the Property itself, which the view binds to, and as a
 * typed wrapper that reads and writes through GetValue and SetValue. GeneralMedalPageLogic fills
 * in every value; the model computes nothing itself.
 */
using EZData;

public class GeneralMedalModel : Context
{
    /// <summary>
    /// The backing properties are readonly, so a bound view keeps the same Property instance for
    /// the life of the model and only the values change.
    /// </summary>
    private readonly Property<string> _privateCurrentRankSpriteProperty = new Property<string>();
    private readonly Property<int> _privateCurrentMedalProperty = new Property<int>();
    private readonly Property<string> _privateCurrentLeagueProperty = new Property<string>();

    private readonly Property<string> _privateMaxRankSpriteProperty = new Property<string>();
    private readonly Property<int> _privateMaxMedalProperty = new Property<int>();
    private readonly Property<int> _privateMedalProperty = new Property<int>();
    /// <summary>
    /// Bindings attach to the Property accessor. Returning the field itself lets the view observe
    /// later SetValue calls.
    /// </summary>
    public Property<string> CurrentRankSpriteProperty
    {
        get
        {
            return this._privateCurrentRankSpriteProperty;
        }
    }
    /// <summary>
    /// Holds a sprite name derived from the rank of the current medal count, not the count itself.
    /// </summary>
    public string CurrentRankSprite
    {
        get
        {
            return this.CurrentRankSpriteProperty.GetValue();
        }
        set
        {
            // Writes go through SetValue so that listeners on the Property see the change.
            this.CurrentRankSpriteProperty.SetValue(value);
        }
    }

    public Property<int> CurrentMedalProperty
    {
        get
        {
            return this._privateCurrentMedalProperty;
        }
    }
    /// <summary>
    /// The current season's medal count. The page derives CurrentRankSprite and CurrentLeague from
    /// it after setting it.
    /// </summary>
    public int CurrentMedal
    {
        get
        {
            return this.CurrentMedalProperty.GetValue();
        }
        set
        {
            this.CurrentMedalProperty.SetValue(value);
        }
    }

    public Property<string> CurrentLeagueProperty
    {
        get
        {
            return this._privateCurrentLeagueProperty;
        }
    }
    /// <summary>
    /// The localized military rank name for the current medal count.
    /// </summary>
    public string CurrentLeague
    {
        get
        {
            return this.CurrentLeagueProperty.GetValue();
        }
        set
        {
            this.CurrentLeagueProperty.SetValue(value);
        }
    }

    public Property<string> MaxRankSpriteProperty
    {
        get
        {
            return this._privateMaxRankSpriteProperty;
        }
    }
    /// <summary>
    /// The sprite for the rank reached by MaxMedal, the highest medal count of the current season.
    /// </summary>
    public string MaxRankSprite
    {
        get
        {
            return this.MaxRankSpriteProperty.GetValue();
        }
        set
        {
            this.MaxRankSpriteProperty.SetValue(value);
        }
    }

    public Property<int> MaxMedalProperty
    {
        get
        {
            return this._privateMaxMedalProperty;
        }
    }
    public int MaxMedal
    {
        get
        {
            return this.MaxMedalProperty.GetValue();
        }
        set
        {
            this.MaxMedalProperty.SetValue(value);
        }
    }

    public Property<int> MedalProperty
    {
        get
        {
            return this._privateMedalProperty;
        }
    }
    /// <summary>
    /// The overall general medal count, which is shown without a rank sprite.
    /// </summary>
    public int Medal
    {
        get
        {
            return this.MedalProperty.GetValue();
        }
        set
        {
            this.MedalProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The best-season group holds the medal count, its derived rank sprite, and two preformatted
    /// strings for season rank and season time.
    /// </summary>
    private readonly Property<string> _privateBestRankSpriteProperty = new Property<string>();
    private readonly Property<int> _privateBestMedalProperty = new Property<int>();
    private readonly Property<string> _privateBestSeasonTimeProperty = new Property<string>();
    private readonly Property<string> _privateBestSeasonRankProperty = new Property<string>();
    public Property<string> BestRankSpriteProperty
    {
        get
        {
            return this._privateBestRankSpriteProperty;
        }
    }
    public string BestRankSprite
    {
        get
        {
            return this.BestRankSpriteProperty.GetValue();
        }
        set
        {
            this.BestRankSpriteProperty.SetValue(value);
        }
    }

    public Property<int> BestMedalProperty
    {
        get
        {
            return this._privateBestMedalProperty;
        }
    }
    public int BestMedal
    {
        get
        {
            return this.BestMedalProperty.GetValue();
        }
        set
        {
            this.BestMedalProperty.SetValue(value);
        }
    }

    public Property<string> BestSeasonTimeProperty
    {
        get
        {
            return this._privateBestSeasonTimeProperty;
        }
    }
    public string BestSeasonTime
    {
        get
        {
            return this.BestSeasonTimeProperty.GetValue();
        }
        set
        {
            this.BestSeasonTimeProperty.SetValue(value);
        }
    }

    public Property<string> BestSeasonRankProperty
    {
        get
        {
            return this._privateBestSeasonRankProperty;
        }
    }
    /// <summary>
    /// Holds localized text with the rank inserted into a template, not the raw numeric rank.
    /// </summary>
    public string BestSeasonRank
    {
        get
        {
            return this.BestSeasonRankProperty.GetValue();
        }
        set
        {
            this.BestSeasonRankProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The last-season group is laid out like the best-season group.
    /// </summary>
    private readonly Property<string> _privateLastRankSpriteProperty = new Property<string>();
    private readonly Property<int> _privateLastMedalProperty = new Property<int>();
    private readonly Property<string> _privateLastSeasonRankProperty = new Property<string>();
    private readonly Property<string> _privateLastSeasonTimeProperty = new Property<string>();
    public Property<string> LastRankSpriteProperty
    {
        get
        {
            return this._privateLastRankSpriteProperty;
        }
    }
    public string LastRankSprite
    {
        get
        {
            return this.LastRankSpriteProperty.GetValue();
        }
        set
        {
            this.LastRankSpriteProperty.SetValue(value);
        }
    }

    public Property<int> LastMedalProperty
    {
        get
        {
            return this._privateLastMedalProperty;
        }
    }
    public int LastMedal
    {
        get
        {
            return this.LastMedalProperty.GetValue();
        }
        set
        {
            this.LastMedalProperty.SetValue(value);
        }
    }

    public Property<string> LastSeasonRankProperty
    {
        get
        {
            return this._privateLastSeasonRankProperty;
        }
    }
    /// <summary>
    /// Can hold the "NotShortlisted" text instead of a number when the last-season rank is above
    /// 100.
    /// </summary>
    public string LastSeasonRank
    {
        get
        {
            return this.LastSeasonRankProperty.GetValue();
        }
        set
        {
            this.LastSeasonRankProperty.SetValue(value);
        }
    }

    public Property<string> LastSeasonTimeProperty
    {
        get
        {
            return this._privateLastSeasonTimeProperty;
        }
    }
    public string LastSeasonTime
    {
        get
        {
            return this.LastSeasonTimeProperty.GetValue();
        }
        set
        {
            this.LastSeasonTimeProperty.SetValue(value);
        }
    }
}
