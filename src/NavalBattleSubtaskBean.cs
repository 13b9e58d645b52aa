/*
 * Holds one naval battle subtask in public fields: its type and numeric argument, the enemy
 * planes' model, level and count, enemy battery levels, and string lists for player and enemy
 * placement and warships.
 */
using UnityEngine;
using System.Collections.Generic;

public class NavalBattleSubtaskBean
{
    public int id;
    public NavalBattleSubtaskType taskType;
    public float taskArg;

    public int enemyPlaneModel;//敌方飞机信息
    public int enemyPlaneLev;
    public int enemyPlaneAmt;

    public int enemyCannonBatteryLev;
    public int enemyMissileBatteryLev;

    public List<string> playerCoordList;
    public List<string> enemyPlaneCoordList;
    public List<string> enemyWarshipList;
    public List<string> enemyWarshipCoordList;

    /// <summary>
    /// Assigns nothing, so all four lists stay null until something sets them.
    /// </summary>
    public NavalBattleSubtaskBean ()
    {
    }

    public override string ToString ()
    {
        // Each list is serialized with MiniJSON so the whole object prints on one line.
        return string.Format ("[NavalBattleSubtaskBean: id={0}, taskType={1}, taskArg={2}, enemyPlaneModel={3}, enemyPlaneLev={4}, enemyPlaneAmt={5}, enemyCannonBatteryLev={6}, enemyMissileBatteryLev={7}, playerCoordList={8}, enemyPlaneCoordList={9}, enemyWarshipList={10}, enemyWarshipCoordList={11}]", id, taskType, taskArg, enemyPlaneModel, enemyPlaneLev, enemyPlaneAmt, enemyCannonBatteryLev, enemyMissileBatteryLev, MiniJSON.Json.Serialize(playerCoordList), MiniJSON.Json.Serialize( enemyPlaneCoordList), MiniJSON.Json.Serialize(enemyWarshipList), MiniJSON.Json.Serialize(enemyWarshipCoordList));
    }
}
