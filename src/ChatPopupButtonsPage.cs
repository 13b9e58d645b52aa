/*
 * Drives a small action popup for a chat participant. Init stores the player's id, team id,
 * region, title and the pages it was opened from, then decides which action rows show, resizes the
 * background to fit them and replays the opening tween. The title and the visibility flags are
 * EZData properties, so a view bound to them updates when they are set. Every Show* action hides
 * the popup first and then acts on the stored id, teamId, region and page names, so Init must run
 * before any of them.
 */
using UnityEngine;

public class ChatPopupButtonsPage : PopupButtonsPage
{
    /// <summary>
    /// Extra rows can appear only when fromPage is "ChatAndPVPRoomPage". From any other page all
    /// three flags stay false and height stays 0.
    /// </summary>
    [XLua.BlackList]
    public void Init(int id, int teamId, ServerRegion region, string title, bool isRequest, string fromPage, string fromSubPage)
    {
        PopupButtonVisible = true;
        this.id = id;
        this.teamId = teamId;
        this.region = region;
        Title = title;
        this.fromPage = fromPage;
        this.fromSubPage = fromSubPage;

        // height counts the extra rows added to baseHeigh: 1 for team info alone, 3 for team info
        // plus block and report, and 0 when none show.
        int height = 0;
        TeamInfoVisible = false;
        BlockVisible = false;
        ReportVisible = false;
        if (fromPage == "ChatAndPVPRoomPage")
        {
            TeamInfoVisible = true;
            // For yourself or a teammate only the team-info row is offered, and block and report
            // stay hidden.
            if (UserProfile.inst.IsMe(id, region) || MonoSingleton<TeamManager>.inst.IsInMyTeam(id, region))
            {
                BlockVisible = false;
                ReportVisible = false;
                height = 1;
            }
            else
            {
                BlockVisible = true;
                ReportVisible = true;
                height = 3;
            }

            // isRequest overrides the branch above and hides every extra row, whoever the player
            // is.
            if (isRequest)
            {
                TeamInfoVisible = false;
                BlockVisible = false;
                ReportVisible = false;
                height = 0;
            }
        }

        // For example, a stranger seen from the chat page gives height 3, so sprite.height =
        // baseHeigh + 3 * addHeigh. The grid is repositioned only after all flags are final.
        sprite.height = baseHeigh + height * addHeigh;
        grid.Reposition();

        AdjustPosition();
        // The tween is optional. When present it is rewound before playing, so each Init replays
        // it from the start.
        if (playTween != null)
        {
            playTween.ResetToBeginning();
            playTween.Play();
        }
    }

    /// <summary>
    /// The title and each flag pair a readonly EZData.Property field with a plain wrapper. Bindings
    /// use the Property getter and code uses the wrapper, and both read the same stored value.
    /// </summary>
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTitleProperty;
        }
    }

    public string Title
    {
        [XLua.BlackList]
        get
        {

            return TitleProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TitleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Init does not set PlayerInfoVisible, unlike the other three flags.
    /// </summary>
    private readonly EZData.Property<bool> _privatePlayerInfoVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> PlayerInfoVisibleProperty
    {
        [XLua.BlackList]
        get
        {
            return _privatePlayerInfoVisibleProperty;
        }
    }

    public bool PlayerInfoVisible
    {
        [XLua.BlackList]
        get
        {

            return PlayerInfoVisibleProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            PlayerInfoVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateTeamInfoVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> TeamInfoVisibleProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateTeamInfoVisibleProperty;
        }
    }

    public bool TeamInfoVisible
    {
        [XLua.BlackList]
        get
        {

            return TeamInfoVisibleProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            TeamInfoVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateReportVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ReportVisibleProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateReportVisibleProperty;
        }
    }

    public bool ReportVisible
    {
        [XLua.BlackList]
        get
        {

            return ReportVisibleProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            ReportVisibleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateBlockVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BlockVisibleProperty
    {
        [XLua.BlackList]
        get
        {
            return _privateBlockVisibleProperty;
        }
    }

    public bool BlockVisible
    {
        [XLua.BlackList]
        get
        {

            return BlockVisibleProperty.GetValue();
        }

        [XLua.BlackList]
        set
        {

            BlockVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Viewing yourself from the chat page opens your own ProfilePage on its Profile subpage and
    /// passes the source pages along. Every other case goes to PlayerProfilePool with the same id,
    /// region and source pages.
    /// </summary>
    public void ShowPlayerInfo()
    {
        PopupButtonVisible = false;
        if (fromPage == "ChatAndPVPRoomPage" && UserProfile.inst.IsMe(id, region))
        {
            MonoSingleton<PageController>.inst.ShowPopPage("PopPage", PageData.Hash("PageName",
                                                                                       "ProfilePage",
                                                                                       "FromPage",
                                                                                       fromPage,
                                                                                       "FromSubPage",
                                                                                       fromSubPage,
                                                                                           "SubPage", "Profile"
                                                                                       ));
            return;
        }

        Singleton<PlayerProfilePool>.inst.ShowPlayerInfo(id, region, fromPage, fromSubPage);

    }

    /// <summary>
    /// The report is sent only from the Ok callback. Cancel passes a null callback, so choosing it
    /// does nothing further.
    /// </summary>
    public void ShowReportConfirm()
    {
        PopupButtonVisible = false;
        DialogPage.Show("Report", "ReportMsg", "Cancel", null, "Ok", () =>
        {
            MonoSingleton<ReportManager>.inst.Report(id);

        });
    }

    /// <summary>
    /// Block follows the same pattern as report. Only Ok calls ReportManager.Block with the stored
    /// id.
    /// </summary>
    public void ShowBlockConfirm()
    {
        PopupButtonVisible = false;
        DialogPage.Show("Block", "BlockMsg", "Cancel", null, "Ok", () =>
        {
            MonoSingleton<ReportManager>.inst.Block(id);
        });

    }

    
    public void ShowPlayerTeam()
    {
        PopupButtonVisible = false;

        // A teamId of 0 counts as "no team". It shows an info dialog instead of opening team info.
        if (teamId == 0)
        {
            DialogPage.Show("Info","PlayerNotInTeamMsg","Ok",null );
        }
        else
        {
            Singleton<TeamInfoPool>.inst.ShowTeamInfo(teamId, region, fromPage, fromSubPage);
        }
    }
}
