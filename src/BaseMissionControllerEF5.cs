/*
 * Shared base for EF5 missions: MissionStart reads the chosen category's restraints, which can
 * start a fight timer and grant unlimited revivals, and Update ends the fight when that timer runs
 * out. Subclasses fill targetStatus during play and call IsAchieveAllMissionTarget,
 * MissionCompleted or MissionFailed. Both end paths go through Finish, which clears isFighting so
 * that later end calls return early.
 */
using UnityEngine;
using UnityEngine.UI;
using MyDebug;

/// <summary>
/// Progress counters compared against the category's target list; the numeric fields are minimum
/// thresholds and the booleans must be true.
/// </summary>
public class MissionTargetStatus  
{
    public int PassWave;
    public int KillsPlaneTimes;
    public bool Survival;
    public bool WinDuel;
    public int DestroyTanks;
}

/// <summary> EF5任务中，任务的公共基类 </summary>
public class BaseMissionControllerEF5 : BaseMissionController
{
    /// <summary>
    /// Set in MissionStart from the pre-game selection; IsAchieveAllMissionTarget reads it, so it
    /// must not run before MissionStart.
    /// </summary>
    protected MissionCategoryItem categoryItem;
    /// <summary> 记录当前战斗的完成任务的目标情况 </summary>
    protected MissionTargetStatus targetStatus = new MissionTargetStatus();

    /// <summary> 复活次数 </summary>
    protected int revivalTimes;
    /// <summary> 是否需要限制时间 </summary>
    private bool timeLimit;

    protected override void MissionStart()
    {
        base.MissionStart();

        categoryItem = MonoSingleton<BeforeGameInfo>.inst.MCategoryItem;

        foreach (var item in categoryItem.restraintList)
        {
            switch (item.restraintType)
            {
                case MissionRestraintType.Armor:
                    break;
                case MissionRestraintType.Energy:
                    break;
                case MissionRestraintType.Cannon:
                    break;
                case MissionRestraintType.Missile:
                    break;
                case MissionRestraintType.Plane:
                    break;
                case MissionRestraintType.Revival:
                    // Only the exact string "1" enables revival, and then as effectively unlimited
                    // revivals; any other value leaves revivalTimes at its default of zero.
                    if (item.value == "1")
                    {
                        revivalTimes = int.MaxValue;
                    }
                    break;
                case MissionRestraintType.Time:
                    // Invariant culture makes "90.5" parse the same under any device locale; a
                    // malformed value throws and aborts the rest of MissionStart.
                    var time = float.Parse(item.value, System.Globalization.CultureInfo.InvariantCulture);
                    FightTimeMgr.Inst.Timing(time);
                    timeLimit = true;
                    break;
            }
        }
    }

    protected virtual void Update()
    {
        // Without a Time restraint, timeLimit stays false and the timer is never checked.
        if (timeLimit &&FightTimeMgr.Inst.IsTimeOut())
        {
            Timeout();
        }
    }

    protected bool IsAchieveAllMissionTarget()
    {
        // Starts true and can only be cleared, so every listed target must hold; an empty target
        // list counts as achieved, and unlisted target types are ignored. Example: a PassWave
        // target with param 5 fails while targetStatus.PassWave is 4.
        bool flag = true;

        for (int i = 0; i < categoryItem.targetList.Count; i++)
        {
            MissionTargetItem target = categoryItem.targetList[i];
            int value = target.param;
            switch (target.targetType)
            {
                case MissionTargetType.DestroyTanks:
                    if (targetStatus.DestroyTanks < value)
                    {
                        flag = false;
                    }
                    break;
                case MissionTargetType.KillsPlaneTimes:
                    if (targetStatus.KillsPlaneTimes < value)
                    {
                        flag = false;
                    }
                    break;
                case MissionTargetType.PassWave:
                    if (targetStatus.PassWave < value)
                    {
                        flag = false;
                    }
                    break;
                case MissionTargetType.Survival:
                    if (!targetStatus.Survival)
                    {
                        flag = false;
                    }
                    break;
                case MissionTargetType.WinDuel:
                    if (!targetStatus.WinDuel)
                    {
                        flag = false;
                    }
                    break;
            }
        }
        return flag;
    }

    /// <summary>
    /// 超时。
    /// </summary>
    private void Timeout()
    {
        if (isFighting == false)
        {
            return;
        }

        // Lasting until the time limit counts as surviving, so a Survival target is met before the
        // check; other targets still apply, e.g. DestroyTanks 3 with only 2 tanks destroyed still
        // fails.
        targetStatus.Survival = true;
        if (IsAchieveAllMissionTarget())
        {
            MissionCompleted();
        }
        else
        {
            MissionFailed();
        }
    }

    protected void MissionCompleted()
    {
        if (isFighting == false)
        {
            return;
        }

        battleMgr.MissionComplete();

        Finish();
    }

    protected void MissionFailed()
    {
        if (isFighting == false)
        {
            return;
        }

        battleMgr.GameFailed();
        Finish();
    }

    private void Finish()
    {
        // Clearing isFighting first makes the guards in Timeout, MissionCompleted and
        // MissionFailed reject further end calls; CancelInvoke and StopAllCoroutines drop pending
        // scheduled work, and disabling the component stops Update from firing Timeout again.
        isFighting = false;
        CancelInvoke();
        StopAllCoroutines();
        battleMgr.PostGameResult();
        enabled = false;
    }
}
