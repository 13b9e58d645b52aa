/*
 * Drives the team leaderboard page. Awake binds a fresh model to the view and subscribes to the
 * UpdateTeamLeaderboard message, and OnDestroy removes that subscription. Each time the page is
 * brought in, it marks the list as loading and asks TeamLeaderboardManager for the top teams. The
 * reply arrives through UpdateLeaderboard, which lays out the results in a coroutine that reuses
 * row models. Update refreshes the season heading, the reward flag and the countdown every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EZData;
using System;

public class TeamLeaderboardPageLogic : ItemListPage
{
    TeamLeaderboardModel model;
    void Awake()
    {
        model = new TeamLeaderboardModel();
        View.SetContext(model);
        Messenger<List<SearchTeam>, bool>.AddListener("UpdateTeamLeaderboard", UpdateLeaderboard);
    }

    public override void OnCreate(PageData data)
    {
        model.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamLeaderboardSeasonTip");
    }

    public override void OnBringIn(PageData data)
    {
        // Cleared here and set again in UpdateLeaderboard, so it stays false until a reply
        // arrives.
        model.IsFullFilled = false;
        Singleton<TeamLeaderboardManager>.inst.GetTopTeamsLeaderboard();
    }

    void UpdatePage()
    {
        model.HasTeamSeasonReward = MonoSingleton<TeamManager>.inst.HasSeasonReward;
        model.SeasonTitle = Singleton<SeasonRecordMgr>.inst.SeasonTitle;
        model.SeasonLeftTime = TimeFormatter.FormatTime(Singleton<SeasonRecordMgr>.inst.endAtUnixTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime, TimeFormatter.TimeUnitType.t1);
    }

    void Update()
    {
        UpdatePage();
    }

    void UpdateLeaderboard(List<SearchTeam> topTeams, bool needRefresh)
    {
        model.IsFullFilled = true;
        // Results are drawn only when the sender asks for a refresh and the page is active, since
        // StartCoroutine cannot run on an inactive object; IsFullFilled is set either way.
        if (needRefresh && this.gameObject.activeInHierarchy)
        {            
            StartCoroutine( UpdateTeamLeaderboard(topTeams));
        }
    }

    /// <summary>
    /// Inserts a hidden spacer row after the tenth team and after the fiftieth, so table rows run
    /// ahead of team positions. With 60 teams, teams 0 to 9 use rows 0 to 9, row 10 is a spacer,
    /// teams 10 to 49 use rows 11 to 50, row 51 is a spacer, teams 50 to 59 use rows 52 to 61, and
    /// rows from 62 on are hidden.
    /// </summary>
    IEnumerator UpdateTeamLeaderboard(List<SearchTeam> topTeams)
    {
        int index = 0;
        int invisibleCount = 0;
        // 1 ~ 10
        while (index < Mathf.Min(10, topTeams.Count))
        {
            var item = GetTeamItem(index);
            DisplayLeaderboardItem(item, topTeams[index], index);
            index++;

        }
        // 11
        if (topTeams.Count > 10)
        {
            var inVisibleItem = GetTeamItem(index + invisibleCount);
            inVisibleItem.Visible = false;
            invisibleCount++;
        }
        // 12 ~ 50
        while (index < Mathf.Min(50, topTeams.Count))
        {
            var item = GetTeamItem(index + invisibleCount);
            DisplayLeaderboardItem(item, topTeams[index], index);
            index++;

        }

        if (topTeams.Count > 50)
        {
            var inVisibleItem = GetTeamItem(index + invisibleCount);
            inVisibleItem.Visible = false;
            invisibleCount++;
        }

        while (index < topTeams.Count)
        {
            var item = GetTeamItem(index + invisibleCount);
            DisplayLeaderboardItem(item, topTeams[index], index);
            index++;
        }

        // Rows after the last used one stay in Table but are hidden; with an empty list every row
        // is hidden.
        for (int i = topTeams.Count + invisibleCount; i < model.Table.Count; i++)
        {
            var item = model.Table.GetItem(i);
            item.Visible = false;
        }

        if (grid != null)
        {
            yield return Yielders.EndOfFrame;
            grid.repositionNow = true;
        }

        if(listItemContent != null)
        {
            yield return Yielders.EndOfFrame;
            // index - 1 + invisibleCount is the last used row, 61 in the 60-team case; with no
            // teams it is -1.
            listItemContent.Init(index - 1 + invisibleCount);
        }

        SpringPanel.Begin(scrollView.gameObject, new Vector3(0f, -161f, 0f), 13f);
    }

    /// <summary>
    /// Returns the row at index or appends a new one. index must not exceed Table.Count, because an
    /// appended row lands at the end rather than at index; the coroutine asks for rows in order, so
    /// this holds there.
    /// </summary>
    TeamLeaderboardItemModel GetTeamItem(int index)
    {
        TeamLeaderboardItemModel item;
        if (model.Table.Count > index)
        {
            item = model.Table.GetItem(index);
        }
        else
        {
            item = new TeamLeaderboardItemModel();
            model.Table.Add(item);
        }

        return item;
    }

    void DisplayLeaderboardItem(TeamLeaderboardItemModel item, SearchTeam dataItem, int index)
    {
        // Cleared first because a reused row may still hold a number from an earlier list.
        item.Rank = string.Empty;
        item.RankSpriteVisible = true;
        if (dataItem.Rank == 1)
        {
            item.RankSprite = "No.1";
        }
        else if (dataItem.Rank == 2)
        {
            item.RankSprite = "No.2";
        }
        else if (dataItem.Rank == 3)
        {
            item.RankSprite = "No.3";
        }
        else
        {
            item.Rank = dataItem.Rank.ToString();
            item.RankSpriteVisible = false;
        }
        item.TeamName = dataItem.TeamName;
        item.TeamAvatar = dataItem.TeamAvatar;
        item.TeamPoint = dataItem.TeamPoint;
        item.TeamMemberCount = dataItem.TeamMemberCount;
        item.TeamType = UIDataUtils.GetTeamType((int)dataItem.TeamType);
        item.teamId = dataItem.TeamId;
        item.region = dataItem.region;
        item.pageName = this.pageName;
        item.subPageName = this.subPageName;

        item.BKGColor = Color.white;

        if (MonoSingleton<TeamManager>.inst.IsMyTeam(dataItem.TeamId, dataItem.region))
        {
            item.BKGSprite = UIDataUtils.GetMyItemBKGSprite();
        }
        else
        {
            // index is the team's position in the list, not its table row, so the spacer rows do
            // not shift the background pattern.
            item.BKGSprite = UIDataUtils.GetItemBKGSprite(index);
        }
        item.Visible = true;
    }

    void OnDestroy()
    {
        Messenger<List<SearchTeam>, bool>.RemoveListener("UpdateTeamLeaderboard", UpdateLeaderboard);
    }
}
