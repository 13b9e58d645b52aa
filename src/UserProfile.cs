// 玩家档案 (内存中): 由服务器的 userprofile 记录填入; 等级与经验进度由经验算出
public class UserProfile : Singleton<UserProfile>
{
    public int id;
    public ServerRegion region;
    public string UserAlias = string.Empty;
    public string UserAvatar = string.Empty;
    public string PlayerTag = string.Empty;
    public int Exp;
    public int Gold;
    public int Diamond;
    public int VSPoint;
    public int TeamId;
    public int SharedPlane;
    public string FacebookId = string.Empty;
    public string SocialUserId = string.Empty;
    public int Linked;
    public int ADShow;
    public string MarketPurchaseEquip = string.Empty;

    /// <summary>
    /// Level and ExpProgress are computed from Exp on every read; the level itself is never stored.
    /// </summary>
    public int Level { get { return DataMgrSingleton<ExpDataMgr>.Inst.GetLevel(Exp); } }
    public float ExpProgress { get { return DataMgrSingleton<ExpDataMgr>.Inst.CalcLevelProgress(Exp); } }

    public bool IsMe(int id, ServerRegion region)
    {
        // A player matches only when both the id and the region agree; the same id in another
        // region is a different player.
        return id == this.id && region == this.region;
    }

    public void IncreaseMoney(Cost cost)
    {
        // CostHelper performs the update; this method only reads the cost's type and value.
        CostHelper.IncreaseMoney(cost.CostType, cost.CostValue);
    }

    // 战前快照: Premium 状态, 已有飞机, 武器消耗清零
    public void TakeSnapshot()
    {
        PremiumRecordMgr.Inst.TakeSnapshoot();
        FightStatusDataMgr.TakeSnapshot();
        WeaponRecordHelper.TakeSnapshot();
    }
}
