/// <summary>
/// 混战关卡: ScuffleData 的字段
/// </summary>
public class ScuffleDataMgr : MissionCfgMgr<ScuffleDataMgr, ScuffleData>
{
    protected override string FileName { get { return "scuffleData"; } }

    /// <summary>
    /// Returns the entry with this id through the base class's GetMission.
    /// </summary>
    public ScuffleData GetScuffleData(int id)
    {
        return GetMission(id);
    }
}
