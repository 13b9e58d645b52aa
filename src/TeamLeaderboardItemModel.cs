/*
 * A bindable view model for one row of the team leaderboard. Each display value is an EZData
 * Property exposed two ways: as the property object for binding, and as a plain getter and setter
 * that go through GetValue and SetValue, so bound views see the change. The plain fields teamId,
 * region, pageName and subPageName are not bound. The page logic fills them together with the
 * display values, and Click uses them to open that team's details.
 */
using UnityEngine;
using EZData;

public class TeamLeaderboardItemModel : Context
{
    /// <summary>
    /// Not a Property, so changing it does not notify the view; it matters only when Click runs.
    /// </summary>
    public int teamId;
    public ServerRegion region;
    public string pageName;
    public string subPageName;

    private readonly Property<string> _privateRankProperty = new Property<string>();
    public Property<string> RankProperty { get { return _privateRankProperty; } }
    /// <summary>
    /// Holds text only for positions below the top three; for ranks 1 to 3 the page leaves it empty
    /// and sets RankSprite instead.
    /// </summary>
    public string Rank { get { return RankProperty.GetValue(); } set { RankProperty.SetValue(value); } }

    private readonly Property<string> _privateTeamNameProperty = new Property<string>();
    public Property<string> TeamNameProperty { get { return _privateTeamNameProperty; } }
    public string TeamName { get { return TeamNameProperty.GetValue(); } set { TeamNameProperty.SetValue(value); } }

    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();
    public Property<string> TeamAvatarProperty { get { return _privateTeamAvatarProperty; } }
    public string TeamAvatar { get { return TeamAvatarProperty.GetValue(); } set { TeamAvatarProperty.SetValue(value); } }

    private readonly Property<int> _privateTeamPointProperty = new Property<int>();
    public Property<int> TeamPointProperty { get { return _privateTeamPointProperty; } }
    public int TeamPoint { get { return TeamPointProperty.GetValue(); } set { TeamPointProperty.SetValue(value); } }

    private readonly Property<string> _privateTeamMemberCountProperty = new Property<string>();
    public Property<string> TeamMemberCountProperty { get { return _privateTeamMemberCountProperty; } }
    /// <summary>
    /// Kept as text and copied unchanged from the search result.
    /// </summary>
    public string TeamMemberCount { get { return TeamMemberCountProperty.GetValue(); } set { TeamMemberCountProperty.SetValue(value); } }

    private readonly Property<Color> _privateRankColorProperty = new Property<Color>();
    public Property<Color> RankColorProperty { get { return _privateRankColorProperty; } }
    public Color RankColor { get { return RankColorProperty.GetValue(); } set { RankColorProperty.SetValue(value); } }

    private readonly Property<string> _privateTeamTypeProperty = new Property<string>();
    public Property<string> TeamTypeProperty { get { return _privateTeamTypeProperty; } }
    public string TeamType { get { return TeamTypeProperty.GetValue(); } set { TeamTypeProperty.SetValue(value); } }

    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } }
    /// <summary>
    /// False on spacer rows and on rows left over from a longer earlier list.
    /// </summary>
    public bool Visible { get { return VisibleProperty.GetValue(); } set { VisibleProperty.SetValue(value); } }

    private readonly Property<bool> _privateRankSpriteVisibleProperty = new Property<bool>();
    public Property<bool> RankSpriteVisibleProperty { get { return _privateRankSpriteVisibleProperty; } }
    public bool RankSpriteVisible { get { return RankSpriteVisibleProperty.GetValue(); } set { RankSpriteVisibleProperty.SetValue(value); } }

    private readonly Property<string> _privateRankSpriteProperty = new Property<string>();
    public Property<string> RankSpriteProperty { get { return _privateRankSpriteProperty; } }
    public string RankSprite { get { return RankSpriteProperty.GetValue(); } set { RankSpriteProperty.SetValue(value); } }

    private readonly Property<Color> _privateBKGColorProperty = new Property<Color>();
    public Property<Color> BKGColorProperty { get { return _privateBKGColorProperty; } }
    public Color BKGColor { get { return BKGColorProperty.GetValue(); } set { BKGColorProperty.SetValue(value); } }

    private readonly Property<string> _privateBKGSpriteProperty = new Property<string>();
    public Property<string> BKGSpriteProperty { get { return _privateBKGSpriteProperty; } }
    public string BKGSprite { get { return BKGSpriteProperty.GetValue(); } set { BKGSpriteProperty.SetValue(value); } }

    private readonly Property<Vector3> _privatePopupPositionProperty = new Property<Vector3>();
    public Property<Vector3> PopupPositionProperty { get { return _privatePopupPositionProperty; } }
    public Vector3 PopupPosition { get { return PopupPositionProperty.GetValue(); } set { PopupPositionProperty.SetValue(value); } }

    /// <summary>
    /// Opens the detail view for the team this row last displayed, passing along the page and
    /// sub-page names the row was given.
    /// </summary>
    public void Click()
    {
        Singleton<TeamInfoPool>.inst.ShowTeamInfo(teamId, region, pageName, subPageName);
    }
}
