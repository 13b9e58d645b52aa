/// <summary>
/// Bindable model for the upgrade-info popup: an info text and a reward count shown to the player,
/// plus a receive action. ClickReceive sends the "ReceiveVSPointReward" request with no arguments,
/// so the displayed RewardNum is not passed along with it.
/// </summary>
public class UpgradeInfoMode : CommonModel
{
    public EZData.Property<string> UpgradeInfoProperty
    {
        get
        {
            return _privateUpgradeInfoProperty;
        }
    }
    public string UpgradeInfo
    {
        get
        {
            return UpgradeInfoProperty.GetValue();
        }
        set
        {
            UpgradeInfoProperty.SetValue(value);
        }
    }
    public EZData.Property<int> RewardNumProperty
    {
        get
        {
            return _privateRewardNumProperty;
        }
    }
    public int RewardNum
    {
        get
        {
            return RewardNumProperty.GetValue();
        }
        set
        {
            RewardNumProperty.SetValue(value);
        }
    }
    public void ClickReceive()
    {
        MonoSingleton<Client>.inst.Request("ReceiveVSPointReward");
    }
    private readonly EZData.Property<string> _privateUpgradeInfoProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privateRewardNumProperty = new EZData.Property<int>();
}
