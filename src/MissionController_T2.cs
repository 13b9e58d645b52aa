/*
 * Wave-survival mission that reads its wave table from AiUnitMgr_T2.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionController_T2 : MissionController_T1
{
    protected override void InitAiUnitsData()
    {
        dataContainer = AiUnitMgr_T2.Inst.DataContainer;
    }
}
