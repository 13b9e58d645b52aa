/*
 * Lays out leaderboard rows. LeaderboardItemModel holds one row's bound values plus the player id,
 * team id and region, and LeaderboardPageLogic fills those rows from Leaderboard records. A
 * derived page gets a row with GetLeaderboardItem, which reuses or appends a table entry, then
 * passes it to DisplayLeaderboardItem with the record. When the row is tapped, Click uses the
 * stored id and region to choose between a chat popup for another player and the profile page for
 * the local player. That means Click depends on DisplayLeaderboardItem having run first.
 */
using UnityEngine;
using MyDebug;
using EZData;

public class LeaderboardInfoPageLogic : SubInnerPage
{
    /// <summary>
    /// OnCreate ignores the PageData it receives and sets up no state.
    /// </summary>
    public override void OnCreate(PageData data)
    {
        
    }
}

public class LeaderboardItemModel : Context
{
    #region Rank

    [SerializeField]
    private readonly Property<string> _privateRankProperty = new Property<string>();
    public Property<string> RankProperty
    {
        get { return _privateRankProperty; }
    }
    public string Rank
    {
        get { return RankProperty.GetValue(); }
        set { RankProperty.SetValue(value); }
    }
    #endregion


    #region VSPoint

    [SerializeField]
    private readonly Property<int> _privateVSPointProperty = new Property<int>();
    public Property<int> VSPointProperty
    {
        get { return _privateVSPointProperty; }
    }
    public int VSPoint
    {
        get { return VSPointProperty.GetValue(); }
        set { VSPointProperty.SetValue(value); }
    }
    #endregion


    #region UserAlias

    [SerializeField]
    private readonly Property<string> _privateUserAliasProperty = new Property<string>();
    public Property<string> UserAliasProperty
    {
        get { return _privateUserAliasProperty; }
    }
    public string UserAlias
    {
        get { return UserAliasProperty.GetValue(); }
        set { UserAliasProperty.SetValue(value); }
    }
    #endregion


    #region Level

    [SerializeField]
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    public Property<int> LevelProperty
    {
        get { return _privateLevelProperty; }
    }
    public int Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }
    #endregion


    #region NameColor

    [SerializeField]
    private readonly Property<Color> _privateNameColorProperty = new Property<Color>();
    public Property<Color> NameColorProperty
    {
        get { return _privateNameColorProperty; }
    }
    public Color NameColor
    {
        get { return NameColorProperty.GetValue(); }
        set { NameColorProperty.SetValue(value); }
    }
    #endregion


    #region BKGColor

    [SerializeField]
    private readonly Property<Color> _privateBKGColorProperty = new Property<Color>();
    public Property<Color> BKGColorProperty
    {
        get { return _privateBKGColorProperty; }
    }
    public Color BKGColor
    {
        get { return BKGColorProperty.GetValue(); }
        set { BKGColorProperty.SetValue(value); }
    }
    #endregion


    #region BKGSprite

    [SerializeField]
    private readonly Property<string> _privateBKGSpriteProperty = new Property<string>();
    public Property<string> BKGSpriteProperty
    {
        get { return _privateBKGSpriteProperty; }
    }
    public string BKGSprite
    {
        get { return BKGSpriteProperty.GetValue(); }
        set { BKGSpriteProperty.SetValue(value); }
    }
    #endregion


    #region Visible

    [SerializeField]
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }
    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }
    #endregion


    #region RankSpriteVisible

    [SerializeField]
    private readonly Property<bool> _privateRankSpriteVisibleProperty = new Property<bool>();
    public Property<bool> RankSpriteVisibleProperty
    {
        get { return _privateRankSpriteVisibleProperty; }
    }
    public bool RankSpriteVisible
    {
        get { return RankSpriteVisibleProperty.GetValue(); }
        set { RankSpriteVisibleProperty.SetValue(value); }
    }
    #endregion


    #region RankSprite

    [SerializeField]
    private readonly Property<string> _privateRankSpriteProperty = new Property<string>();
    public Property<string> RankSpriteProperty
    {
        get { return _privateRankSpriteProperty; }
    }
    public string RankSprite
    {
        get { return RankSpriteProperty.GetValue(); }
        set { RankSpriteProperty.SetValue(value); }
    }
    #endregion


    #region SeasonSprite

    [SerializeField]
    private readonly Property<string> _privateSeasonSpriteProperty = new Property<string>();
    public Property<string> SeasonSpriteProperty
    {
        get { return _privateSeasonSpriteProperty; }
    }
    public string SeasonSprite
    {
        get { return SeasonSpriteProperty.GetValue(); }
        set { SeasonSpriteProperty.SetValue(value); }
    }
    #endregion


    #region PopupPosition

    /// <summary>
    /// DisplayLeaderboardItem does not set PopupPosition, so Click sends whatever value this
    /// property held from before as the chat popup's position.
    /// </summary>
    [SerializeField]
    private readonly Property<Vector3> _privatePopupPositionProperty = new Property<Vector3>();
    public Property<Vector3> PopupPositionProperty
    {
        get { return _privatePopupPositionProperty; }
    }
    public Vector3 PopupPosition
    {
        get { return PopupPositionProperty.GetValue(); }
        set { PopupPositionProperty.SetValue(value); }
    }
    #endregion


    #region MedalIcon

    [SerializeField]
    private readonly Property<string> _privateMedalIconProperty = new Property<string>();
    public Property<string> MedalIconProperty
    {
        get { return _privateMedalIconProperty; }
    }
    public string MedalIcon
    {
        get { return MedalIconProperty.GetValue(); }
        set { MedalIconProperty.SetValue(value); }
    }
    #endregion



    /// <summary>
    /// id, teamId and region are copied from the record by DisplayLeaderboardItem. id and region
    /// together identify the player for IsMe, and all three go out in the chat popup broadcast.
    /// </summary>
    public int id;

    public int teamId;

    public ServerRegion region;

    /// <summary>
    /// For another player, broadcasts ShowChatPopupButtonPanel with position, id, team id, region,
    /// alias and false in that order. For the local player, it first broadcasts HidePopupPage, then
    /// opens ProfilePage on its Profile sub page.
    /// </summary>
    public void Click()
    {
        if (!UserProfile.inst.IsMe(id, region))
        {
            Messenger<Vector3, int, int, ServerRegion, string, bool>.Broadcast("ShowChatPopupButtonPanel",
                 PopupPosition, id, teamId, region, UserAlias, false);
        }
        else
        {
            Messenger.Broadcast("HidePopupPage");
            PageController.inst.ShowPopPage("ProfilePage", PageData.Hash("SubPage", "Profile"));
        }
    }
}

public abstract class LeaderboardPageLogic : ItemListPage
{
    public Color32 myColor = new Color32(195, 228, 148, 255);

    /// <summary>
    /// Returns the row at index, reusing the existing entry when the table holds more than index
    /// rows; otherwise it creates a row and adds it at the end. The new row only lands at index
    /// when index equals the current count, so rows must be filled in ascending order from 0.
    /// Example: with 3 rows, index 2 reuses row 2 and index 3 appends a fourth.
    /// </summary>
    protected LeaderboardItemModel GetLeaderboardItem(EZData.Collection<LeaderboardItemModel> Table, int index)
    {
        LeaderboardItemModel item;
        if (Table.Count > index)
        {
            item = (LeaderboardItemModel)Table.GetItem(index);
        }
        else
        {
            item = new LeaderboardItemModel();
            Table.Add(item);
        }
        return item;
    }

    /// <summary>
    /// Copies one record into a row. Ranks 1, 2 and 3 show the sprites "No.1", "No.2" and "No.3"
    /// with empty rank text; any other rank shows its number as text and hides the sprite. Example:
    /// rank 7 gives Rank "7" and RankSpriteVisible false, while rank 2 gives an empty Rank,
    /// RankSprite "No.2" and visible true.
    /// </summary>
    protected void DisplayLeaderboardItem(LeaderboardItemModel item, Leaderboard dataItem, string category, int index)
    {
        // Both rank fields are reset first, since a reused row may still hold text or visibility
        // from an earlier record.
        item.Rank = string.Empty;
        item.RankSpriteVisible = true;
        if (dataItem.rank == 1)
        {
            item.RankSprite = "No.1";
        }
        else if (dataItem.rank == 2)
        {
            item.RankSprite = "No.2";
        }
        else if (dataItem.rank == 3)
        {
            item.RankSprite = "No.3";
        }
        else
        {
            // RankSprite keeps its previous value on this path; it does not show because the
            // sprite is hidden on the next line.
            item.Rank = dataItem.rank.ToString();
            item.RankSpriteVisible = false;
        }

        // The season sprite comes from the record's total medals, while VSPoint below shows the
        // record's medal field; the two are separate values of the record.
        item.SeasonSprite = UIDataUtils.GetRankSprite(DataMgrSingleton<RankDataMgr>.Inst.GetRank(dataItem.totalMedal));
        item.UserAlias = dataItem.userAlias;
        item.VSPoint = dataItem.medal;
        item.Level = DataMgrSingleton<ExpDataMgr>.Inst.GetLevel(dataItem.exp);

        // The background colour is always white, so rows differ only by BKGSprite, which marks the
        // local player's row and otherwise depends on index.
        item.BKGColor = Color.white;
        if (UserProfile.inst.IsMe(dataItem.id, dataItem.region))
        {
            item.BKGSprite = UIDataUtils.GetMyItemBKGSprite();
        }
        else
        {
            item.BKGSprite = UIDataUtils.GetItemBKGSprite(index);
        }
        item.id = dataItem.id;
        item.teamId = dataItem.teamId;
        item.region = dataItem.region;

        item.MedalIcon = UIDataUtils.GetMedalIcon(category);
        item.Visible = true;
    }
}
