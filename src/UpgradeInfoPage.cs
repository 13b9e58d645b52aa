/// <summary>
/// Binds an UpgradeInfoMode to the view on Awake and, in InitPage, fills its localized title and
/// text and the reward derived from the player's VSPoint.
/// </summary>
public class UpgradeInfoPage : CommonPage
{
    private UpgradeInfoMode upgradeInfoMode;
    private void Awake()
    {
        upgradeInfoMode = new UpgradeInfoMode();
        View.SetContext(upgradeInfoMode);
    }
    public override void InitPage()
    {
        upgradeInfoMode.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UpgradeInfoTitle");
        upgradeInfoMode.UpgradeInfo = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UpgradeInfo");
        upgradeInfoMode.RewardNum = VSPointToDiamond(UserProfile.inst.VSPoint);
    }
    /// <summary>
    /// Thresholds are checked from the highest down and are inclusive: 12000 gives 500, 100 gives
    /// 50, 99 gives 25, and any negative value gives 0.
    /// </summary>
    private int VSPointToDiamond(int VSPoint)
    {
        if (VSPoint >= 50000)
        { return 1500;
           }
        if (VSPoint >= 30000)
        { return 1000; }
        if (VSPoint >= 20000)
        { return 700; }
        if (VSPoint >= 10000)
        { return 500; }
        if (VSPoint >= 5000)
        { return 300; }
        if (VSPoint >= 1000)
        { return 200; }
        if (VSPoint >= 500)
        { return 100; }
        if (VSPoint >= 100)
        { return 50; }
        if (VSPoint >= 0)
        { return 25; }
        { return 0; }
    }
}
