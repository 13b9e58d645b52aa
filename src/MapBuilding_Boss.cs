/*
 * Map marker for a boss whose state is 1 while active and 2 once captured; position ids starting
 * with "bx" mark bosses that are not common.
 */
using System;

/// <summary>
/// Boss类型地图标记
/// </summary>
public class MapBuilding_Boss : MapBuilding_Common
{
    public int state; //BOSS状态
    public CostType resourceType; //BOSS HP消耗的资源类型
    public double updateStateTime; //客户端更新state的时间
    public double lastCollectTime; //上次收集矿石时间

    public const int BOSS_STATE_ACTIVE = 1;
    public const int BOSS_STATE_CAPTURE = 2;

    public MapBuilding_Boss()
    {
    }

    /// <summary>
    /// 是否是普通Boss
    /// </summary>
    public bool IsCommonBoss
    {
        get
        {
            if (posId.StartsWith("bx"))
                return false;
            return true;
        }
    }

    /// <summary>
    /// 是否被玩家攻下
    /// </summary>
    public bool IsCaptured
    {
        get
        {
            // Any state other than 2, including the default 0, reads as not captured; the setter
            // only ever writes 1 or 2.
            if (state == MapBuilding_Boss.BOSS_STATE_CAPTURE)
                return true;
            return false;
        }
        set
        {
            if (value)
                state = MapBuilding_Boss.BOSS_STATE_CAPTURE;
            else
                state = MapBuilding_Boss.BOSS_STATE_ACTIVE;
        }
    }
}
