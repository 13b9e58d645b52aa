/*
 * Makes a unit lockable. Awake adds a MissileTarget and lock calls are forwarded to it;
 * destruction is broadcast so lockers can drop this object, and a player-destroyed event unlocks
 * it.
 */
using UnityEngine;

public class MissileTargetManager : MonoBehaviour
{
    public TargetType targetType;
    /// <summary>
    /// Shrinks the lock range: the distance limit becomes lockDistance × (1 − this value).
    /// </summary>
    public float interferMLockRng;
    /// <summary>
    /// Lengthens the lock time: it becomes lockTime × (1 + this value).
    /// </summary>
    public float interferMLockSpd;
    MissileTarget myTargets;

    void Awake()
    {
        myTargets = gameObject.AddComponent<MissileTarget>();
        Messenger.AddListener("PlayerDestroy", OnPlayerDestroy);
    }

    void OnDestroy()
    {
        Messenger<MissileTargetManager>.Broadcast("MissileTargetManagerDestroy", this);
        Messenger.RemoveListener("PlayerDestroy", OnPlayerDestroy);
    }

    public bool CanBeLockedBy(TargetType attackerCareType)
    {
        return TargetLockerManager.IsMatchTarget(targetType, attackerCareType);
    }

    public LockState GetLockState()
    {
        return myTargets.lockState;
    }

    public void BeLocking(float distance, float time)
    {
        myTargets.BeLocking(distance, time);
    }

    public void UnLocked()
    {
        myTargets.UnLocked();
    }

    private void OnPlayerDestroy()
    {
        UnLocked();
    }
}
