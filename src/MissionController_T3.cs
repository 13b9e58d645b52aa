/*
 * Wave-survival mission that reads its wave table from AiUnitMgr_T3.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionController_T3 : MissionController_T1
{
    protected override void InitAiUnitsData()
    {
        dataContainer = AiUnitMgr_T3.Inst.DataContainer;
    }
}
