/*
 * Plain data holder placing one unit of a given type and level at a position and rotation within a
 * game mode's level and stage, with rotation starting as identity.
 */
using UnityEngine;

public class BattlefieldUnitCoord {
    public GameModes gameMode;    // 游戏模式
    public int level; // 关卡
    public int stage; // 章节
    public SpecificType unitType; // 单位类型
    public int unitLev; // 单位等级
    public Vector3 position; // 位置
    public Quaternion rotation = Quaternion.identity; // 旋转

    public override string ToString() {
        return string.Format("[CareerUnitCoord: gameMode={0}, level={1}, stage={2}, unitType={3}, unitLev={4}, position={5}, rotation={6}]",
            new object[] { gameMode, level, stage, unitType, unitLev, position, rotation});
    }
}
