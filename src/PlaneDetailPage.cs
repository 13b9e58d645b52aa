/*
 * Shows one plane's details by filling a PlaneDetailModel bound to the page's View. Awake creates
 * the model and sets it as the view's context, so it has to run before RefreshPage, which writes
 * into that model. RefreshPage resolves the plane code, builds a PlaneAttrCalc for it and stores
 * the code, the calculator and the special attributes in fields that RefreshMainAttr and
 * RefreshDetailAttr then read. Both helpers reuse existing row items through GetOrCreateItem, so
 * repeated refreshes rewrite rows in place.
 */
using XLua;
using EZData;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// XLua's Hotfix attribute marks the class so its methods can be replaced from Lua at run time.
/// </summary>
[Hotfix]
public class PlaneDetailPage : CommonPage
{
    public PlaneDetailPage() { }

    private void Awake()
    {
        this.rootDataModel = new PlaneDetailModel();
        this.View.SetContext(this.rootDataModel);
    }

    public override void InitPage()
    {
    }

    /// <summary>
    /// Rebuilds every field of the model for the given plane; the calculator and the special
    /// attributes must be set here before the two row refreshes, which use them.
    /// </summary>
    public void RefreshPage(string _planeName)
    {
        this.planeCode = _planeName;
        // 没有传入型号的时候，显示基础型号
        if (string.IsNullOrEmpty(this.planeCode))
        {
            this.planeCode = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetBasicPlane();
        }

        // 创建属性计算器
        this.attrCalc = new PlaneAttrCalc(this.planeCode);
        // 没有解锁时候，属性从基础属性计算
        var planeOwned = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(this.planeCode);
        // The displayed Level below is still read from the level records, not from this forced
        // level 1.
        if (!planeOwned)
        {
            this.attrCalc.SetTech(null);
            this.attrCalc.SetEquipment(this.planeCode, null);
            this.attrCalc.SetPlaneLevel(1);
        }


        var etcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(this.planeCode);
        var planeNature = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneNature(this.planeCode);

        this.rootDataModel.PlaneName = LocalizeUtils.GetPlaneFullName(this.planeCode);
        this.rootDataModel.Class = etcInfo.Category.ToString();
        this.rootDataModel.Type = LocalizeUtils.GetPlaneNature(planeNature);
        this.rootDataModel.TypeIcon = UIDataUtils.GetPlaneNatureIcon(planeNature);
        this.rootDataModel.Level = Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(this.planeCode).ToString();
        // Progress is treated as a fraction: 0.456 becomes 45.6, which "F0" rounds to "46" before
        // the percent sign is added.
        var techProg = TechRecordMgr.Inst.CaclTechProgress(this.planeCode);
        var techProg100 = techProg * 100;
        this.rootDataModel.TechProgress = techProg100.ToString("F0") + "%";

            // Must be assigned before RefreshMainAttr, which iterates its SpecAttr entries.
            this.specAttr = DataMgrSingleton<PlaneAttrMgr>.Inst.GetSpecAttr(this.planeCode);
        this.RefreshMainAttr();
        this.RefreshDetailAttr();

    }

    /// <summary>
    /// Builds one row per special attribute whose value is above zero, plus Armor or Agility
    /// entries whenever their current value differs from the basic one by at least 0.0001. Values
    /// are shown as gains over the basic value: Armor, Agility and most attributes use a relative
    /// gain, e.g. basic 200 and current 250 give +25%; attributes in percentageList use the
    /// absolute difference times 100, e.g. 0.05 to 0.15 gives +10%.
    /// </summary>
    private void RefreshMainAttr()
    {
        // IOS上发布的版本 运算时候出问题 故用列表替代
        var showList = new List<PlaneAttrType>() { PlaneAttrType.Armor, PlaneAttrType.Agility };
        var percentageList = new List<PlaneAttrType>() { PlaneAttrType.CritProb, PlaneAttrType.eMTraceAbilityRdc, PlaneAttrType.CDmgRdc, PlaneAttrType.MDmgRdc, PlaneAttrType.eMLockRngRdc, PlaneAttrType.eMLockSpdRdc};

        // 主属性（战机特种属性）
        var routerTimes = 0;
        foreach (var kvp in this.specAttr.SpecAttr)
        {
            var attrType = kvp.Key;
            var show = showList.Contains(attrType);
            if (kvp.Value > 0f || show)
            {
                var basicVal = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(attrType);
                var curVal = this.attrCalc.GetAttr(attrType);

                // The skip happens before routerTimes is incremented, so an unchanged Armor or
                // Agility leaves no gap in the rows.
                if (show && Mathf.Abs(basicVal - curVal) < 0.0001f) continue;

                var item = this.GetOrCreateItem(this.rootDataModel.MainAttr, routerTimes);
                item.AttrIcon = UIDataUtils.GetPlaneAttrIcon(attrType);
                if (show)
                {
                    item.AttrValue = "[4c4c4c]" + LocalizeUtils.GetPlaneAttrName(attrType) + ": [-][323232]+" + UIDataUtils.FormatFloat((curVal - basicVal) / basicVal * 100f) + "%[-]";
                }
                else
                {
                    if (percentageList.Contains(attrType))
                    {
                        item.AttrValue = "[4c4c4c]" + LocalizeUtils.GetPlaneAttrName(attrType) + ": [-][323232]+" + UIDataUtils.FormatFloat((curVal - basicVal) * 100f) + "%[-]";
                    }
                    else
                    {
                        item.AttrValue = "[4c4c4c]" + LocalizeUtils.GetPlaneAttrName(attrType) + ": [-][323232]+" + UIDataUtils.FormatFloat((curVal - basicVal) / basicVal * 100f) + "%[-]";
                    }
                   
                }
                item.Visible = true;
                routerTimes++;
            }
        }
        // Each Remove at routerTimes shortens the collection, so the loop drops rows left over
        // from a previous plane until Count equals the number filled.
        while (routerTimes < this.rootDataModel.MainAttr.Count)
        {
            this.rootDataModel.MainAttr.Remove(routerTimes);
        }
    }

    /// <summary>
    /// Returns the item at _idx when one exists, otherwise appends a new one; callers pass
    /// consecutive indices from 0, so an appended item lands exactly at _idx.
    /// </summary>
    private PlaneDetailAttrItem GetOrCreateItem(Collection<PlaneDetailAttrItem> _collect, int _idx)
    {
        PlaneDetailAttrItem result = null;
        if (_collect.Count > _idx)
        {
            result = _collect.GetItem(_idx);
        }
        else
        {
            result = new PlaneDetailAttrItem();
            _collect.Add(result);
        }
        return result;
    }

    /// <summary>
    /// Lays out 30 fixed slots where each None is a blank spacer that ends a group, giving groups
    /// of 7, 5, 5, 5 and 3 attributes.
    /// </summary>
    private void RefreshDetailAttr()
    {
        var arrayList = new PlaneAttrType[]
        {
            PlaneAttrType.Agility,
            PlaneAttrType.Armor,
            PlaneAttrType.Speed,
            PlaneAttrType.Acc,
            PlaneAttrType.Energy,
            PlaneAttrType.MDmg,
            PlaneAttrType.CDmg,
            PlaneAttrType.None,
            PlaneAttrType.MLockRng,
            PlaneAttrType.MLockSpd,
            PlaneAttrType.MTraceAbility,
            PlaneAttrType.MSpd,
            PlaneAttrType.MReloadSpd,
            PlaneAttrType.None,
            PlaneAttrType.CFireRng,
            PlaneAttrType.CPrecision,
            PlaneAttrType.CHotThreshold,
            PlaneAttrType.CSpd,
            PlaneAttrType.CColdSpd,
            PlaneAttrType.None,
            PlaneAttrType.CritProb,
            PlaneAttrType.EnergyRec,
            PlaneAttrType.DodgeMotionSpd,
            PlaneAttrType.CDmgRdc,
            PlaneAttrType.MDmgRdc,
            PlaneAttrType.None,
            PlaneAttrType.eMTraceAbilityRdc,
            PlaneAttrType.eMLockRngRdc,
            PlaneAttrType.eMLockSpdRdc,
            PlaneAttrType.None
        };

        // 详细属性
        var count = 0;
        for (var i = 0; i < arrayList.Length; i++)
        {
            if (arrayList[i] == PlaneAttrType.None)
            {
                var item = GetOrCreateItem(this.rootDataModel.DetailAttr, count);
                item.AttrIcon = "Empty";
                item.AttrValue = string.Empty;
                item.Visible = true;
            }
            else
            {
                var attrType = arrayList[i];
                var item = GetOrCreateItem(this.rootDataModel.DetailAttr, count);
                item.AttrIcon = UIDataUtils.GetPlaneAttrIcon(attrType);
                // Unlike the main rows, these show the calculator's absolute value through
                // FormatFloat2, not a gain.
                item.AttrValue = "[4c4c4c]" + LocalizeUtils.GetPlaneAttrName(attrType) + ": [-][323232]" + UIDataUtils.FormatFloat2(this.attrCalc.GetAttr(attrType)) + "[-]";
                item.Visible = true;
            }
            count++;
        }
        // Rows past slot 30 are hidden rather than removed, keeping their objects for reuse.
        for (; count < this.rootDataModel.DetailAttr.Count; count++)
        {
            this.rootDataModel.DetailAttr.GetItem(count).Visible = false;
        }
    }

    //UI注册的数据模型
    private PlaneDetailModel rootDataModel = null;

    //界面临时数据
    private string planeCode;
    /// <summary>
    /// Special attribute table for planeCode, set by RefreshPage.
    /// </summary>
    private PlaneSpecAttr specAttr;
    /// <summary>
    /// Calculator for planeCode; both row refreshes read current attribute values from it.
    /// </summary>
    private PlaneAttrCalc attrCalc;
}
