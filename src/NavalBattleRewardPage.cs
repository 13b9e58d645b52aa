/*
 * Builds the naval battle result screen. RefreshPage sets the title from the completion state,
 * along with play time, experience and gold. RefeshSubtask then adds one item per subtask of the
 * current level, each carrying its passed and newly passed state and, for new passes, the main
 * reward icon and amount. Once the list is filled, the TweenStar coroutine waits starTweenDelay
 * real seconds. It then steps through the items, retriggering the star animation and a sound on
 * each passed one, with starTweenInterval between items. Awake installs the model as the base root
 * and binds the view, so it must run before InitPage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EZData;
using CYBEVIO;

	//海战模式战斗结算
public class NavalBattleRewardModel : RewardModel
{
    /// <summary>
    /// Items are added in subtask order, from 1 up to the level's subtask count.
    /// </summary>
    private readonly Collection<NavalBattleSubtaskStatusItem> _privateSubtaskStatus = new Collection<NavalBattleSubtaskStatusItem>(false);
    private readonly Property<string> _privateBattleNameProperty = new Property<string>();

    public Collection<NavalBattleSubtaskStatusItem> SubtaskStatus
    {
        get
        {
            return _privateSubtaskStatus;
        }
    }

    public Property<string> BattleNameProperty
    {
        get
        {
            return _privateBattleNameProperty;
        }
    }

    public string BattleName
    {
        get { return BattleNameProperty.GetValue(); }
        set { BattleNameProperty.SetValue(value); }
    }
}
public class NavalBattleRewardPage : CommonPage
{
    private NavalBattleRewardModel rootDataModel;

    /// <summary>
    /// RefeshSubtask picks one of these two colors for each item based on its passed state.
    /// </summary>
    public Color completedColor;   //完成子任务底图的颜色
    public Color uncompletedColor;  //未完成子任务底图的颜色

    /// <summary>
    /// Both timings are measured with Time.realtimeSinceStartup, so they are unaffected by
    /// Time.timeScale.
    /// </summary>
    public float starTweenDelay = 0.1f; //开始动画前延时

    public float starTweenInterval = 0.35f; //相邻星星tween之间的时间间隔

    private void Awake()
    {
        rootDataModel = new NavalBattleRewardModel();
        // Assigning root lets the base class work with this same model.
        this.root = rootDataModel;
        View.SetContext(root);
    }

    public override void InitPage()
    {
        RefreshPage();
    }


    private void RefreshPage()
    {
        rootDataModel.Title = (FightFinishPageController.Inst.IsCompelete ? 
            MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Result_MissionComplete", new object[0]) : 
            MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Result_MissionFailed", new object[0]));
        var doa = MonoSingleton<FightStatusDataMgr>.inst;
        // The cast drops the fraction, so 95.8 seconds becomes 95.
        rootDataModel.GameTime = (int)FightTimeMgr.Inst.TotalFightTime;
        rootDataModel.RewardExp = doa.RewardExp;
        rootDataModel.RewardGold = doa.RewardGold;

        RefeshSubtask();
    }

    private void RefeshSubtask()
    {
        int missionId = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        int levId = NavalBattleController.MISSION_LEV;

        NavalBattleBean battleBean = DataMgrSingleton<NavalBattleDataMgr>.Inst.GetNavalBattleBean(missionId);
        NavalBattleLevelBean levBean = battleBean.GetLevelBean(levId);

        // For example, level 2 of a battle with 5 levels gives "<mission name>: <localized step
        // text> 2/5".
        rootDataModel.BattleName = UIDataUtils.GetNavalBattleMissionName(missionId) + ": " + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("step", new object[0]) + " " + levId + "/" + battleBean.LevelCnt;
        // Subtask IDs are 1-based, which matches the loop counter below.
        List<int> passId = NavalBattleRecordMgr.Inst.PassedSubtaskInBattlefield;  //本战场中所有已完成的子任务ID，包含之前已完成的和从小于本等级的战场中进入本战场时已完成的
        List<int> newPassId = NavalBattleRecordMgr.Inst.NewPassedSubtaskInBattlefield; //本次游戏完成的新子任务

        // The loop appends exactly one item per subtask ID, whether that subtask is passed or not.
        for (int i = 1; i <= levBean.SubtaskCnt; i++)
        {
            NavalBattleSubtaskStatusItem uiData = new NavalBattleSubtaskStatusItem();


            string taskTxt = DataMgrSingleton<NavalBattleDramaTxtMgr>.Inst.GetSubtaskTxt(missionId, levId, i);   //这个是子任务的文本介绍
            // For example, "1:Sink the ships" splits into the index "1" and the intro "Sink the
            // ships". Only the first two segments are used, so any text after a second colon is
            // dropped.
            string[] taskTxtSegments = taskTxt.Split(':');   //前是任务序号，后面是文本

            if (taskTxtSegments.Length < 2)
            {
                // If the text has no ASCII colon, the full-width colon is tried next. If that also
                // fails, a generated "Object i" label is used as the index and the whole text
                // becomes the intro.
                taskTxtSegments = taskTxt.Split('：');
                if (taskTxtSegments.Length < 2)
                {
                    taskTxtSegments = new string[] { "Object " + i, taskTxt };
                }
            }

            bool passed = passId.Contains(i);
            // passed covers earlier and current completions, while isNew covers only completions
            // from this game.
            var isNew = newPassId.Contains(i);
            uiData.IsPassed = passed;
            uiData.SubtaskIndex = taskTxtSegments[0];
            uiData.SubtaskIntro = taskTxtSegments[1];
            uiData.IsNew = isNew;
            uiData.StarIcon = passed ? "Star_object_active" : "Star_object";
            uiData.BackgroundColor = passed ? completedColor : uncompletedColor;
            // Only newly passed subtasks get reward text and an icon; all other items leave those
            // fields unset.
            if (uiData.IsNew)
            {
                NavalBattleRewardBean subtaskReward = DataMgrSingleton<NavalBattleDataMgr>.Inst.GetNavalBattleRewardBean(missionId, levId, i);
                NavalBattleTaskReward majorReward = subtaskReward.GetMajorReward();
                // A reward amount of 50 displays as "+50".
                uiData.RewardAmount = "+" + majorReward.rewardAmount;
                // Reward types not listed here leave RewardIcon unset.
                switch (majorReward.rewardType)
                {
                    case NavalBattleTaskRewardType.exp:
                        uiData.RewardIcon = "Boost_XP_active";
                        break;
                    case NavalBattleTaskRewardType.gold:
                        uiData.RewardIcon = "Icon_gold";
                        break;
                    case NavalBattleTaskRewardType.powerCrystal:
                        uiData.RewardIcon = "Energy_crystal";
                        break;
                    case NavalBattleTaskRewardType.powerFragment:
                        uiData.RewardIcon = "Energy_shard";
                        break;
                    case NavalBattleTaskRewardType.powerShard:
                        uiData.RewardIcon = "Energy_fragment";
                        break;
                }
            }

            rootDataModel.SubtaskStatus.Add(uiData);
        }

        // The coroutine is started by name, and TestPlay starts it the same way.
        StartCoroutine("TweenStar");
    }




    private IEnumerator TweenStar()
    {
        float nowTime = Time.realtimeSinceStartup;
        // This loop yields once per frame until the real-time delay has elapsed.
        while (Time.realtimeSinceStartup - nowTime < starTweenDelay)
        {
            yield return null;
        }

        for (int i = 0; i < rootDataModel.SubtaskStatus.Count; i++)
        {
            NavalBattleSubtaskStatusItem taskUIItem = rootDataModel.SubtaskStatus.GetItem(i);
            if (taskUIItem.IsPassed)
            {
                // Writing false before true means a view bound to this value sees a fresh
                // false-to-true change, even if the value was already true.
                taskUIItem.TweenMsg = false;
                taskUIItem.TweenMsg = true;

                UnitsAudioHelper.PlayeUIClip("RewardAnim");
            }

            // The interval follows every item, passed or not. With a delay of 0.1 and an interval
            // of 0.35, the first three stars would start at about 0.1, 0.45 and 0.8 seconds.
            nowTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - nowTime < starTweenInterval)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// This adds an Inspector context menu entry that replays the star sequence.
    /// </summary>
    [ContextMenu("TestPlay")]
    private void TestPlay()
    {
        StartCoroutine("TweenStar");
    }

    public void OnTapMenu()
    {
        MyDebug.Debug.Log("OnTapMenu");
        Utils.LoadLevel("Level2_3D");
    }
}
/// <summary>
/// One row of the subtask list. TweenMsg serves as the trigger that TweenStar toggles to start the
/// row's star animation.
/// </summary>
public class NavalBattleSubtaskStatusItem : Context
{
    private readonly Property<string> _privateStarIconProperty = new Property<string>();
    private readonly Property<string> _privateSubtaskIntroProperty = new Property<string>();
    private readonly Property<string> _privateSubtaskIndexProperty = new Property<string>();
    private readonly Property<bool> _privateIsNewProperty = new Property<bool>();
    private readonly Property<bool> _privateIsPassedProperty = new Property<bool>();
    private readonly Property<string> _privateRewardAmountProperty = new Property<string>();
    private readonly Property<string> _privateRewardIconProperty = new Property<string>();
    private readonly Property<Color> _privateBackgroundColorProperty = new Property<Color>();
    private readonly Property<bool> _privateTweenMsgProperty = new Property<bool>();

    public Property<string> StarIconProperty
    {
        get
        {
            return _privateStarIconProperty;
        }
    }

    public string StarIcon
    {
        get { return StarIconProperty.GetValue(); }
        set { StarIconProperty.SetValue(value); }
    }

    public Property<string> SubtaskIntroProperty
    {
        get
        {
            return _privateSubtaskIntroProperty;
        }
    }

    public string SubtaskIntro
    {
        get { return SubtaskIntroProperty.GetValue(); }
        set { SubtaskIntroProperty.SetValue(value); }
    }

    public Property<string> SubtaskIndexProperty
    {
        get
        {
            return _privateSubtaskIndexProperty;
        }
    }

    public string SubtaskIndex
    {
        get { return SubtaskIndexProperty.GetValue(); }
        set { SubtaskIndexProperty.SetValue(value); }
    }

    public Property<bool> IsNewProperty
    {
        get
        {
            return _privateIsNewProperty;
        }
    }

    public bool IsNew
    {
        get { return IsNewProperty.GetValue(); }
        set { IsNewProperty.SetValue(value); }
    }

    public Property<bool> IsPassedProperty
    {
        get
        {
            return _privateIsPassedProperty;
        }
    }

    public bool IsPassed
    {
        get { return IsPassedProperty.GetValue(); }
        set { IsPassedProperty.SetValue(value); }
    }

    public Property<string> RewardAmountProperty
    {
        get
        {
            return _privateRewardAmountProperty;
        }
    }

    public string RewardAmount
    {
        get { return RewardAmountProperty.GetValue(); }
        set { RewardAmountProperty.SetValue(value); }
    }

    public Property<string> RewardIconProperty
    {
        get
        {
            return _privateRewardIconProperty;
        }
    }

    public string RewardIcon
    {
        get { return RewardIconProperty.GetValue(); }
        set { RewardIconProperty.SetValue(value); }
    }

    public Property<Color> BackgroundColorProperty
    {
        get
        {
            return _privateBackgroundColorProperty;
        }
    }

    public Color BackgroundColor
    {
        get { return BackgroundColorProperty.GetValue(); }
        set { BackgroundColorProperty.SetValue(value); }
    }

    public Property<bool> TweenMsgProperty
    {
        get
        {
            return _privateTweenMsgProperty;
        }
    }

    public bool TweenMsg
    {
        get { return TweenMsgProperty.GetValue(); }
        set { TweenMsgProperty.SetValue(value); }
    }
}//任务列表的单个子任务项
