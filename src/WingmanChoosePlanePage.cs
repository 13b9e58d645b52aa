/*
 * Page controller for choosing wingman planes. Refresh stores the mission, the allowed plane
 * category and the slot count, creating the model first if Awake has not run. The bring-in event
 * lists owned planes of that category not already chosen for the mission, syncs the model's table
 * to that list and refreshes the slot display. Dismissing broadcasts WingmanChoosePlaneFinish.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class WingmanChoosePlanePage : CommonPage
{
    private WingmanChoosePlaneModel choosePlaneModel;
    private PlaneCategory canChooseCategory;
    private int missionID;
    private bool awaked;

    /// <summary>
    /// The awaked flag lets Refresh call Awake early without a later run building a second model
    /// and rebinding the view.
    /// </summary>
    private void Awake()
    {
        if (awaked)
            return;
        awaked = true;

        choosePlaneModel = new WingmanChoosePlaneModel();
        View.SetContext (choosePlaneModel);
        choosePlaneModel.CurrentChoosePlaneIndex = 0;

        choosePlaneModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ChooseWingman");

        PageEventComponent.Attach(this.gameObject);
    }

    /// <summary>
    /// May be called before the page wakes; the model is then created here so CanChoosePlaneCnt has
    /// somewhere to go. The mission and category are read only when the page is brought in, so this
    /// call has to come before that.
    /// </summary>
    public void Refresh(int missionID, PlaneCategory canChooseCategory, int canChooseCnt)
    {
        if(!awaked)
            Awake();
        this.missionID = missionID;
        this.canChooseCategory = canChooseCategory;
        choosePlaneModel.CanChoosePlaneCnt = canChooseCnt;
    }

    public override void InitPage() { }

    void OnPageEvtBringIn()
    {
        choosePlaneModel.PlaneUseInLevelRaceHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WingmanPlaneCategory2", canChooseCategory);
        choosePlaneModel.Tip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WingmanChoosePlaneTip");
        choosePlaneModel.CanChoosePlaneHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WingmanWaitChoosePlane", canChooseCategory);
        // 使用的机型已拥有的，使用的部位不匹配  或者已经在其他位置选择的
        System.Collections.Generic.List<string> planeNames = new System.Collections.Generic.List<string>();
        foreach (string name in Singleton<PlaneRecordMgr>.inst.GetOwnedPlanes())
        {
            if (!IsCategoryMatch(name))
                continue;
            if (!NavalBattlePlaneRecordMgr.Inst.IsChoosedPlane(name, missionID, canChooseCategory))
                planeNames.Add(name);
        }

        if (planeNames.Count <= 0)
        {
            // 没有机型，展示空控件，告诉用户无机可用
            choosePlaneModel.Table.Clear();
        }
        else
        {
            // Reuses table entries up to count and creates the rest, so the table's order matches
            // planeNames.
            int count = planeNames.Count;
            for (int i=0;i<count;++i)
            {
                WingmanChoosePlaneItemModel itemModel;
                if (choosePlaneModel.Table.Count >= (i+1))
                {
                    itemModel = (WingmanChoosePlaneItemModel)choosePlaneModel.Table.GetItem(i);
                }
                else
                {
                    itemModel = new WingmanChoosePlaneItemModel(choosePlaneModel);
                    choosePlaneModel.Table.Add(itemModel);
                }

                if (i < planeNames.Count)
                {
                    itemModel.planeCode = planeNames[i];
                    itemModel.PlaneName = LocalizeUtils.GetPlaneName(planeNames[i]);
                    itemModel.PlaneSprite = UIDataUtils.GetPlaneTexturePath(planeNames[i]);
                }
                else
                {
                    itemModel.planeCode = string.Empty;
                    itemModel.PlaneName = string.Empty;
                    itemModel.PlaneSprite = string.Empty;
                }
            }
            // 移除多余的
            while (count < choosePlaneModel.Table.Count)
            {
                // Removing at index count repeatedly trims from the end: with 5 entries and 3
                // planes, index 3 is removed twice, leaving 3.
                choosePlaneModel.Table.Remove(count);
            }
        }
        choosePlaneModel.WaitChoosePlaneCnt = planeNames.Count;
        choosePlaneModel.Refresh(); // 刷新下选择的飞行器
    }

    /// <summary>
    /// Returns false when the plane has no info entry, so a plane without one never appears in the
    /// list.
    /// </summary>
    bool IsCategoryMatch(string planeName)
    {
        PlaneEtcInfo wingmanPlaneInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeName);
        if (wingmanPlaneInfo != null && wingmanPlaneInfo.Category == canChooseCategory)
        {
            return true;
        }
        return false;
    }

    void OnPageEvtFinishDismiss()
    {
        Messenger.Broadcast("WingmanChoosePlaneFinish");
    }
}
