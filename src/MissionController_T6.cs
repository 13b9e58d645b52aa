/*
 * Wave-survival mission that reads its wave table from AiUnitMgr_T6.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionController_T6 : MissionController_T1
{
    protected override void InitAiUnitsData()
    {
        dataContainer = AiUnitMgr_T6.Inst.DataContainer;
    }
}
