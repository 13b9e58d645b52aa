/*
 * Sub page that shows the player's current plane for each of the first four plane categories. On
 * each bring-in it asks PlaneRecordMgr for the plane code of categories 0 to 3 and keeps the
 * non-empty codes in order. It then writes them into a four-slot Table, creating the slot models
 * only the first time and reusing them afterwards.
 */
using EZData;
using System.Collections.Generic;

public class CommonPlanePageLogic : SubInnerPage
{
	readonly Collection<CommonPlaneItemModel> _privateTable = new Collection<CommonPlaneItemModel>(false);

    public Collection<CommonPlaneItemModel> Table
    {
        get { return _privateTable; }
    }
    
    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // Empty codes are dropped, so the list is compacted. If only categories 0 and 2 have
        // planes, slots 0 and 1 show them and slots 2 and 3 are hidden, so a slot index does not
        // match a category index.
        List<string> planeCodeList = new List<string>(4);
        for (int i = 0; i < 4; ++i)
        {
            var temp = Singleton<PlaneRecordMgr>.inst.GetCurrentCategoryPlane((PlaneCategory)i);
            if (!string.IsNullOrEmpty(temp))
            {
                planeCodeList.Add(temp);
            }
        }

        // refresh view
        for (int i = 0; i < 4; ++i)
        {
            CommonPlaneItemModel planeModel;
            if (Table.Count > i)
            {
                planeModel = Table.GetItem(i);
            }
            else
            {
                planeModel = new CommonPlaneItemModel();
                Table.Add(planeModel);
            }

            var planeCode = string.Empty;
            if (planeCodeList.Count > i)
            {
                planeCode = planeCodeList[i];
            }
            if (!string.IsNullOrEmpty(planeCode))
            {
                var planeCatInfo =
                    DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);

                planeModel.PlaneIcon = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(planeCode);
                planeModel.PlaneInfo = planeCatInfo.Category + "  " + LocalizeUtils.GetPlaneNature(planeCatInfo.Nature);
                planeModel.PlaneShortName = LocalizeUtils.GetPlaneShortName(planeCode);
                planeModel.PlaneName = LocalizeUtils.GetPlaneName(planeCode);
                planeModel.Visible = true;
            }
            else
            {
                planeModel.Visible = false;
            }
        }
    }
}
