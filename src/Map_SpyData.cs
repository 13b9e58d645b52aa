/*
 * Spy level record that adds an AI plane level and list plus the player's plane type and level,
 * all appended by ToString.
 */
using System.Collections.Generic;

public class Map_SpyData : Map_BasicLevelData {
    public int aiPlaneLev;
    public int playerPlaneLev;

    public string playerPlane;

    public List<string> aiPlaneList = new List<string>();

    public override string ToString() {
        return string.Format(base.ToString() + @"[Map_SpyData: aiPlaneLev={0}, aiPlaneList={1}, playerPlaneLev={2}, playerPlane={3}]"
            , aiPlaneLev, MiniJSON.Json.Serialize(aiPlaneList), playerPlaneLev, playerPlane);
    }
}
