/// <summary>
/// Answers whether features are unlocked for the current user level. Each limit property reads its
/// threshold from the UtilArgs data on every access. Each Is...Opened check compares UserProfile's
/// level against that threshold with &gt;=, so a feature opens at exactly its threshold: with a
/// limit of 10, level 10 is open and level 9 is not.
/// </summary>
public class GameFuncMgr
{
    /// <summary>
    /// Values are not cached, so reloaded UtilArgs data takes effect on the next check.
    /// </summary>
    public static int ChangeNameLimit
    {
        get
        {
            return DataMgrSingleton<UtilArgs>.Inst.UnlockChangeNameLimit;
        }
    }

    public static int ShopLimit
    {
        get { return DataMgrSingleton<UtilArgs>.Inst.UnlockShopLimit; }
    }

    public static int LabLimit
    {
        get { return DataMgrSingleton<UtilArgs>.Inst.UnlockLabLimit; }
    }

    public static int Pvp1Limit
    {
        get { return DataMgrSingleton<UtilArgs>.Inst.Unlock1v1; }
    }

    public static int Pvp2Limit
    {
        get { return DataMgrSingleton<UtilArgs>.Inst.Unlock2v2; }
    }

    public static int TeamLimit
    {
        get { return DataMgrSingleton<UtilArgs>.Inst.UnlockTeamLimit; }
    }

    public static int DailyTaskLimit
    {
        get { return DataMgrSingleton<UtilArgs>.Inst.UnlockDailyTaskLimit; }
    }
    /// <summary>
    /// 1v1是否在当前用户等级下开启
    /// </summary>
    public static bool IsPvp1Opened() { return UserProfile.inst.Level >= Pvp1Limit; }

    /// <summary>
    /// 2v2是否在当前用户等级下开启
    /// </summary>
    public static bool IsPvp2Opened() { return UserProfile.inst.Level >= Pvp2Limit; }

    /// <summary>
    /// 商店是否在当前用户等级下开启
    /// </summary>
    public static bool IsShopOpened() { return UserProfile.inst.Level >= ShopLimit; }

    /// <summary>
    /// 科技中心是否在当前用户等级下开启
    /// </summary>
    public static bool IsLabOpened() { return UserProfile.inst.Level >= LabLimit; }

    /// <summary>
    /// 军团是否在当前用户等级下开启
    /// </summary>
    public static bool IsTeamOpened() { return UserProfile.inst.Level >= TeamLimit; }

    /// <summary>
    /// 修改名称是否在当前用户等级下开启
    /// </summary>
    public static bool IsChangeNameOpened() { return UserProfile.inst.Level >= ChangeNameLimit; }

    /// <summary>
    /// Uses the daily task threshold the same way as the other checks.
    /// </summary>
    public static bool IsDailyTaskOpend() { return UserProfile.inst.Level >= DailyTaskLimit; }
}
