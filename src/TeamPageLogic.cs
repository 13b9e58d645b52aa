/*
 * Drives a team page: it picks the team to show when the page is brought in, fills the shared
 * TeamModel through its UpdateModel coroutine, rebuilds the ranked member rows and sets the join,
 * leave, edit and upgrade buttons. shownTeam remembers the last team shown so that "UpdateTeam"
 * messages can refresh it while the page is enabled. memberListPending defers the member list
 * while the page is inactive, until OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamPageLogic : ItemListPage
{
    public TeamModel model;

    public UITable table;

    private Team shownTeam;

    private bool memberListPending;

    /// <summary>
    /// Binds the model as the view's context before any team is shown. "LeftTeam" is registered
    /// here and removed only in OnDestroy, so it is heard while the page is disabled too.
    /// </summary>
    private void Awake()
    {
        this.model = new TeamModel(this);
        this.View.SetContext(this.model);
        Messenger.AddListener("LeftTeam", LeftMyTeam);
    }

    private void OnDestroy()
    {
        Messenger.RemoveListener("LeftTeam", LeftMyTeam);
    }

    /// <summary>
    /// "UpdateTeam" is heard only while the page is enabled; a member list deferred by ShowTeam is
    /// rebuilt here from shownTeam.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        Messenger.AddListener("UpdateTeam", UpdateMyTeam);
        if (this.memberListPending && this.shownTeam != null)
        {
            this.memberListPending = false;
            this.StartCoroutine(this.UpdateTeamMemberList(this.shownTeam));
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Messenger.RemoveListener("UpdateTeam", UpdateMyTeam);
    }

    /// <summary>
    /// Clearing TeamAvatar lets the next UpdateModel set the avatar without its one-second delay.
    /// On "TeamPage" it opens the EditTeam sub-page; elsewhere it goes back, but only if the object
    /// is active.
    /// </summary>
    private void LeftMyTeam()
    {
        this.model.TeamAvatar = null;
        if (this.basePage.pageName == "TeamPage")
        {
            PageController.inst.ShowPopPage(
                this.basePage.pageName,
                PageData.Hash("SubPage", "EditTeam")
                );
        }
        else
        {
            if (this.gameObject.activeInHierarchy)
            {
                this.basePage.GoBack(null);
            }
        }
    }

    /// <summary>
    /// Refreshes only when the team on screen is the user's own, re-reading myTeam with update set
    /// so that an avatar change is delayed.
    /// </summary>
    private void UpdateMyTeam()
    {
        if (this.shownTeam != null && TeamManager.inst.IsMyTeam(this.shownTeam.id, this.shownTeam.region))
        {
            this.ShowTeam(TeamManager.inst.myTeam, true);
        }
    }

    public override void OnCreate(PageData data)
    {
    }

    /// <summary>
    /// A "Team" entry in the data wins; otherwise the user's own team is shown if there is one, and
    /// with neither, nothing changes.
    /// </summary>
    public override void OnBringIn(PageData data)
    {
        if (data.ContainsKey("Team"))
        {
            var team = (Team)data["Team"];
            this.ShowTeam(team, false);
        }
        else if (TeamManager.inst.IsInTeam)
        {
            this.ShowTeam(TeamManager.inst.myTeam, false);
        }
    }

    /// <summary>
    /// Coroutines cannot start on an inactive GameObject, so while inactive only the pending flag
    /// is set. UpdateModel starts before UpdateTwoButtons, so a foreign team is already marked
    /// closed when the buttons read TeamType.
    /// </summary>
    private void ShowTeam(Team team, bool update)
    {
        this.shownTeam = team;
        if (this.gameObject.activeInHierarchy)
        {
            this.StartCoroutine(this.model.UpdateModel(team, update));
            this.StartCoroutine(this.UpdateTeamMemberList(team));
        }
        else
        {
            this.memberListPending = true;
        }

        this.UpdateTwoButtons(team);
    }

    /// <summary>
    /// Orders members by VSPoint, highest first, then fills rows by index, reusing or adding rows
    /// and hiding leftovers. E.g. points 300, 250, 120 and 90 give "No.1" to "No.3" sprites and
    /// text "4".
    /// </summary>
    private IEnumerator UpdateTeamMemberList(Team team)
    {
        Dictionary<int, int> allMember = new Dictionary<int, int>();
        foreach (var item in team.TeamMembers)
        {
            allMember.Add(item.Key, item.Value.VSPoint);
        }

        List<int> sortedKeys = new List<int>();
        sortedKeys.AddRange(this.DictionarySort(allMember));
        for (int i = 0; i < sortedKeys.Count; i++)
        {
            var item = team.TeamMembers[sortedKeys[i]];
            TeamMemberItem memberItem;
            if (this.model.TeamMemberList.Count > i)
            {
                memberItem = this.model.TeamMemberList.GetItem(i);
            }
            else
            {
                memberItem = new TeamMemberItem();
                this.model.TeamMemberList.Add(memberItem);
            }

            memberItem.id = sortedKeys[i];
            memberItem.teamId = team.id;
            memberItem.teamAvatar = team.TeamAvatar;
            memberItem.teamName = team.TeamName;
            memberItem.region = team.region;
            memberItem.UserAlias = item.UserAlias;
            memberItem.Level = item.Level;
            memberItem.VSPoint = item.VSPoint;
            memberItem.TeamTitle = UIDataUtils.GetTeamTitle((int)item.TeamTitle);
            int rank = i + 1;
            memberItem.Rank = string.Empty;
            memberItem.RankSpriteVisible = true;
            if (rank == 1)
            {
                memberItem.RankSprite = "No.1";
            }
            else if (rank == 2)
            {
                memberItem.RankSprite = "No.2";
            }
            else if (rank == 3)
            {
                memberItem.RankSprite = "No.3";
            }
            else
            {
                memberItem.Rank = rank.ToString();
                memberItem.RankSpriteVisible = false;
            }

            int leagueLevel = item.InSeason ? DataMgrSingleton<RankDataMgr>.Inst.GetRank(item.VSPoint) : 0;
            memberItem.LeagueSprite = UIDataUtils.GetRankSprite(leagueLevel);
            if (UserProfile.inst.IsMe(item.id, team.region))
            {
                memberItem.Tag = "Untagged";
            }
            else
            {
                memberItem.Tag = "TeamMember";
            }

            memberItem.Visible = true;
        }

        for (int i = sortedKeys.Count; i < this.model.TeamMemberList.Count; i++)
        {
            var memberItem = this.model.TeamMemberList.GetItem(i);
            memberItem.Visible = false;
        }

        // Waits to the end of the frame before asking the table to reposition, then another frame
        // before springing the scroll view back to zero.
        yield return Yielders.EndOfFrame;
        this.table.repositionNow = true;
        yield return Yielders.EndOfFrame;
        SpringPanel.Begin(this.scrollView.gameObject, Vector3.zero, 13f);
    }

    /// <summary>
    /// Own team: a red leave button, plus edit and upgrade buttons shown only if the user may edit.
    /// Other teams: a closed team shows no buttons, and an open one shows a join button that is
    /// green only when the feature is open and CanJoin passes.
    /// </summary>
    private void UpdateTwoButtons(Team team)
    {
        if (TeamManager.inst.IsMyTeam(team.id, team.region))
        {
            this.model.RightButtonText = LanguageManager.inst.GetValue("LeftTeam");
            this.model.RightButtonSprite = "H_BTN_Red_S";
            this.model.RightButtonVisible = true;
            this.model.LeftButtonText = LanguageManager.inst.GetValue("EditTeam_Title");
            this.model.LeftButtonVisible = TeamManager.inst.CanEditTeam();
            this.model.UpgradeButtonSprite = TeamManager.inst.TeamUpgradeable ? "H_BTN_Green_S" : "H_BTN_Gray_S";
            this.model.UpgradeButtonVisible = TeamManager.inst.CanEditTeam();
        }
        else
        {
            this.model.UpgradeButtonVisible = false;
            if (team.TeamType != TeamTypeEnum.TeamType_Closed)
            {
                int failReason = 0;
                int val = 0;
                bool canJoin = TeamManager.CanJoin(
                    UserProfile.inst.id,
                    UserProfile.inst.region,
                    UserProfile.inst.VSPoint,
                    team,
                    out val,
                    out failReason
                    );

                if (GameFuncMgr.IsTeamOpened() && canJoin)
                {
                    this.model.RightButtonSprite = "H_BTN_Green_S";
                }
                else
                {
                    this.model.RightButtonSprite = "H_BTN_Gray_S";
                }

                this.model.RightButtonText = LanguageManager.inst.GetValue("JoinTeam");
                this.model.RightButtonVisible = true;
                this.model.LeftButtonVisible = false;
            }
            else
            {
                this.model.RightButtonVisible = false;
                this.model.LeftButtonVisible = false;
            }
        }
    }

    /// <summary>
    /// Returns keys by value, descending, e.g. {5:100, 7:300, 9:200} gives [7, 9, 5]; List.Sort is
    /// not stable, so ties have no fixed order.
    /// </summary>
    private List<int> DictionarySort(Dictionary<int, int> dic)
    {
        var orderedKeys = new List<int>();
        if (dic.Count > 0)
        {
            List<KeyValuePair<int, int>> pairList =
                  new List<KeyValuePair<int, int>>(dic);
            pairList.Sort((s1, s2) =>
            {
                return s2.Value.CompareTo(s1.Value);
            });
            for (int i = 0; i < pairList.Count; i++)
            {
                orderedKeys.Add(pairList[i].Key);
            }

            return orderedKeys;
        }
        else
        {
            return orderedKeys;
        }
    }
}
