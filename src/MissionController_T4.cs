/*
 * Wave-survival mission that reads its wave table from AiUnitMgr_T4.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionController_T4 : MissionController_T1
{
    protected override void InitAiUnitsData()
    {
        dataContainer = AiUnitMgr_T4.Inst.DataContainer;
    }
}
