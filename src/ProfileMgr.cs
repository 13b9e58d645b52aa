// 任务合集的玩家记录: 日常任务, 积分宝箱, 每日免费宝箱 (由服务器记录填入)
public static class ProfileMgr
{
    /// <summary>
    /// Readonly shared instances; RPCModelServer's CommonTask, ScoreChest and FreeChest records
    /// load into these same objects.
    /// </summary>
    public static readonly CommonTaskProfile CommonTaskProfile = new CommonTaskProfile();
    public static readonly ScoreChestProfile ScoreChestProfile = new ScoreChestProfile();
    public static readonly FreeChestProfile FreeChestProfile = new FreeChestProfile();

    // 服务器时区的今天 (yyyy-MM-dd)
    public static string Today
    {
        // No culture is passed, so ToString uses the current culture's calendar for this format.
        get { return MonoBehaviourSingleton<TimeManager>.inst.ZoomNow.ToString("yyyy-MM-dd"); }
    }
}
