/// <summary>
/// Holds the bindable state of the top-player leaderboard screen: two item tables, the active
/// category code, season titles, the season countdown text and a flag for whether fresh data has
/// arrived. Each Click method switches to one category code, clears the flag, hides every row in
/// both tables and asks LeaderboardManager for that category's list. Clicking the category that is
/// already active does nothing. The page logic fills the tables and sets the flag when the matching
/// response comes back.
/// </summary>
public class TopLeaderboardModel : EZData.Context
{
    /// <summary>
    /// Rows of the current category's list, including the hidden separator slots that the page
    /// logic inserts between ranking blocks.
    /// </summary>
    public EZData.Collection<LeaderboardItemModel> Table
    {
        get
        {
            return _privateTable;
        }
    }
    public EZData.Property<int> ActiveCategoryProperty
    {
        get
        {
            return _privateActiveCategoryProperty;
        }
    }
    /// <summary>
    /// Category code: 0 until the first click, then 1 to 5 for C, B, A, S and T. These codes must
    /// match the codes the page logic maps from a response's category string, or its responses are
    /// dropped.
    /// </summary>
    public int ActiveCategory
    {
        get
        {
            return ActiveCategoryProperty.GetValue();
        }
        set
        {
            ActiveCategoryProperty.SetValue(value);
        }
    }
    public EZData.Property<string> SeasonProperty
    {
        get
        {
            return _privateSeasonProperty;
        }
    }
    public string Season
    {
        get
        {
            return SeasonProperty.GetValue();
        }
        set
        {
            SeasonProperty.SetValue(value);
        }
    }
    public EZData.Property<string> SeasonLeftTimeProperty
    {
        get
        {
            return _privateSeasonLeftTimeProperty;
        }
    }
    public string SeasonLeftTime
    {
        get
        {
            return SeasonLeftTimeProperty.GetValue();
        }
        set
        {
            SeasonLeftTimeProperty.SetValue(value);
        }
    }
    public EZData.Property<string> LastSeasonProperty
    {
        get
        {
            return _privateLastSeasonProperty;
        }
    }
    public string LastSeason
    {
        get
        {
            return LastSeasonProperty.GetValue();
        }
        set
        {
            LastSeasonProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Second table, which the page logic fills with at most three rows of last season's top
    /// players.
    /// </summary>
    public EZData.Collection<LeaderboardItemModel> Table2
    {
        get
        {
            return _privateTable2;
        }
    }
    public EZData.Property<bool> IsFullFilledProperty
    {
        get
        {
            return _privateIsFullFilledProperty;
        }
    }
    /// <summary>
    /// False from a category click until the page logic accepts the matching response, then true.
    /// </summary>
    public bool IsFullFilled
    {
        get
        {
            return IsFullFilledProperty.GetValue();
        }
        set
        {
            IsFullFilledProperty.SetValue(value);
        }
    }
    public void ClickTotal()
    {
        // The guard keeps a repeated click from hiding the rows and requesting the same list
        // again.
        if (ActiveCategory != 5)
        {
            ActiveCategory = 5;
            IsFullFilled = false;
            // Rows are hidden before the request so the previous category's entries are not shown
            // while the new list loads.
            SetItemInVisible();
            Singleton<LeaderboardManager>.inst.GetTopPlayersLeaderboard("T");
        }
    }
    public void ClickC()
    {
        if (ActiveCategory != 1)
        {
            ActiveCategory = 1;
            IsFullFilled = false;
            SetItemInVisible();
            Singleton<LeaderboardManager>.inst.GetTopPlayersLeaderboard("C");
        }
    }
    public void ClickB()
    {
        if (ActiveCategory != 2)
        {
            ActiveCategory = 2;
            IsFullFilled = false;
            SetItemInVisible();
            Singleton<LeaderboardManager>.inst.GetTopPlayersLeaderboard("B");
        }
    }
    public void ClickA()
    {
        if (ActiveCategory != 3)
        {
            ActiveCategory = 3;
            IsFullFilled = false;
            SetItemInVisible();
            Singleton<LeaderboardManager>.inst.GetTopPlayersLeaderboard("A");
        }
    }
    public void ClickS()
    {
        if (ActiveCategory != 4)
        {
            ActiveCategory = 4;
            IsFullFilled = false;
            SetItemInVisible();
            Singleton<LeaderboardManager>.inst.GetTopPlayersLeaderboard("S");
        }
    }
    /// <summary>
    /// Hides every row of both tables without removing them, so later updates can reuse the
    /// existing items.
    /// </summary>
    private void SetItemInVisible()
    {
        for (int i = 0;
             i < Table.Count;
             ++i)
        {
            var item = Table.GetItem(i);
            item.Visible = false;
        }
        for (int  i = 0;
             i < Table2.Count;
             ++i)
        {
            var item = Table2.GetItem(i);
            item.Visible = false;
        }
    }
    private readonly EZData.Collection<LeaderboardItemModel> _privateTable = new EZData.Collection<LeaderboardItemModel>(false);
    private readonly EZData.Property<int> _privateActiveCategoryProperty = new EZData.Property<int>();
    private readonly EZData.Property<string> _privateSeasonProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSeasonLeftTimeProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLastSeasonProperty = new EZData.Property<string>();
    private readonly EZData.Collection<LeaderboardItemModel> _privateTable2 = new EZData.Collection<LeaderboardItemModel>(false);
    private readonly EZData.Property<bool> _privateIsFullFilledProperty = new EZData.Property<bool>();
}
