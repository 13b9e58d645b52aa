/*
 * Holds bindable view state for one team page and one row per member. The UpdateModel coroutine
 * fills TeamModel from a Team, and its click handlers act on the Team and TeamId stored there, so
 * UpdateModel must have run before they are used; button text, sprites and visibility are set from
 * outside. TeamMemberItem rows are filled by the caller and, when clicked, broadcast their
 * position, member id, team id and region. Every bound value sits in a Property object that is
 * read and written through GetValue and SetValue.
 */
using System.Collections;
using UnityEngine;
using EZData;

/// <summary>
/// One member row. The plain fields teamId, teamName, teamAvatar and region are not
/// Property-backed, so writes to them do not pass through SetValue the way the wrapped values below
/// do.
/// </summary>
public class TeamMemberItem : Context
{
    public int teamId;

    public string teamName;

    public string teamAvatar;

    public ServerRegion region;

    /// <summary>
    /// Each backing Property is created once and never replaced, so the object handed out by its
    /// ...Property getter stays the one its matching wrapper reads and writes for the item's whole
    /// life.
    /// </summary>
    private readonly Property<int> _privateLevelProperty = new Property<int>();
    private readonly Property<string> _privateUserAliasProperty = new Property<string>();
    private readonly Property<int> _privateVSPointProperty = new Property<int>();
    private readonly Property<string> _privateTeamTitleProperty = new Property<string>();
    private readonly Property<Color> _privateBKGColorProperty = new Property<Color>();
    private readonly Property<Vector3> _privatePopupPositionProperty = new Property<Vector3>();
    private readonly Property<string> _privateTagProperty = new Property<string>();
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    private readonly Property<string> _privateLeagueSpriteProperty = new Property<string>();
    private readonly Property<string> _privateRankSpriteProperty = new Property<string>();
    private readonly Property<string> _privateRankProperty = new Property<string>();
    private readonly Property<bool> _privateRankSpriteVisibleProperty = new Property<bool>();
    /// <summary>
    /// Member's user id; Click sends it, and it is not Property-backed.
    /// </summary>
    public int id { get; set; }
    public EZData.Property<int> LevelProperty
    {
        get
        {
            return this._privateLevelProperty;
        }
    }

    /// <summary>
    /// This wrapper and those after it add no logic: each reads through GetValue and writes through
    /// SetValue on its own Property.
    /// </summary>
    public int Level
    {
        get
        {
            return this.LevelProperty.GetValue();
        }

        set
        {
            this.LevelProperty.SetValue(value);
        }
    }

    public EZData.Property<string> UserAliasProperty
    {
        get
        {
            return this._privateUserAliasProperty;
        }
    }

    public string UserAlias
    {
        get
        {
            return this.UserAliasProperty.GetValue();
        }

        set
        {
            this.UserAliasProperty.SetValue(value);
        }
    }

    public EZData.Property<int> VSPointProperty
    {
        get
        {
            return this._privateVSPointProperty;
        }
    }

    public int VSPoint
    {
        get
        {
            return this.VSPointProperty.GetValue();
        }

        set
        {
            this.VSPointProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamTitleProperty
    {
        get
        {
            return this._privateTeamTitleProperty;
        }
    }

    public string TeamTitle
    {
        get
        {
            return this.TeamTitleProperty.GetValue();
        }

        set
        {
            this.TeamTitleProperty.SetValue(value);
        }
    }

    public EZData.Property<Color> BKGColorProperty
    {
        get
        {
            return this._privateBKGColorProperty;
        }
    }

    public Color BKGColor
    {
        get
        {
            return this.BKGColorProperty.GetValue();
        }

        set
        {
            this.BKGColorProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Click sends whatever position the caller last stored here.
    /// </summary>
    public EZData.Property<Vector3> PopupPositionProperty
    {
        get
        {
            return this._privatePopupPositionProperty;
        }
    }

    public Vector3 PopupPosition
    {
        get
        {
            return this.PopupPositionProperty.GetValue();
        }

        set
        {
            this.PopupPositionProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TagProperty
    {
        get
        {
            return this._privateTagProperty;
        }
    }

    /// <summary>
    /// Holds a tag name rather than display text: the member list sets "Untagged" for the viewing
    /// user's own row and "TeamMember" for everyone else.
    /// </summary>
    public string Tag
    {
        get
        {
            return this.TagProperty.GetValue();
        }

        set
        {
            this.TagProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Rows are reused rather than removed, so setting this to false is how a surplus row is
    /// hidden.
    /// </summary>
    public EZData.Property<bool> VisibleProperty
    {
        get
        {
            return this._privateVisibleProperty;
        }
    }

    public bool Visible
    {
        get
        {
            return this.VisibleProperty.GetValue();
        }

        set
        {
            this.VisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LeagueSpriteProperty
    {
        get
        {
            return this._privateLeagueSpriteProperty;
        }
    }

    public string LeagueSprite
    {
        get
        {
            return this.LeagueSpriteProperty.GetValue();
        }

        set
        {
            this.LeagueSpriteProperty.SetValue(value);
        }
    }

    public EZData.Property<string> RankSpriteProperty
    {
        get
        {
            return this._privateRankSpriteProperty;
        }
    }

    public string RankSprite
    {
        get
        {
            return this.RankSpriteProperty.GetValue();
        }

        set
        {
            this.RankSpriteProperty.SetValue(value);
        }
    }

    public EZData.Property<string> RankProperty
    {
        get
        {
            return this._privateRankProperty;
        }
    }

    /// <summary>
    /// Text rank, left empty for ranks 1 to 3, which show a sprite instead, and filled with the
    /// number from rank 4 up.
    /// </summary>
    public string Rank
    {
        get
        {
            return this.RankProperty.GetValue();
        }

        set
        {
            this.RankProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> RankSpriteVisibleProperty
    {
        get
        {
            return this._privateRankSpriteVisibleProperty;
        }
    }

    public bool RankSpriteVisible
    {
        get
        {
            return this.RankSpriteVisibleProperty.GetValue();
        }

        set
        {
            this.RankSpriteVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Broadcasts under "ShowPopupButtonPanel"; the id, teamId and region sent are the same kinds
    /// of values TeamPopupButtonsPage.Init takes, and the receiver decides what to show.
    /// </summary>
    public void Click()
    {
        Messenger<Vector3, int, int, ServerRegion>.Broadcast("ShowPopupButtonPanel", PopupPosition, this.id, this.teamId, this.region);
    }
}

/// <summary>
/// Team page state. View is the page given at construction and supplies the page names
/// ClickLeftButton forwards; Team and TeamId are the last team passed to UpdateModel.
/// </summary>
public class TeamModel : Context
{
    private SubPage View;

    private int TeamId;

    private Team Team;

    private readonly Property<string> _privateTeamNameProperty = new Property<string>();
    private readonly Property<string> _privateTeamTagProperty = new Property<string>();
    private readonly Property<string> _privateTeamDescProperty = new Property<string>();
    private readonly Property<int> _privateTeamPointProperty = new Property<int>();
    private readonly Property<string> _privateTeamTypeProperty = new Property<string>();
    private readonly Property<string> _privateTeamAvatarProperty = new Property<string>();
    private readonly Property<string> _privateTeamMemberCountProperty = new Property<string>();
    private readonly Property<int> _privateTeamRequireProperty = new Property<int>();
    /// <summary>
    /// Member rows are kept by index and reused across updates; entries are added to this list but
    /// never removed from it here.
    /// </summary>
    private readonly Collection<TeamMemberItem> _privateTeamMemberList = new Collection<TeamMemberItem>(false);
    private readonly Property<bool> _privateLeftButtonVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateLeftButtonTextProperty = new Property<string>();
	private readonly Property<bool> _privateRightButtonVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateRightButtonTextProperty = new Property<string>();
	private readonly Property<string> _privateRightButtonSpriteProperty = new Property<string>();
	private readonly Property<bool> _privateUpgradeButtonVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateUpgradeButtonSpriteProperty = new Property<string>();
	public TeamModel(SubPage page)
    {
        this.View = page;
    }

    /// <summary>
    /// Copies a team into the bound values. As a coroutine it runs synchronously up to its first
    /// yield once started, so every value before the avatar step is set at once. When the user
    /// belongs to the team, update is true, an avatar is already shown and it differs from the new
    /// one, it waits one second before swapping the avatar. The member count, points and
    /// requirement come after that step, so they wait too.
    /// </summary>
    public IEnumerator UpdateModel(Team team, bool update)
    {
        this.Team = team;
        this.TeamId = team.id;
        this.TeamName = team.TeamName;
        this.TeamDesc = team.TeamDesc;
        // Stored with a leading hash, e.g. a tag "ABC" is shown as "#ABC".
        this.TeamTag = "#" + team.TeamTag;
        // Writes back into the shared Team object, not just the model: a team from a different
        // region than the user's is marked closed, and anything reading team.TeamType afterwards,
        // such as the page's button setup, sees it as closed.
        if (team.region != UserProfile.inst.region)
        {
            team.TeamType = TeamTypeEnum.TeamType_Closed;
        }

        // TeamType on the model is the display string from UIDataUtils, not the enum.
        this.TeamType = UIDataUtils.GetTeamType((int)team.TeamType);
        if (team.TeamMembers.ContainsKey(UserProfile.inst.id))
        {
            // An empty current avatar, as after the page clears it when the user leaves a team,
            // skips the delay, so the first avatar shown after that appears at once.
            if (update && !string.IsNullOrEmpty(this.TeamAvatar) && this.TeamAvatar != team.TeamAvatar)
            {
                yield return Yielders.GetWaitForSeconds(1f);
                this.TeamAvatar = team.TeamAvatar;
            }
            else
            {
                this.TeamAvatar = team.TeamAvatar;
            }
        }
        else
        {
            this.TeamAvatar = team.TeamAvatar;
        }

        // E.g. 12 members with a capacity of 20 gives "12/20".
        this.TeamMemberCount = team.TeamMemberCount + "/" + team.TeamCount;
        this.TeamPoint = team.TeamPoint;
        this.TeamRequire = team.TeamRequire;
    }

    public EZData.Property<string> TeamNameProperty
    {
        get
        {
            return this._privateTeamNameProperty;
        }
    }

    public string TeamName
    {
        get
        {
            return this.TeamNameProperty.GetValue();
        }

        set
        {
            this.TeamNameProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamTagProperty
    {
        get
        {
            return this._privateTeamTagProperty;
        }
    }

    public string TeamTag
    {
        get
        {
            return this.TeamTagProperty.GetValue();
        }

        set
        {
            this.TeamTagProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamDescProperty
    {
        get
        {
            return this._privateTeamDescProperty;
        }
    }

    public string TeamDesc
    {
        get
        {
            return this.TeamDescProperty.GetValue();
        }

        set
        {
            this.TeamDescProperty.SetValue(value);
        }
    }

    public EZData.Property<int> TeamPointProperty
    {
        get
        {
            return this._privateTeamPointProperty;
        }
    }

    public int TeamPoint
    {
        get
        {
            return this.TeamPointProperty.GetValue();
        }

        set
        {
            this.TeamPointProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamTypeProperty
    {
        get
        {
            return this._privateTeamTypeProperty;
        }
    }

    public string TeamType
    {
        get
        {
            return this.TeamTypeProperty.GetValue();
        }

        set
        {
            this.TeamTypeProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamAvatarProperty
    {
        get
        {
            return this._privateTeamAvatarProperty;
        }
    }

    public string TeamAvatar
    {
        get
        {
            return this.TeamAvatarProperty.GetValue();
        }

        set
        {
            this.TeamAvatarProperty.SetValue(value);
        }
    }

    public EZData.Property<string> TeamMemberCountProperty
    {
        get
        {
            return this._privateTeamMemberCountProperty;
        }
    }

    public string TeamMemberCount
    {
        get
        {
            return this.TeamMemberCountProperty.GetValue();
        }

        set
        {
            this.TeamMemberCountProperty.SetValue(value);
        }
    }

    public EZData.Property<int> TeamRequireProperty
    {
        get
        {
            return this._privateTeamRequireProperty;
        }
    }

    public int TeamRequire
    {
        get
        {
            return this.TeamRequireProperty.GetValue();
        }

        set
        {
            this.TeamRequireProperty.SetValue(value);
        }
    }

    public EZData.Collection<TeamMemberItem> TeamMemberList
    {
        get
        {
            return this._privateTeamMemberList;
        }
    }
    /// <summary>
    /// Opens the EditTeam sub-page on this view's page. It passes the user's own team from
    /// TeamManager rather than the stored Team, plus the page and sub-page to return to.
    /// </summary>
    public void ClickLeftButton()
    {
        PageController.inst.ShowPopPage(this.View.pageName, PageData.Hash(
            "SubPage", "EditTeam",
            "FromPage", this.View.pageName,
            "FromSubPage", this.View.subPageName,
            "Team", TeamManager.inst.myTeam
            ));
    }

    /// <summary>
    /// Acts on the stored Team. For the user's own team it confirms and then leaves. For any other
    /// team it first requires the team feature to be open, then asks TeamManager.CanJoin and either
    /// confirms a join request for TeamId or shows the failure reason.
    /// </summary>
    public void ClickRightButton()
    {
        if (TeamManager.inst.IsMyTeam(this.Team.id, this.Team.region))
        {
            DialogPage.Show(
                "LeftTeam",
                "ConfirmLeftTeam",
                "Cancel",
                null,
                "Ok",
                () =>
                {
                    TeamManager.inst.LeftTeam();
                }
            );
        }
        else
        {
            // Feature locked: shows a red prompt for 4 seconds and returns before any join check.
            if (!GameFuncMgr.IsTeamOpened())
            {
                PageController.inst.ShowPopPage("PromptMsgPage", PageData.Hash(
                    "text", LanguageManager.inst.GetValue("TeamLockMsg"),
                    "color", UIDataUtils.RED_TXT_COLOR,
                    "keepDepthIfExist", false,
                    "sustain", 4f
                ));
                return;
            }

            int failReason;
            int val;
            bool canJoin = TeamManager.CanJoin(
                UserProfile.inst.id,
                UserProfile.inst.region,
                UserProfile.inst.VSPoint,
                this.Team,
                out failReason,
                out val
                );
            if (canJoin)
            {
                DialogPage.Show(
                    "JoinTeam",
                    "ConfirmJoinTeam",
                    "Cancel",
                    null,
                    "Ok",
                    () =>
                    {
                        // Uses TeamId from the last UpdateModel call, with an empty string as the
                        // second argument.
                        TeamManager.inst.RequestJoinTeam(this.TeamId, string.Empty);
                    }
                );
            }
            else
            {
                // The failure text key is built from the reason code, e.g. reason 3 looks up
                // "JoinTeamFailed_3", with val passed as its format argument.
                DialogPage.Show(
                    "Tip",
                    LanguageManager.inst.GetValue("JoinTeamFailed_" + failReason, val),
                    "OK",
                    null
                );
            }
        }
    }

    public EZData.Property<bool> LeftButtonVisibleProperty
    {
        get
        {
            return this._privateLeftButtonVisibleProperty;
        }
    }

    public bool LeftButtonVisible
    {
        get
        {
            return this.LeftButtonVisibleProperty.GetValue();
        }

        set
        {
            this.LeftButtonVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LeftButtonTextProperty
    {
        get
        {
            return this._privateLeftButtonTextProperty;
        }
    }

    public string LeftButtonText
    {
        get
        {
            return this.LeftButtonTextProperty.GetValue();
        }

        set
        {
            this.LeftButtonTextProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> RightButtonVisibleProperty
    {
        get
        {
            return this._privateRightButtonVisibleProperty;
        }
    }

    public bool RightButtonVisible
    {
        get
        {
            return this.RightButtonVisibleProperty.GetValue();
        }

        set
        {
            this.RightButtonVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> RightButtonTextProperty
    {
        get
        {
            return this._privateRightButtonTextProperty;
        }
    }

    public string RightButtonText
    {
        get
        {
            return this.RightButtonTextProperty.GetValue();
        }

        set
        {
            this.RightButtonTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> RightButtonSpriteProperty
    {
        get
        {
            return this._privateRightButtonSpriteProperty;
        }
    }

    public string RightButtonSprite
    {
        get
        {
            return this.RightButtonSpriteProperty.GetValue();
        }

        set
        {
            this.RightButtonSpriteProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> UpgradeButtonVisibleProperty
    {
        get
        {
            return this._privateUpgradeButtonVisibleProperty;
        }
    }

    public bool UpgradeButtonVisible
    {
        get
        {
            return this.UpgradeButtonVisibleProperty.GetValue();
        }

        set
        {
            this.UpgradeButtonVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<string> UpgradeButtonSpriteProperty
    {
        get
        {
            return this._privateUpgradeButtonSpriteProperty;
        }
    }

    public string UpgradeButtonSprite
    {
        get
        {
            return this.UpgradeButtonSpriteProperty.GetValue();
        }

        set
        {
            this.UpgradeButtonSpriteProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Does nothing unless the user is in a team and may edit it. When the team is upgradeable, it
    /// prices the upgrade and shows a confirm page whose message gets TeamCount plus 10. On confirm
    /// it starts a purchase whose callback sends the "UpdateTeamScale" request. Otherwise it shows
    /// a red "TeamMemberInMax" prompt for 3 seconds.
    /// </summary>
    public void ClickUpgradeButton()
    {
        if (TeamManager.inst.IsInTeam && TeamManager.inst.CanEditTeam())
        {
            if (TeamManager.inst.TeamUpgradeable)
            {
                // The price depends on the current count: 10 is priced in gold and 20 in diamond,
                // both from UtilArgs, and any other count leaves the Cost as newly constructed.
                // E.g. a count of 10 shows the message with 20 and a gold price.
                Cost needCost = new Cost();
                if (TeamManager.inst.TeamCount == 10)
                {
                    needCost.SetValue(CostType.gold, DataMgrSingleton<UtilArgs>.Inst.UpgradeTeamGold);
                }
                else if (TeamManager.inst.TeamCount == 20)
                {
                    needCost.SetValue(CostType.diamond, DataMgrSingleton<UtilArgs>.Inst.UpgradeTeamDiamond);
                }
                UpgradeTeamConfirmPage.Show(
                    "UpgradeTeamTitle",
                    LanguageManager.inst.GetValue("UpgradeTeamMsg", TeamManager.inst.TeamCount + 10),
                    needCost,
                    () =>
                    {
                        // Both lambdas capture needCost, so the purchase uses the same Cost the
                        // confirm page showed.
                        PurchaseWorkflow.inst.StartPurchase(
                            needCost,
                            () =>
                            {
                                Client.inst.Request("UpdateTeamScale");
                            }
                        );
                    },
                    null
                );
            }
            else
            {
                PageController.inst.ShowPopPage("PromptMsgPage", PageData.Hash(
                    "text", LanguageManager.inst.GetValue("TeamMemberInMax"),
                    "color", UIDataUtils.RED_TXT_COLOR,
                    "keepDepthIfExist", false,
                    "sustain", 3f
                ));
            }
        }
    }
}
