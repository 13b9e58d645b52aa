/*
 * Keeps the lock state of one unit. BeLocking marks it LOCKING and schedules BeLockedByMis after
 * the given time, which marks it LOCKED; UnLocked cancels any pending call and marks it UNLOCKED.
 * Each step is mirrored on the unit's TargetRect, which Init fetches lazily.
 */
using UnityEngine;

public class MissileTarget : MonoBehaviour
{
    public LockState lockState;

    public GameObject targetRectTran;
    TargetRect targetRect;

    void Init()
    {
        if (targetRect != null)
        {
            return;
        }
        targetRect = transform.GetComponent<UnitManager>().unitAction.targetRect;
    }

    public void BeLockedByMis()
    {
        Init();
        CancelInvoke();
        lockState = LockState.LOCKED;
        targetRect.Locked();
    }

    public void BeLocking(float distance, float time) //目标正在被导弹锁定
    {
        Init();
        lockState = LockState.LOCKING;
        Invoke("BeLockedByMis", time);
        targetRect.Locking(distance, time);
    }

    public void UnLocked()
    {
        Init();
        if (transform == null)
        {
            return;
        }
        CancelInvoke();
        lockState = LockState.UNLOCKED;
        targetRect.UnLock();
    }
}
