/*
 * A bindable view model for the team leaderboard page, holding the season heading, countdown text,
 * a tip, a loading flag, the reward state and the table of row models. TeamLeaderboardPageLogic
 * writes these values and grows Table, and ReceiveTeamSeasonreward is the action for collecting
 * the season reward.
 */
using UnityEngine;
using EZData;

public class TeamLeaderboardModel : Context
{
    private readonly Property<string> _privateSeasonTitleProperty = new Property<string>();
    public Property<string> SeasonTitleProperty { get { return _privateSeasonTitleProperty; } }
    public string SeasonTitle { get { return SeasonTitleProperty.GetValue(); } set { SeasonTitleProperty.SetValue(value); } }

    private readonly Property<string> _privateSeasonLeftTimeProperty = new Property<string>();
    public Property<string> SeasonLeftTimeProperty { get { return _privateSeasonLeftTimeProperty; } }
    public string SeasonLeftTime { get { return SeasonLeftTimeProperty.GetValue(); } set { SeasonLeftTimeProperty.SetValue(value); } }

    private readonly Property<bool> _privateHasTeamSeasonRewardProperty = new Property<bool>();
    public Property<bool> HasTeamSeasonRewardProperty { get { return _privateHasTeamSeasonRewardProperty; } }
    public bool HasTeamSeasonReward { get { return HasTeamSeasonRewardProperty.GetValue(); } set { HasTeamSeasonRewardProperty.SetValue(value); } }

    private readonly Property<string> _privateTipProperty = new Property<string>();
    public Property<string> TipProperty { get { return _privateTipProperty; } }
    public string Tip { get { return TipProperty.GetValue(); } set { TipProperty.SetValue(value); } }

    private readonly Collection<TeamLeaderboardItemModel> _privateTable = new Collection<TeamLeaderboardItemModel>(false);
    /// <summary>
    /// Rows are reused between refreshes, so Table can hold more items than the current list; extra
    /// rows are hidden rather than removed.
    /// </summary>
    public Collection<TeamLeaderboardItemModel> Table { get { return _privateTable; } }

    private readonly Property<bool> _privateIsFullFilledProperty = new Property<bool>();
    public Property<bool> IsFullFilledProperty { get { return _privateIsFullFilledProperty; } }
    /// <summary>
    /// False while a leaderboard request is outstanding and set true when results arrive.
    /// </summary>
    public bool IsFullFilled { get { return IsFullFilledProperty.GetValue(); } set { IsFullFilledProperty.SetValue(value); } }

    /// <summary>
    /// Does nothing unless HasTeamSeasonReward is set. The dialog shows the team's season rank in
    /// its message and the reward amount beside the diamond sprite; the server request is sent only
    /// when the dialog invokes its callback.
    /// </summary>
    public void ReceiveTeamSeasonreward()
    {
        if (HasTeamSeasonReward)
        {
            ReceiveTeamAwardPage.Show("TeamSeasonRewardTitle",
                MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TeamSeasonRewardMsg", MonoSingleton<TeamManager>.inst.SeasonRank),
                MonoSingleton<TeamManager>.inst.SeasonReward.ToString(),
                UIDataUtils.GetCostSprite(CostType.diamond),
                delegate
                {
                    MonoSingleton<Client>.inst.Request("ReceiveTeamSeasonReward");
                }
            );
        }
    }
}
