/*
 * Declares bindable data contexts for a mission result page, plus the page that uses them.
 * UIMissionTaskStatus holds a single bindable text value. MissionGameOverPageMode adds a victory
 * flag, a mode name and a task collection to the reward model, and forwards hangar taps to a
 * delegate. MissionGameOverPage creates that model in Awake, points the delegate at its own
 * handler and binds the view. On creation it sets the title and starts the base grid refresh.
 */
using UnityEngine;
using EZData;
using CYBEVIO;

public class UIMissionTaskStatus : Context
{
    private readonly Property<string> _privateTaskTargetProperty = new Property<string>();

    public Property<string> TaskTargetProperty
    {
        get
        {
            return _privateTaskTargetProperty;
        }
    }

    public string TaskTarget
    {
        get { return TaskTargetProperty.GetValue(); }
        set { TaskTargetProperty.SetValue(value); }
    }
}

public class MissionGameOverPageMode : BaseRewardModel
{
    private readonly Property<bool> _privateIsVictoryProperty = new Property<bool>();
    private readonly Property<string> _privateGameModeNameProperty = new Property<string>();
    private readonly Collection<UIMissionTaskStatus> _privateTaskStatus = new Collection<UIMissionTaskStatus>(false);

    public Property<bool> IsVictoryProperty
    {
        get
        {
            return _privateIsVictoryProperty;
        }
    }

    public bool IsVictory
    {
        get { return IsVictoryProperty.GetValue(); }
        set { IsVictoryProperty.SetValue(value); }
    }

    public Property<string> GameModeNameProperty
    {
        get
        {
            return _privateGameModeNameProperty;
        }
    }

    public string GameModeName
    {
        get { return GameModeNameProperty.GetValue(); }
        set { GameModeNameProperty.SetValue(value); }
    }

    public Collection<UIMissionTaskStatus> TaskStatus
    {
        get
        {
            return _privateTaskStatus;
        }
    }

    /// <summary>
    /// The page sets this in Awake, and OnTapHangar invokes it.
    /// </summary>
    public System.Action TapHangarEvt;
    public System.Action TapPlayAgainEvt;
    public void OnTapHangar()
    {
        // If no handler has been assigned yet, a tap does nothing.
        if (this.TapHangarEvt != null)
        {
            this.TapHangarEvt();
        }
    }
}


public class MissionGameOverPage : BaseGameOverPage
{
    private MissionGameOverPageMode rootDataModel;

    private void Awake()
    {
        rootDataModel = new MissionGameOverPageMode();

        // The delegate must be wired before the view is bound, so that a tap routed through the
        // model already reaches this page.
        rootDataModel.TapHangarEvt = OnTapHangarEvt;
        View.SetContext(rootDataModel);
    }

    public override void OnCreate(PageData data)
    {
        RefreshPage();
        StartCoroutine(RefreshGrid(rootDataModel));
    }

    private void RefreshPage()
    {
        rootDataModel.Title = "任务模式标题";
    }

    private void OnTapHangarEvt()
    {
        pageAnim.CancelPlay();
        // This handler loads the level directly instead of using the base BackToHangar coroutine.
        Utils.LoadLevel("Level2_3D");
    }
}
