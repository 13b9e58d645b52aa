/*
 * Page that hosts the plane picker for a naval battle mission. Refresh takes a mission ID and gets
 * the allowed plane category from that mission's current level. When the page is brought in, the
 * owned planes are filtered to that category and turned into at least five cells of the model's
 * Table, and the model then reloads slot and selection state. Dismissing the page broadcasts a
 * finish message.
 */
using System.Collections.Generic;
using MyDebug;
using EZData;

public class AntiWarshipChoosePlanePage : CommonPage
{
    AntiWarshipChoosePlaneModel choosePlaneModel;

    int missionID;

    PlaneCategory planeCategory;

    /// <summary>
    /// Lets Refresh force initialisation before Unity calls Awake; any later Awake call then
    /// returns at once.
    /// </summary>
    private bool awaked = false;

    void Awake()
    {
        if (awaked)
        {
            return;
        }
        awaked = true;
        choosePlaneModel = new AntiWarshipChoosePlaneModel();
        View.SetContext(choosePlaneModel);
        choosePlaneModel.CurrentChoosePlaneIndex = 0;
        choosePlaneModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChoosePlaneTitle");
        PageEventComponent.Attach(gameObject);
    }

    public override void InitPage()
    {
    }

    /// <summary>
    /// Must run before the page is brought in, since the cells built there capture missionID and
    /// planeCategory when constructed.
    /// </summary>
    public void Refresh(int missionID)
    {
        if (!awaked)
        {
            Awake();
        }
        this.missionID = missionID;
        int missionLevel = NavalBattleRecordMgr.Inst.GetMissionLevel(missionID);
        NavalBattleLevelBean navalBattleLevelBean = DataMgrSingleton<NavalBattleDataMgr>.Inst.GetNavalBattleLevelBean(missionID, missionLevel);
        planeCategory = navalBattleLevelBean.planeCategory;
    }

    void OnPageEvtBringIn()
    {
        choosePlaneModel.PlaneUseInLevelRaceHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MissionModeChoosePlaneTitle", planeCategory);
        choosePlaneModel.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MissionModeChoosePlaneTip");
        choosePlaneModel.CanChoosePlaneHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChoosePlaneBottomMsg") + ":";

        List<string> canChoosePlane = Singleton<PlaneRecordMgr>.inst.GetOwnedPlanes();
        //因为NavalBattlePlaneRecordMgr 只存X1， X2，S，A数据， G类型数据存在PlaneRecordMgr.
        ValidatePlaneList(canChoosePlane);
       
        choosePlaneModel.Table.Clear();
        // Pads to at least five rows: 3 matching planes give 5 cells with the last 2 blank, and 7
        // give 7. Blank cells get empty strings, so tapping them does nothing.
        for (int i = 0; i < (canChoosePlane.Count >= 5 ? canChoosePlane.Count : 5); i++)
        {
            AntiWarshipChoosePlaneItemModel planeItemModel;
            if (choosePlaneModel.Table.Count >= i + 1)
            {
                planeItemModel = (AntiWarshipChoosePlaneItemModel)choosePlaneModel.Table.GetItem(i);
            }
            else
            {
                planeItemModel = new AntiWarshipChoosePlaneItemModel(choosePlaneModel, missionID, planeCategory);
                choosePlaneModel.Table.Add(planeItemModel);
            }

            if (i < canChoosePlane.Count)
            {
                planeItemModel.planeCode = canChoosePlane[i];
                planeItemModel.PlaneName = LocalizeUtils.GetPlaneName(canChoosePlane[i]);
                planeItemModel.PlaneSprite = UIDataUtils.GetPlaneTexturePath(canChoosePlane[i]);
            }
            else
            {
                planeItemModel.planeCode = string.Empty;
                planeItemModel.PlaneName = string.Empty;
                planeItemModel.PlaneSprite = string.Empty;
            }
        }

        choosePlaneModel.Refresh(missionID, planeCategory);
    }

    //将战机G区分开，需要根据不同战役的战机类型过滤战机
    private void ValidatePlaneList(List<string> canChoosePlane)
    {
        // i advances only when the plane is kept, because RemoveAt shifts the next plane into
        // index i. Example: category X with planes of categories X, X2 and S keeps the first two.
        for (int i = 0; i < canChoosePlane.Count; )
        {
            PlaneEtcInfo planeEtcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(canChoosePlane[i]);           

            bool valid = false;                    

            if (planeCategory == planeEtcInfo.Category)
            {
                valid = true;
            }
            //关卡许可战机X包含X2
            else if (planeCategory == PlaneCategory.X && planeEtcInfo.Category == PlaneCategory.X2)
            {
                valid = true;
            }

            if (!valid)
            {
                canChoosePlane.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    void OnPageEvtFinishDismiss()
    {
        Messenger.Broadcast("AntiWarshipChoosePlaneFinish");
    }
}
