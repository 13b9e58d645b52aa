/*
 * Each frame, tracks at most the single global target chosen by the player's plane, holding it in
 * either the locking list or the locked list. SearchTargets unlocks everything when there is no
 * target or the target cannot be locked, and unlocks any other listed unit. An UNLOCKED target of
 * a matching type starts locking. A target already LOCKED by its own timer is moved into the
 * locked list, so the switch shows up on the first search after the timer fires.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
[Serializable]
public class TargetLocker
{
    TargetType careTargetType;

    TargetLockerManager lockerManager;

    Transform globalTarget;

    /// <summary>
    /// A unit appears in at most one of these two lists; SetLocked, SetLocking and SetUnlock each
    /// remove it from the other list.
    /// </summary>
    private List<MissileTargetManager> lockedTargetLists = new List<MissileTargetManager>();
    private List<MissileTargetManager> lockingTargetLists = new List<MissileTargetManager>();
    float lockTime = 1.0f;

    public TargetLocker(TargetLockerManager lockerManager, TargetType eType, float lockTime)
    {
        SetPara(lockerManager, eType, lockTime);
    }

    public void SetPara(TargetLockerManager lockerManager, TargetType eType, float lockTime)
    {
        careTargetType = eType;
        this.lockTime = lockTime;
        this.lockerManager = lockerManager;
        AllUnlock();
    }

    public void SearchTargets()
    {
        globalTarget = lockerManager.playerPlaneAction.AirMissileGlobalTarget;

        if (globalTarget == null)
        {
            AllUnlock();
            return;
        }

        MissileTargetManager mTarget = globalTarget.GetComponent<MissileTargetManager>();

        // A target without MissileTargetManager leaves the lists as they are.
        if(mTarget == null)
        {
            return;
        }

        if (!lockerManager.Canlock(globalTarget, mTarget, careTargetType))
        {
            AllUnlock();
            return;
        }

        // Copied first because SetUnlock removes entries from the lists being walked.
        List<MissileTargetManager> mTargets = new List<MissileTargetManager>(4);
        mTargets.AddRange(lockedTargetLists);
        mTargets.AddRange(lockingTargetLists);

        foreach (var t in mTargets)
        {
            if (t.transform != globalTarget)
            {
                SetUnlock(t);
            }
        }

        if (!lockedTargetLists.Contains(mTarget))
        {
            // A target still LOCKING matches neither branch and is left to finish its timer.
            if (mTarget.GetLockState() == LockState.UNLOCKED && mTarget.CanBeLockedBy(careTargetType))
            {
                SetLocking(mTarget, lockerManager.GetDistance(globalTarget));
            }
            else if (mTarget.GetLockState() == LockState.LOCKED)
            {
                SetLocked(mTarget);
            }
        }
       
    }

    public void AllUnlock()
    {
        // Walks backward because SetUnlock removes from the same list.
        for (int i = lockedTargetLists.Count - 1; i >= 0; i--)
        {
            MissileTargetManager mTarget = lockedTargetLists[i];
            SetUnlock(mTarget);
        }
        for (int i = lockingTargetLists.Count - 1; i >= 0; i--)
        {
            MissileTargetManager mTarget = lockingTargetLists[i];
            SetUnlock(mTarget);
        }
        lockedTargetLists.Clear();
        lockingTargetLists.Clear();
    }


    /// <summary>
    /// 当目标被摧毁时，从锁定列表中移除
    /// </summary>
    /// <param name="targetManager"></param>
    public void NotifyDestroy(MissileTargetManager targetManager)
    {
        // Only removes the entry; UnLocked is not called on the destroyed unit.
        if (lockedTargetLists.Contains(targetManager))
        {
            lockedTargetLists.Remove(targetManager);
        }
        if (lockingTargetLists.Contains(targetManager))
        {
            lockingTargetLists.Remove(targetManager);
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy.
    /// </summary>
    public List<MissileTargetManager> GetTargets()
    {
        return lockedTargetLists;
    }

    public Transform GetFirstLockedTargetTrans()
    {
        if (lockedTargetLists.Count > 0)
        {
            return lockedTargetLists[0].transform;
        }

        return null;
    }

    void SetLocked(MissileTargetManager tgt)
    {
        if (lockingTargetLists.Contains(tgt))
        {
            lockingTargetLists.Remove(tgt);
        }
        if (!lockedTargetLists.Contains(tgt))
        {
            lockedTargetLists.Add(tgt);
        }
    }

    void SetLocking(MissileTargetManager tgt, float distacne)
    {
        // Example: lockTime 1 and interferMLockSpd 0.5 give a 1.5-second lock.
        float tempTime = lockTime * (1 + tgt.interferMLockSpd);
        tgt.BeLocking(distacne, tempTime);
        if (!lockingTargetLists.Contains(tgt))
        {
            lockingTargetLists.Add(tgt);
        }

        if (lockedTargetLists.Contains(tgt))
        {
            lockedTargetLists.Remove(tgt);
        }
    }

    void SetUnlock(MissileTargetManager tgt)
    {
        tgt.UnLocked();

        if (lockingTargetLists.Contains(tgt))
        {
            lockingTargetLists.Remove(tgt);
        }
        if (lockedTargetLists.Contains(tgt))
        {
            lockedTargetLists.Remove(tgt);
        }
    }
}
