/*
 * Fills the bindable properties and two member collections behind a team PvP bonus page from bonus
 * records, bonus config and the team roster. When the page is brought in, InitContent computes
 * progress, stage, medal and hint texts, and RefreshMembers sorts members into the two
 * collections. While the component is enabled, UpdateTimeLeft runs once a second to refresh the
 * countdown. Collection items are reused by index and surplus items are hidden rather than
 * removed, so the lists can shrink without losing UI objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamBoundsPage : SubPage
{
    /// <summary>
    /// Each private EZData property backs a public Property accessor and a plain value wrapper
    /// below, so bindings and code share one value.
    /// </summary>
    private readonly EZData.Property<float> _privateBonusProgressProperty;
    private readonly EZData.Property<string> _privateBonusProgressStatusProperty;
    private readonly EZData.Property<string> _privateTimeLeftValueProperty;
    private readonly EZData.Property<int> _privateStarMedalNumProperty;
    private readonly EZData.Property<string> _privateStarMedalHintProperty;
    private readonly EZData.Property<string> _privateTimeLeftHintProperty;
    private readonly EZData.Property<string> _privateTeamChestHintProperty;
    private readonly EZData.Property<string> _privateBonusStageProperty;
    private readonly EZData.Collection<TeamChestMemberItem> _privateMembers_CanParticipate;
    private readonly EZData.Collection<TeamChestMemberItem> _privateMembers_CanNotParticipate;
    private readonly EZData.Property<string> _privatePvpTeamChestLimitHintProperty;
    public UITable table;
    public GameObject split;

    public TeamBoundsPage()
    {
        this._privateBonusProgressProperty = new EZData.Property<float>();
        this._privateBonusProgressStatusProperty = new EZData.Property<string>();
        this._privateTimeLeftValueProperty = new EZData.Property<string>();
        this._privateStarMedalNumProperty = new EZData.Property<int>();
        this._privateStarMedalHintProperty = new EZData.Property<string>();
        this._privateTimeLeftHintProperty = new EZData.Property<string>();
        this._privateTeamChestHintProperty = new EZData.Property<string>();
        this._privateBonusStageProperty = new EZData.Property<string>();
        // Both member collections start empty and only grow; RefreshMembersItems reuses items by
        // index and PruneUIItems hides the rest.
        this._privateMembers_CanParticipate = new EZData.Collection<TeamChestMemberItem>(false);
        this._privateMembers_CanNotParticipate = new EZData.Collection<TeamChestMemberItem>(false);
        this._privatePvpTeamChestLimitHintProperty = new EZData.Property<string>();
    }

    public EZData.Property<float> BonusProgressProperty { get { return _privateBonusProgressProperty; } }
    public float BonusProgress { get { return _privateBonusProgressProperty.GetValue(); } set { _privateBonusProgressProperty.SetValue(value); } }
    public EZData.Property<string> BonusProgressStatusProperty { get { return _privateBonusProgressStatusProperty; } }
    public string BonusProgressStatus { get { return _privateBonusProgressStatusProperty.GetValue(); } set { _privateBonusProgressStatusProperty.SetValue(value); } }
    public EZData.Property<string> TimeLeftValueProperty { get { return _privateTimeLeftValueProperty; } }
    public string TimeLeftValue { get { return _privateTimeLeftValueProperty.GetValue(); } set { _privateTimeLeftValueProperty.SetValue(value); } }
    public EZData.Property<int> StarMedalNumProperty { get { return _privateStarMedalNumProperty; } }
    public int StarMedalNum { get { return _privateStarMedalNumProperty.GetValue(); } set { _privateStarMedalNumProperty.SetValue(value); } }
    public EZData.Property<string> StarMedalHintProperty { get { return _privateStarMedalHintProperty; } }
    public string StarMedalHint { get { return _privateStarMedalHintProperty.GetValue(); } set { _privateStarMedalHintProperty.SetValue(value); } }
    public EZData.Property<string> TimeLeftHintProperty { get { return _privateTimeLeftHintProperty; } }
    public string TimeLeftHint { get { return _privateTimeLeftHintProperty.GetValue(); } set { _privateTimeLeftHintProperty.SetValue(value); } }
    public EZData.Property<string> TeamChestHintProperty { get { return _privateTeamChestHintProperty; } }
    public string TeamChestHint { get { return _privateTeamChestHintProperty.GetValue(); } set { _privateTeamChestHintProperty.SetValue(value); } }
    public EZData.Property<string> BonusStageProperty { get { return _privateBonusStageProperty; } }
    public string BonusStage { get { return _privateBonusStageProperty.GetValue(); } set { _privateBonusStageProperty.SetValue(value); } }
    public EZData.Collection<TeamChestMemberItem> Members_CanParticipate { get { return _privateMembers_CanParticipate; } }
    public EZData.Collection<TeamChestMemberItem> Members_CanNotParticipate { get { return _privateMembers_CanNotParticipate; } }
    public EZData.Property<string> PvpTeamChestLimitHintProperty { get { return _privatePvpTeamChestLimitHintProperty; } }
    public string PvpTeamChestLimitHint { get { return _privatePvpTeamChestLimitHintProperty.GetValue(); } set { _privatePvpTeamChestLimitHintProperty.SetValue(value); } }

    public override void OnCreate(PageData param)
    {
    }

    /// <summary>
    /// Content is recomputed on every bring-in, with the progress texts first and then the member
    /// lists and table layout.
    /// </summary>
    public override void OnBringIn(PageData data)
    {
        base.OnBringIn(data);
        this.InitContent();
        this.RefreshMembers();
    }

    private void OnEnable()
    {
        // Starts at delay 0, so the countdown is refreshed at once on enable and then every
        // second.
        this.InvokeRepeating("UpdateTimeLeft", 0.0f, 1f);
    }

    private void OnDisable()
    {
        // Stops the repeating countdown so it does not keep running while the component is
        // disabled.
        this.CancelInvoke("UpdateTimeLeft");
    }

    /// <summary>
    /// Derives the bonus level from the valid kill total and shows progress within that level, the
    /// current stage and the daily limit hint chosen by activity state.
    /// </summary>
    private void InitContent()
    {
        int killsSum = Singleton<TeamPvpBonusRecordMgr>.inst.GetValidTotalKills();
        int level = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetBonusLevel(killsSum);
        int maxLevel = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.MaxLevel;
        // Below the top level, the status shows kills gained inside the current level over that
        // level's requirement; e.g. 25 kills, level minimum 20, need 10 gives "5/10".
        if (level < maxLevel)
        {
            this.BonusProgress = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.CalcBonusLevelProgress(killsSum);
            this.BonusProgressStatus = (killsSum - DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetMinKills(level)) + "/" + DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetLevelUpNeedKills(level);
        }
        else
        {
            // At the top level there is no next level, so the bar is full and the status repeats
            // the last level-up requirement, e.g. "30/30".
            this.BonusProgress = 1f;
            int lastLevelUpNeedKills = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.GetLevelUpNeedKills(maxLevel - 1);
            this.BonusProgressStatus = lastLevelUpNeedKills.ToString() + "/" + lastLevelUpNeedKills.ToString();
        }
        this.StarMedalNum = killsSum;
        this.StarMedalHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("StarMedalSum");
        // Shown as current over max, e.g. "3/5".
        this.BonusStage = level + "/" + maxLevel;

        int killsLimit = DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.KillsLimitPerDay;
        int killsPerDay = Singleton<TeamPvpBonusRecordMgr>.inst.GetKillsThisDay();
        int maxKills = Singleton<TeamPvpBonusRecordMgr>.inst.GetTeamMemberKills(UserProfile.inst.id);
        // Today's kills are clamped so they never exceed the player's own member kill count, after
        // logging an error.
        if (killsPerDay > maxKills)
        {
            Debug.LogError("数据错误,需要处理");
            killsPerDay = maxKills;
        }
        int ActivityState, Arg2;
        DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.CheckActivityState(out ActivityState, out Arg2);
        // State 2 selects the last-result title and the one-argument limit hint; any other state
        // shows today's kills against the daily limit.
        if (ActivityState == 2)
        {
            this.TeamChestHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamChestLastResult");
            this.PvpTeamChestLimitHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpTeamChestLimitHint2", new object[] { killsLimit });
        }
        else
        {
            this.TeamChestHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamChest");
            this.PvpTeamChestLimitHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpTeamChestLimitHint", new object[] { killsLimit, killsPerDay});
        }

        // Fills the countdown immediately instead of waiting for the next repeating tick.
        this.UpdateTimeLeft();
    }

    private void UpdateTimeLeft()
    {
        int ActivityState;
        int seconds_Left = 0;
        // The second out value is the seconds shown in the countdown; state 2 switches the label
        // text.
        DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.CheckActivityState(out ActivityState, out seconds_Left);
        this.TimeLeftValue = TimeFormatter.FormatTime(seconds_Left, TimeFormatter.TimeUnitType.t1);
        if (ActivityState == 2)
        {
            this.TimeLeftHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Time2NewSeasonBegin");
        }
        else
        {
            this.TimeLeftHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Time2Finish");
        }
    }

    private void UpdateDynamicContent()
    {
    }

    /// <summary>
    /// Repositions the table after items change so rows reflect the new visibility; skipped if no
    /// table is assigned.
    /// </summary>
    private void RefreshMembers()
    {
        this.RefreshMembersItems();
        if (null != this.table)
        {
            this.table.Reposition();
        }
    }

    /// <summary>
    /// Builds a sorted list of non-null members, then routes each into the participating or
    /// non-participating collection, fills item fields, and hides leftover items.
    /// </summary>
    private void RefreshMembersItems()
    {
        Dictionary<int, TeamMember> activeMembers = MonoSingleton<TeamManager>.inst.TeamMembers;
        int iTeamMembers_CanParticipateIndex = 0;
        int iTeamMembers_CanNotParticipateIndex = 0;
        int iLastCanParticipateMemberIndex = 0;
        if (null != activeMembers)
        {
            int ActivityState, Arg2;
            DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.CheckActivityState(out ActivityState, out Arg2);
            List<TeamBoundsPage.TeamMemberSortWrapper> members = new List<TeamBoundsPage.TeamMemberSortWrapper>();
            // Only state 1 splits members into two lists; otherwise every member goes into the
            // participating collection.
            bool isActivityOn = ActivityState == 1;
            using (Dictionary<int, TeamMember>.Enumerator enumerator = activeMembers.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, TeamMember> current = enumerator.Current;
                    TeamMember teamMember = current.Value;
                    if (teamMember != null)
                    {
                        int memberId = teamMember.id;
                        bool isCanParticipate = Singleton<TeamPvpBonusRecordMgr>.inst.IsMemberCanParticipateById(memberId);
                        int kills = Singleton<TeamPvpBonusRecordMgr>.inst.GetTeamMemberKills(memberId);
                        if (!isCanParticipate)
                        {
                            // The large negative sentinel makes members who cannot take part sort
                            // after every member who can.
                            kills = -9999999;
                        }
                        members.Add(new TeamMemberSortWrapper(teamMember, kills));
                    }
                }
            }
            // Sorts by kills descending, then by VSPoint descending on ties; e.g. kills 12 vs 8
            // puts 12 first, and equal kills compare VSPoint.
            members.Sort(delegate(TeamBoundsPage.TeamMemberSortWrapper x, TeamBoundsPage.TeamMemberSortWrapper y)
            {
                if (y.kills != x.kills)
                {
                    return y.kills - x.kills;
                }
                else
                {
                    return y.teamMember.VSPoint - x.teamMember.VSPoint;
                }
            });
            for (int i = 0; i < members.Count; i++)
            {
                TeamMember teamMember = members[i].teamMember;
                int memberId = teamMember.id;
                bool isCanParticipate = false;
                TeamChestMemberItem item = null;
                // Participation is re-checked here because the sort only used it indirectly
                // through the sentinel kill value.
                if (isActivityOn)
                {
                    isCanParticipate = Singleton<TeamPvpBonusRecordMgr>.inst.IsMemberCanParticipateById(memberId);
                    if (isCanParticipate)
                    {
                        item = this.GetOrCreateUIItem(this.Members_CanParticipate, iTeamMembers_CanParticipateIndex);
                        iTeamMembers_CanParticipateIndex++;
                         
                        item.Kills = Singleton<TeamPvpBonusRecordMgr>.inst.GetTeamMemberKills(memberId) + string.Empty; 
                    }
                    else
                    {
                        item = this.GetOrCreateUIItem(this.Members_CanNotParticipate, iTeamMembers_CanNotParticipateIndex);
                        iTeamMembers_CanNotParticipateIndex++;
                        // This counter rises once for each member placed in the non-participating
                        // list, so the split is shown only when that list received someone.
                        iLastCanParticipateMemberIndex++;

                        // Members who cannot take part show "-" instead of a kill count.
                        item.Kills = "-";
                    }
                }
                else
                {
                    item = this.GetOrCreateUIItem(this.Members_CanParticipate, iTeamMembers_CanParticipateIndex);
                    iTeamMembers_CanParticipateIndex++;
                    
                    // When the activity is not in state 1, real kill counts are shown for
                    // everyone, still in the sorted order.
                    item.Kills = Singleton<TeamPvpBonusRecordMgr>.inst.GetTeamMemberKills(memberId) + string.Empty;
                }

                item.Level = teamMember.Level;
                item.UserAlias = teamMember.UserAlias;
                item.TeamTitle = UIDataUtils.GetTeamTitle((int)teamMember.TeamTitle);
                // Reused items may have been hidden by an earlier prune, so visibility is restored
                // for every filled item.
                item.Visible = true;
            }
        }
        // The indices equal how many items were filled in each collection, so pruning starts right
        // after the last used item.
        this.PruneUIItems(this.Members_CanParticipate, iTeamMembers_CanParticipateIndex);
        this.PruneUIItems(this.Members_CanNotParticipate, iTeamMembers_CanNotParticipateIndex);
        // Only the non-participant counter controls the split; with no active members it stays
        // hidden.
        this.split.SetActive(iLastCanParticipateMemberIndex > 0);
    }

    /// <summary>
    /// Returns the existing item at the index, or appends a new one; callers pass consecutive
    /// indices, so an append always lands at that index.
    /// </summary>
    private TeamChestMemberItem GetOrCreateUIItem(EZData.Collection<TeamChestMemberItem> items, int uiItemIdx)
    {
        TeamChestMemberItem ret = null;
        if (items.Count > uiItemIdx)
        {
            ret = items.GetItem(uiItemIdx);
        }
        else
        {
            ret = new TeamChestMemberItem();
            items.Add(ret);
        }
        return ret;
    }

    /// <summary>
    /// Pads an odd used count with one hidden item to reach an even count, then hides every item
    /// from there on without removing it. E.g. lastIdx 3 hides item 3, creating it if needed, and
    /// then items 4 onward.
    /// </summary>
    private void PruneUIItems(EZData.Collection<TeamChestMemberItem> items, int lastIdx)
    {
        if (lastIdx % 2 == 1)
        {
            TeamChestMemberItem item = this.GetOrCreateUIItem(items, lastIdx);
            item.Visible = false;
            ++lastIdx;
        }
        for (int i = lastIdx; i < items.Count; ++i)
        {
            TeamChestMemberItem item = items.GetItem(i);
            if (item != null)
            {
                item.Visible = false; 
            }
        }
    }

    /// <summary>
    /// Pairs a member with the kill value used only for sorting, which may be the sentinel rather
    /// than the real count.
    /// </summary>
    public class TeamMemberSortWrapper
    {
        public TeamMember teamMember;
        public int kills;
        public TeamMemberSortWrapper(TeamMember teamMember, int kills)
        {
            this.teamMember = teamMember;
            this.kills = kills;
        }
    }
}
