/*
 * Sets up a popup for one clicked member. Init hides it for the viewing user; otherwise it stores
 * the target and picks which of promote, demote and kick-out show, from the viewer's and the
 * target's titles. It then sizes the background by the number of visible options and replays the
 * tween. The Show handlers close the popup first and, for title changes and kick-out, ask for
 * confirmation before calling TeamManager with the stored id.
 */
using EZData;

public class TeamPopupButtonsPage : PopupButtonsPage
{
    private readonly Property<bool> _privatePromoteVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateDemoteVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateKickoutVisibleProperty = new Property<bool>();
    /// <summary>
    /// Only members of the viewer's own team get management options, and only a commander or deputy
    /// commander sees any of them.
    /// </summary>
    public void Init(int id, int teamId, ServerRegion region, string fromPage, string fromSubPage)
    {
        if (UserProfile.inst.IsMe(id, region))
        {
            this.PopupButtonVisible = false;
            return;
        }
        else
        {
            this.PopupButtonVisible = true;
        }

        // Counts visible option rows; this local shares its name with the addHeigh field used in
        // the height formula below.
        int addHeigh = 0;
        this.fromPage = fromPage;
        this.fromSubPage = fromSubPage;
        this.id = id;
        this.teamId = teamId;
        this.region = region;
        if (TeamManager.inst.IsInMyTeam(id, region))
        {
            if (id == UserProfile.inst.id)
            {
                this.KickoutVisible = false;
                this.DemoteVisible = false;
                this.PromoteVisible = false;
            }
            else
            {
                TeamTitleEnum targetTitle = TeamManager.inst.GetTeamTitle(id);
                // Commander: kick-out and promote always show, and demote also shows when the
                // target is a deputy, giving 3 rows instead of 2.
                if (TeamManager.inst.TeamTitle == TeamTitleEnum.TITLE_COMMANDER)
                {
                    this.KickoutVisible = true;
                    addHeigh++;
                    if (targetTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER)
                    {
                        this.PromoteVisible = true;
                        this.DemoteVisible = true;
                        addHeigh++;
                        addHeigh++;
                    }
                    else
                    {
                        this.PromoteVisible = true;
                        this.DemoteVisible = false;
                        addHeigh++;
                    }
                }
                else if (TeamManager.inst.TeamTitle == TeamTitleEnum.TITLE_DEPUTYCOMMANDER)
                {
                    // Deputy: kick-out shows only for a target whose title compares lower than the
                    // deputy's own; promote and demote stay hidden either way.
                    if (targetTitle < TeamManager.inst.TeamTitle)
                    {
                        this.KickoutVisible = true;
                        addHeigh++;
                    }
                    else
                    {
                        this.KickoutVisible = false;
                    }

                    if (targetTitle == TeamTitleEnum.TITLE_TEAMMATE)
                    {
                        this.PromoteVisible = false;
                        this.DemoteVisible = false;
                    }
                    else
                    {
                        this.DemoteVisible = false;
                        this.PromoteVisible = false;
                    }
                }
                else
                {
                    this.PromoteVisible = false;
                    this.DemoteVisible = false;
                    this.KickoutVisible = false;
                }
            }
        }
        else
        {
            this.KickoutVisible = false;
            this.DemoteVisible = false;
            this.PromoteVisible = false;
        }

        // E.g. a commander viewing a deputy counts 3, so the height is baseHeigh plus three times
        // the addHeigh field.
        this.sprite.height = this.baseHeigh + addHeigh * this.addHeigh;
        this.grid.Reposition();
        if (this.playTween != null)
        {
            this.playTween.ResetToBeginning();
            this.playTween.Play();
        }
    }

    public EZData.Property<bool> PromoteVisibleProperty
    {
        get
        {
            return this._privatePromoteVisibleProperty;
        }
    }

    public bool PromoteVisible
    {
        get
        {
            return this.PromoteVisibleProperty.GetValue();
        }

        set
        {
            this.PromoteVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> DemoteVisibleProperty
    {
        get
        {
            return this._privateDemoteVisibleProperty;
        }
    }

    public bool DemoteVisible
    {
        get
        {
            return this.DemoteVisibleProperty.GetValue();
        }

        set
        {
            this.DemoteVisibleProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> KickoutVisibleProperty
    {
        get
        {
            return this._privateKickoutVisibleProperty;
        }
    }

    public bool KickoutVisible
    {
        get
        {
            return this.KickoutVisibleProperty.GetValue();
        }

        set
        {
            this.KickoutVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Closes the popup and opens the player's profile, passing the stored page names along.
    /// </summary>
    public void ShowTeamPlayerInfo()
    {
        this.PopupButtonVisible = false;
        PlayerProfilePool.inst.ShowPlayerInfo(this.id, this.region, this.fromPage, this.fromSubPage);
    }

    /// <summary>
    /// The new title is the current one plus one, and anything above 3 returns without a dialog,
    /// e.g. 2 becomes 3, while 3 would give 4 and returns. The popup is hidden even then.
    /// </summary>
    public void ShowPromoteConfirm()
    {
        this.PopupButtonVisible = false;
        var teamTitle = TeamManager.inst.GetTeamTitle(this.id);
        int title = (int)teamTitle;
        title++;
        if (title > 3)
        {
            return;
        }

        DialogPage.Show(
            LanguageManager.inst.GetValue("Promote"),
            LanguageManager.inst.GetValue("PromoteConfirm", TeamManager.inst.TeamMembers[this.id].UserAlias, UIDataUtils.GetTeamTitle(title)),
            "Cancel",
            null,
            "OK",
            () =>
            {
                TeamManager.inst.ChangeTitle(this.id, title);
            }
        );
    }

    /// <summary>
    /// Mirror of promotion: the title drops by one, and a result below 1 returns without a dialog,
    /// e.g. 1 would give 0.
    /// </summary>
    public void ShowDeomoteConfirm()
    {
        this.PopupButtonVisible = false;
        var teamTitle = TeamManager.inst.GetTeamTitle(this.id);
        int title = (int)teamTitle;
        title--;
        if (title < 1)
        {
            return;
        }

        DialogPage.Show(
            LanguageManager.inst.GetValue("Demote"),
            LanguageManager.inst.GetValue("DemoteConfirm", TeamManager.inst.TeamMembers[this.id].UserAlias, UIDataUtils.GetTeamTitle(title)),
            "Cancel",
            null,
            "OK",
            () =>
            {
                TeamManager.inst.ChangeTitle(this.id, title);
            }
        );
    }

    /// <summary>
    /// Confirms, then kicks out the stored id, with an empty string as the second argument.
    /// </summary>
    public void ShowKickoutConfirm()
    {
        this.PopupButtonVisible = false;
        DialogPage.Show(
            LanguageManager.inst.GetValue("Kickout"),
            LanguageManager.inst.GetValue("KickoutConfirm", TeamManager.inst.TeamMembers[this.id].UserAlias),
            "Cancel",
            null,
            "OK",
            () =>
            {
                TeamManager.inst.KickoutPlayer(this.id, string.Empty);
            }
        );
    }
}
