/*
 * Wave-survival mission that reads its wave table from AiUnitMgr_T5.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionController_T5 : MissionController_T1
{
    protected override void InitAiUnitsData()
    {
        dataContainer = AiUnitMgr_T5.Inst.DataContainer;
    }
}
