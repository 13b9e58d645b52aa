/// <summary>
/// 决斗关卡: DuelData 的字段
/// </summary>
public class DuelDataMgr : MissionCfgMgr<DuelDataMgr, DuelData>
{
    protected override string FileName { get { return "duelData"; } }

    public DuelData GetDuelData(int id)
    {
        return GetMission(id);
    }
}
