/*
 * Holds one level of a naval battle mission as parsed by NavalBattleDataMgr. It keeps the scene
 * code, plane category, wingman bounds and subtask list, and finds a subtask by its configured id.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public class NavalBattleLevelBean
{
    public int level;
    public string sceneCode;
    public PlaneCategory planeCategory;
    /// <summary>
    /// 最大僚机数量
    /// </summary>
    public int maxWingmanAmt;

    /// <summary>
    /// 最小僚机数量
    /// </summary>
    public int minWingmanAmt;

    /// <summary>
    /// 子任务
    /// </summary>
    public List<NavalBattleSubtaskBean> subtaskList;

    public int SubtaskCnt
    {
        get { return subtaskList.Count; }
    }

    /// <summary>
    /// Matches on the subtask's id attribute, not its list position; returns null when none
    /// matches.
    /// </summary>
    public NavalBattleSubtaskBean GetSubtaskBean(int taskIdx)
    {
        return subtaskList.Where(item => item.id == taskIdx).FirstOrDefault();
    }

    public override string ToString()
    {
        return string.Format("[NavalBattleLevelBean: level={0}, sceneCode={1}, planeCategory={2}, maxWingmanAmt={3}, minWingmanAmt={4}, subtaskList={5}]", level, sceneCode, planeCategory, maxWingmanAmt,
         minWingmanAmt, Json.Serialize(subtaskList));
    }
}
