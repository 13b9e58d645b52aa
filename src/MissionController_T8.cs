/*
 * Same duel mission as MissionController_T7, with AI unit data read from AiUnitMgr_T8.
 */
using UnityEngine;

//对战1v1
public class MissionController_T8 : MissionController_T7
{
	protected override void InitAiUnitsData()
	{
		aiUnit = DataMgrSingleton<AiUnitMgr_T8>.Inst.GetAiUnit(categoryItem.secIdx);
	}
}
