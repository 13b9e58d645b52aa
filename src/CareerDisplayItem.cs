/*
 * Holds the display settings for one career mission, keyed by game mode plus mission ID.
 * CareerTaskMgr builds these from the careerDisplay XML and looks them up by that pair. Every
 * value is set once in the constructor and exposed only through read-only getters.
 */
using UnityEngine;

/// <summary>
/// 生涯关卡UI展示配置
/// </summary>
public class CareerDisplayItem 
{
    private GameModes mType;
    private int missionID;
    private CareerDisplayType dType;
    private string para;
    private string terrain;
    private string missionIcon;

    /// <summary>
    /// Arguments are stored as given and none are checked, so a null string comes back unchanged
    /// from its getter.
    /// </summary>
    public CareerDisplayItem(GameModes mType,int missionID,CareerDisplayType dType,string para,string terrain,string missionIcon)
    {
        this.mType = mType;
        this.missionID = missionID;
        this.dType = dType;
        this.para = para;
        this.terrain = terrain;
        this.missionIcon = missionIcon;
    }

    /// <summary>
    /// 任务模式
    /// </summary>
    public GameModes MType
    {
        get { return mType; }
    }

    /// <summary>
    /// 关卡ID
    /// </summary>
    public int MissionID
    {
        get { return missionID; }
    }
    /// <summary>
    /// 展示类型
    /// </summary>
    public CareerDisplayType DType
    {
        get { return dType; }
    }
    /// <summary>
    /// 当展示类型为profile GotoProfile获取的时候对应的数据表ID
    /// 当展示类型为profile Button内嵌入按钮Hud特效内容为对应HUD上的按钮类型
    /// </summary>
    public string Para
    {
        get { return para; }
    }
    /// <summary>
    /// 三角洲 = 0 冰岛 =1
    /// </summary>
    public string Terrain
    {
        // Kept as the raw attribute string; callers compare or parse it themselves.
        get { return terrain; }
    }
    /// <summary>
    /// 任务的图标在图集中的名称
    /// </summary>
    public string MissionIcon
    {
        get { return missionIcon; }
    }

    public override string ToString()
    {
        // Lists every field in declaration order, for logging.
        return string.Format("[CareerDisplayItem: mType={0}, missionID={1}, dType={2}, para={3}, terrain={4}, missionIcon={5}]", mType, missionID, dType, para, terrain, missionIcon);
    }
}
