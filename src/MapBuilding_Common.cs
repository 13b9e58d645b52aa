/*
 * Map marker that adds a game mode and a match level to the base marker and its text form.
 */
using System;

/// <summary>
/// 通用地图标记
/// </summary>
public class MapBuilding_Common : MapBuilding
{
    public GameModes gameMode; //游戏模式
    public int matchLevel; //要启动的匹配规则

    public MapBuilding_Common()
    {
    }

    override public String ToString()
    {
        return base.ToString() + String.Format("[MapBuilding_Normal: gameMode={0}, matchLevel={1}]", gameMode, matchLevel);
    }
}
