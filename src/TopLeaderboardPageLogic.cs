/*
 * Drives the top-player leaderboard page: Awake binds a TopLeaderboardModel to the view and
 * subscribes to the "UpdateLeaderboard" message, and OnDestroy unsubscribes. Showing the page
 * copies the season titles and, on the first showing, selects the total category, which requests
 * data; each frame it recomputes the season countdown. When a response arrives for the active
 * category, two coroutines fill the current and last-season tables. Each method first checks its
 * static DelegateBridge field and, if one is set, passes the call to it and skips its own body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

public class TopLeaderboardPageLogic : LeaderboardPageLogic
{
    private TopLeaderboardModel model;
    public UIGrid lastSeasonGrid;
    private Dictionary<string, int> Mapping;
    public TopLeaderboardPageLogic()
    {
        // Maps the category strings in responses to the model's ActiveCategory codes; a category
        // missing from this table makes the lookup in UpdateLeaderboard throw
        // KeyNotFoundException.
        Mapping = new Dictionary<string, int>(){ { "C", 1 }, { "B", 2 }, { "A", 3 }, { "S", 4 }, { "T", 5 } };
        DelegateBridge __gen_delegate_invoke = _c__Hotfix0_ctor;
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
        }
    }
    private static DelegateBridge _c__Hotfix0_ctor;
    private static DelegateBridge __Hotfix0_Awake;
    private void Awake()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_Awake;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        model = new TopLeaderboardModel();
        View.SetContext(model);
        Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>, string>.AddListener("UpdateLeaderboard", new Callback<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>, string>(UpdateLeaderboard));
    }
    private static DelegateBridge __Hotfix0_OnCreate;
    public override void OnCreate(PageData data)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_OnCreate;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp18(this, data);
           return;
        }
    }
    private static DelegateBridge __Hotfix0_OnBringIn;
    public override void OnBringIn(PageData data)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_OnBringIn;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp18(this, data);
           return;
        }
        model.Season = Singleton<SeasonRecordMgr>.inst.SeasonTitle;
        model.LastSeason = Singleton<SeasonRecordMgr>.inst.LastSeasonTitle;
        // ActiveCategory is still the default 0 only before any click, so the first showing picks
        // the total list and later showings keep the user's choice.
        if (model.ActiveCategory == 0)
        { model.ClickTotal(); }
    }
    private static DelegateBridge __Hotfix0_Update;
    private void Update()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_Update;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        // The countdown is the season end time minus the current server time, formatted again on
        // every frame.
        model.SeasonLeftTime = TimeFormatter.FormatTime(Singleton<SeasonRecordMgr>.inst.endAtUnixTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTime, TimeFormatter.TimeUnitType.t1);
    }
    private static DelegateBridge __Hotfix0_UpdateLeaderboard;
    private void UpdateLeaderboard(List<Leaderboard> topPlayers, List<Leaderboard> relatePlayers, List<Leaderboard> lastTopPlayers, string category)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_UpdateLeaderboard;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp54(this, topPlayers, relatePlayers, lastTopPlayers, category);
           return;
        }
        // Responses are ignored while the page is inactive in the hierarchy, where Unity cannot
        // start coroutines.
        if (gameObject.activeInHierarchy)
        {
            // Drops responses for any category other than the active one; for example, a late "B"
            // list (code 2) arriving after the user switched to "A" (code 3) is discarded.
            if (Mapping[category] != model.ActiveCategory) return;
            model.IsFullFilled = true;
            // Last season's list always uses the "T" medal icon, whatever the current category.
            StartCoroutine(UpdateLastSeasonLeaderboard(lastTopPlayers, "T"));
            StartCoroutine(UpdatePage_Coroutine(topPlayers, relatePlayers, category));
        }
    }
    private static DelegateBridge __Hotfix0_UpdatePage_Coroutine;
    private IEnumerator UpdatePage_Coroutine(List<Leaderboard> topPlayers, List<Leaderboard> relatePlayers, string category)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_UpdatePage_Coroutine;
        
        if (__gen_delegate_invoke != null)
        {
           return __gen_delegate_invoke.__Gen_Delegate_Imp55(this, topPlayers, relatePlayers, category) as IEnumerator;
        }
        // The bridge check sits in this non-iterator wrapper so it runs when StartCoroutine calls
        // it; inside an iterator body it would not run until the first MoveNext.
        return UpdatePageRoutine(topPlayers, relatePlayers, category);
    }
    /// <summary>
    /// Lays out model.Table in order: top players 0-9, a hidden separator if there are more than
    /// 10, players up to 49, another separator if there are more than 50, the rest, a separator if
    /// there are related players, then those players. With 60 top and 2 related players, the
    /// separators sit in rows 10, 51 and 62, the related players in rows 63 and 64, and rows from
    /// 65 on are hidden.
    /// </summary>
    private IEnumerator UpdatePageRoutine(List<Leaderboard> topPlayers, List<Leaderboard> relatePlayers, string category)
    {
        int index = 0;
        int separatorCount = 0;
        while (index < Mathf.Min(10, topPlayers.Count))
        {
            var item = GetLeaderboardItem(model.Table, index);
            DisplayLeaderboardItem(item, topPlayers[index], category, index);
            index++;
        }
        if (topPlayers.Count > 10)
        {
            var separator = GetLeaderboardItem(model.Table, index + separatorCount);
            separator.Visible = false;
            separatorCount++;
        }
        while (index < Mathf.Min(50, topPlayers.Count))
        {
            var item = GetLeaderboardItem(model.Table, index + separatorCount);
            DisplayLeaderboardItem(item, topPlayers[index], category, index);
            index++;
        }
        if (topPlayers.Count > 50)
        {
            var separator = GetLeaderboardItem(model.Table, index + separatorCount);
            separator.Visible = false;
            separatorCount++;
        }
        while (index < topPlayers.Count)
        {
            var item = GetLeaderboardItem(model.Table, index + separatorCount);
            DisplayLeaderboardItem(item, topPlayers[index], category, index);
            index++;
        }
        if (relatePlayers.Count > 0)
        {
            var separator = GetLeaderboardItem(model.Table, index + separatorCount);
            separator.Visible = false;
            separatorCount++;
        }
        for (int i = 0; i < relatePlayers.Count; i++)
        {
            var item = GetLeaderboardItem(model.Table, index + i + separatorCount);
            DisplayLeaderboardItem(item, relatePlayers[i], category, index);
        }
        // Rows left over from a longer earlier list are hidden; the start index equals the number
        // of slots used above.
        for (int i = topPlayers.Count + relatePlayers.Count + separatorCount; i < model.Table.Count; i++)
        {
            var item = model.Table.GetItem(i);
            item.Visible = false;
        }
        if (grid != null)
        {
            yield return Yielders.EndOfFrame;
            grid.repositionNow = true;
        }
        if (listItemContent != null)
        {
            yield return Yielders.EndOfFrame;
            listItemContent.Init(index - 1 + separatorCount);
        }
        // Springs the scroll view toward local position (0, -140, 0) with strength 13 after the
        // layout steps.
        SpringPanel.Begin(scrollView.gameObject, new Vector3(0f, -140f, 0f), 13f);
    }
    private static DelegateBridge __Hotfix0_UpdateLastSeasonLeaderboard;
    private IEnumerator UpdateLastSeasonLeaderboard(List<Leaderboard> lastTopPlayers, string category)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_UpdateLastSeasonLeaderboard;
        
        if (__gen_delegate_invoke != null)
        {
           return __gen_delegate_invoke.__Gen_Delegate_Imp56(this, lastTopPlayers, category) as IEnumerator;
        }
        return UpdateLastSeasonRoutine(lastTopPlayers, category);
    }
    private IEnumerator UpdateLastSeasonRoutine(List<Leaderboard> lastTopPlayers, string category)
    {
        // Fills at most three Table2 rows; rows past the list keep the hidden state set by the
        // last category click.
        for (int i = 0; i < Mathf.Min(lastTopPlayers.Count, 3); i++)
        {
            var item = GetLeaderboardItem(model.Table2, i);
            DisplayLastSeasonLeaderboardItem(item, lastTopPlayers[i], category, i);
        }
        // Waits one frame before asking the grid to reposition the filled rows.
        yield return null;
        lastSeasonGrid.repositionNow = true;
    }
    private static DelegateBridge __Hotfix0_DisplayLastSeasonLeaderboardItem;
    private void DisplayLastSeasonLeaderboardItem(LeaderboardItemModel item, Leaderboard dataItem, string category, int index)
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_DisplayLastSeasonLeaderboardItem;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp57(this, item, dataItem, category, index);
           return;
        }
        // The rank is prefixed to the alias; for example, rank 2 gives "2." followed by the alias.
        item.UserAlias = dataItem.rank + "." + dataItem.userAlias;
        item.VSPoint = dataItem.medal;
        item.Visible = true;
        item.MedalIcon = UIDataUtils.GetMedalIcon(category);
    }
    private static DelegateBridge __Hotfix0_OnDestroy;
    private void OnDestroy()
    {
        DelegateBridge __gen_delegate_invoke = __Hotfix0_OnDestroy;
        
        if (__gen_delegate_invoke != null)
        {
           __gen_delegate_invoke.__Gen_Delegate_Imp16(this);
           return;
        }
        // A new delegate for the same method on this object compares equal to the one added in
        // Awake, so this removal matches it.
        Messenger<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>, string>.RemoveListener("UpdateLeaderboard", new Callback<List<Leaderboard>, List<Leaderboard>, List<Leaderboard>, string>(UpdateLeaderboard));
    }
}
