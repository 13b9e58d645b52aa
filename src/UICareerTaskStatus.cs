/*
 * Defines the bound data for the career game-over view. UICareerTaskStatus is one task row with
 * its target text, pass flag, star icon, new hint and bonus fields. CareerGameOverPageMode holds
 * those rows along with the victory flag, the mode name and two tap callbacks. Every value goes
 * through an EZData property so that bound widgets track changes. The page code fills these values
 * and assigns the callbacks, which the view reaches through OnTapHangar and OnTapPlayAgain.
 */
using EZData;
using UnityEngine;


/// <summary>
/// 生涯小关状态项
/// </summary>
public class UICareerTaskStatus : Context
{
    /// <summary>
    /// Target text of the task: either a fixed victory line or the evaluation followed by its
    /// parameter.
    /// </summary>
    private readonly Property<string> _privateTaskTargetProperty = new Property<string>();
    public Property<string> TaskTargetProperty { get { return _privateTaskTargetProperty; } }
    public string TaskTarget
    {
        get { return TaskTargetProperty.GetValue(); }
        set { TaskTargetProperty.SetValue(value); }
    }

    /// <summary>
    /// 是否完成
    /// </summary>
    private readonly Property<bool> _privateIsPassedProperty = new Property<bool>();
    public Property<bool> IsPassedProperty { get { return _privateIsPassedProperty; } }
    public bool IsPassed
    {
        get { return IsPassedProperty.GetValue(); }
        set { IsPassedProperty.SetValue(value); }
    }

    /// <summary>
    /// 星级
    /// </summary>
    private readonly Property<string> _privateStarIconProperty = new Property<string>();
    /// <summary>
    /// Holds a sprite name; the game-over page picks the coloured or grey star from the same
    /// completed flag it writes to IsPassed.
    /// </summary>
    public Property<string> StarIconProperty { get { return _privateStarIconProperty; } }
    public string StarIcon
    {
        get { return StarIconProperty.GetValue(); }
        set { StarIconProperty.SetValue(value); }
    }

    /// <summary>
    /// 新完成提示
    /// </summary>
    private readonly Property<string> _privateNewHintProperty = new Property<string>();
    /// <summary>
    /// Empty for a task completed earlier; the game-over page only sets a hint for a newly
    /// completed one.
    /// </summary>
    public Property<string> NewHintProperty { get { return _privateNewHintProperty; } }
    public string NewHint
    {
        get { return NewHintProperty.GetValue(); }
        set { NewHintProperty.SetValue(value); }
    }

    /// <summary>
    /// 是否有奖励
    /// </summary>
    private readonly Property<bool> _privateHasBonusProperty = new Property<bool>();
    /// <summary>
    /// When this is false, the game-over page leaves BonusAmount and BonusIcon unset for that row.
    /// </summary>
    public Property<bool> HasBonusProperty { get { return _privateHasBonusProperty; } }
    public bool HasBonus
    {
        get { return HasBonusProperty.GetValue(); }
        set { HasBonusProperty.SetValue(value); }
    }

    /// <summary>
    /// 奖励数量
    /// </summary>
    private readonly Property<string> _privateBonusAmountProperty = new Property<string>();
    public Property<string> BonusAmountProperty { get { return _privateBonusAmountProperty; } }
    public string BonusAmount
    {
        get { return BonusAmountProperty.GetValue(); }
        set { BonusAmountProperty.SetValue(value); }
    }

    /// <summary>
    /// 奖励图标
    /// </summary>
    private readonly Property<string> _privateBonusIconProperty = new Property<string>();
    public Property<string> BonusIconProperty { get { return _privateBonusIconProperty; } }
    public string BonusIcon
    {
        get { return BonusIconProperty.GetValue(); }
        set { BonusIconProperty.SetValue(value); }
    }
}


public class CareerGameOverPageMode : BaseRewardModel
{
    /// <summary>
    /// 生涯小关状态
    /// </summary>
    private readonly Collection<UICareerTaskStatus> _privateTaskStatus = new Collection<UICareerTaskStatus>(false);
    public Collection<UICareerTaskStatus> TaskStatus { get { return _privateTaskStatus; } }

    /// <summary>
    /// 是否生涯已胜利
    /// </summary>
    private readonly Property<bool> _privateIsVictoryProperty = new Property<bool>();
    public Property<bool> IsVictoryProperty { get { return _privateIsVictoryProperty; } }
    public bool IsVictory
    {
        get { return IsVictoryProperty.GetValue(); }
        set { IsVictoryProperty.SetValue(value); }
    }

    /// <summary>
    /// 游戏模式名字
    /// </summary>
    private readonly Property<string> _privateGameModeNameProperty = new Property<string>();
    public Property<string> GameModeNameProperty { get { return _privateGameModeNameProperty; } }
    public string GameModeName
    {
        get { return GameModeNameProperty.GetValue(); }
        set { GameModeNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Callbacks assigned in the game-over page's Awake; the tap methods below check them for null,
    /// so a tap before assignment does nothing.
    /// </summary>
    public System.Action TapHangarEvt;
    public System.Action TapPlayAgainEvt;

    /// <summary>
    /// 点击机库按钮事件.
    /// </summary>
    public void OnTapHangar()
    {
        if (null != TapHangarEvt)
            TapHangarEvt();
    }

    /// <summary>
    /// 点击再来一局按钮事件.
    /// </summary>
    public void OnTapPlayAgain()
    {
        if (null != TapPlayAgainEvt)
            TapPlayAgainEvt();
    }
}
