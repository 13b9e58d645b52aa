/*
 * Fills the career game-over screen from the career task status manager. Awake builds the bound
 * data model and wires its hangar and play-again tap callbacks to this page. OnCreate then copies
 * the victory flag, the game mode and one row per task into that model, and starts the grid
 * refresh coroutine on it. Awake must run before OnCreate, since OnCreate writes into the model
 * that Awake creates.
 */
using System.Collections.Generic;
using MyDebug;
using UnityEngine;


/// <summary>
/// 生涯胜利页.
/// </summary>
public class CareerGameOverPage : BaseGameOverPage
{
    private CareerGameOverPageMode rootDataModel;

    private void Awake()
    {
        rootDataModel = new CareerGameOverPageMode();
        rootDataModel.TapHangarEvt = OnTapHangarEvt;
        rootDataModel.TapPlayAgainEvt = OnTapPlayAgainEvt;
        View.SetContext(rootDataModel);
    }

    public override void OnCreate(PageData data)
    {
        RefreshPage();
        StartCoroutine(RefreshGrid(rootDataModel));
    }

    private void RefreshPage()
    {
        rootDataModel.GameModeName = MonoSingleton<BeforeGameInfo>.inst.GameMode.ToString();
        rootDataModel.IsVictory = Singleton<CareerTaskStatusMgr>.inst.IsVictory;
        // Victory and defeat only change the title text, and the defeat title is wrapped in a
        // colour markup tag.
        if (rootDataModel.IsVictory)
            rootDataModel.Title = "胜利";
        else
            rootDataModel.Title = "[FF8869]失败[-]";

        List<CareerTaskStatus> list = Singleton<CareerTaskStatusMgr>.inst.TaskStatus;
        for (int i = 0; i < list.Count; i++)
        {
            CareerTaskStatus status = list[i];
            UICareerTaskStatus model = new UICareerTaskStatus();
            rootDataModel.TaskStatus.Add(model);

            string desc = string.Empty;
            switch (status.eval)
            {
                case CareerTaskEval.Vic:
                    desc = "取得胜利";
                    break;

                default:
                    desc = status.eval + "  >> " + status.evalParam;
                    break;
            }
            model.TaskTarget = desc;
            model.IsPassed = status.completed;
            model.NewHint = status.isNew ? "New!" : string.Empty;
            model.StarIcon = status.completed ? "Star_Career" : "Star_Career_Gray";

            int bonus = 0;
            // A bonus shows only for a task that is newly completed and has a one-off reward. For
            // example, isNew with a CostValue of 50 gives "+50" and the gold icon, while the same
            // task seen again, or a reward of 0, sets HasBonus to false.
            if (status.isNew && null != status.oneOffReward)
                bonus = status.oneOffReward.CostValue;

            if (bonus > 0)
            {
                model.HasBonus = true;
                model.BonusAmount = "+" + bonus;
                model.BonusIcon = "Icon_gold";
            }
            else
                model.HasBonus = false;
        }
    }

    private void OnTapHangarEvt()
    {
        pageAnim.CancelPlay();
        CYBEVIO.Utils.LoadLevel("Level2_3D");        
    }

    private void OnTapPlayAgainEvt()
    {
        MyDebug.Debug.LogWarning("能否重玩还需要逻辑控制.");
    }
}
