/*
 * Variant of MissionController_T9 that picks its AI unit by the category's secIdx and repeats the
 * notifier's display-time updates.
 */
using UnityEngine;
using UnityEngine.UI;
using MyDebug;

public class MissionController_T10 : MissionController_T9
{
    protected override void InitAiUnitsData()
    {
        aiUnit = AiUnitMgr_T10.Inst.GetAiUnit(categoryItem.secIdx);
    }

    protected override void MissionStart()
    {
        base.MissionStart();
        MonoSingleton<BattlefieldMsgNotifier>.inst.RepeatUpdateDisplayTime();
    }
}
