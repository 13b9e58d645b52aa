/*
 * Base map marker holding a building type and position id, with a text form for logging.
 */
using System;

/// <summary>
/// 地图标记, 一个最小功能类
/// </summary>
public class MapBuilding
{
    public MapBuildingType buildingType; //建筑物类型
    public String posId; //建筑物位置编号

    public MapBuilding()
    {
    }

    override public String ToString()
    {
        return String.Format("[MapBuilding: buildingType={0}, posId={1}]", buildingType, posId);
    }
}
