/*
 * Builds one progress-bar model for each notable special attribute of a plane, and keeps the list
 * in step with the plane's tech, level and equipment. Refresh takes a plane code and computes each
 * attribute with PlaneAttrCalc. It writes the basic and current values as fractions of the
 * attribute's reference range. A ChangePlane message binds a plane, and tech, level and equipment
 * messages re-run Refresh for the last bound plane. Listeners live from Awake to OnDestroy, so
 * they also fire while the component is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EZData;
using XLua;

[Hotfix]
public class PlaneAttrProgress : MonoBehaviourContext
{
    private readonly Collection<PlaneAttrProgressModel> _privateAttrs = new Collection<PlaneAttrProgressModel>(false);
    public Collection<PlaneAttrProgressModel> Attrs
    {
        get { return _privateAttrs; }
    }

    private string bindPlane = null;
    private PlaneSpecAttr specAttr = null;
    private TechPropertyWrapper ownedTpWrapper = null;
    private EquipmentAttrWrapper ownedEaWrapper = null;
    private TechPropertyWrapper fullTpWrapper = null;
    private EquipmentAttrWrapper fullEaWrapper = null;

    private void Awake()
    {
        AddListener();
    }

    private void OnDestroy()
    {
        RemoveListener();
    }

    private void Refresh(string planeCode)
    {
        bindPlane = planeCode;
        specAttr = DataMgrSingleton<PlaneAttrMgr>.Inst.GetSpecAttr(planeCode);
        var hasPlane = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode);
        var calc = new PlaneAttrCalc(planeCode);
        // An unowned plane is computed with no tech, no equipment and level 1.
        if (!hasPlane)
        {
            calc.SetTech(null);
            calc.SetEquipment(planeCode, null);
            calc.SetPlaneLevel(1);
        }
        // Armor and Agility are considered even when their spec value is not positive. They are
        // skipped when the computed value equals the basic one within 0.0001, so they appear only
        // when raised.
        List<PlaneAttrType> bList = new List<PlaneAttrType>()
        {
            PlaneAttrType.Armor,  // 装甲
            PlaneAttrType.Agility // 机动
        };
        // These attributes are shown as the plain difference times 100, not as a change relative
        // to basic.
        List<PlaneAttrType> aList = new List<PlaneAttrType>()
        {
            PlaneAttrType.CritProb,         // 暴击几率
            PlaneAttrType.eMTraceAbilityRdc,
            PlaneAttrType.CDmgRdc,          // 机体伤害
            PlaneAttrType.MDmgRdc,          // 核弹伤害
            PlaneAttrType.eMLockRngRdc,     // 被锁缩范围
            PlaneAttrType.eMLockSpdRdc      // 被锁定速度
        };
        int itemCount = 0;
        using (var it = specAttr.SpecAttr.GetEnumerator())
        {
            while (it.MoveNext())
            {
                var kv = it.Current;
                var key = kv.Key;
                var alwaysShow = bList.Contains(key);
                if (kv.Value > 0f || alwaysShow)
                {
                    var basic = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(key);
                    var value = calc.GetAttr(key);
                    if (alwaysShow && Mathf.Abs(basic - value) < 0.0001f) continue;
                    var refVal = DataMgrSingleton<PlaneAttrMgr>.Inst.GetAttrRef(key);

                    // Existing models are reused by position, and itemCount tracks how many were
                    // filled, so the list is rebuilt without recreating entries.
                    var item = GetOrCreateItem(Attrs, itemCount++);
                    item.Exist = true;
                    item.AttrIcon = UIDataUtils.GetPlaneAttrIcon(key);
                    item.MaxProgress = 1;
                    // Values map into the reference range x..y: with range (0, 500) and value 250,
                    // the bar is 0.5. x and y must differ, or the division gives a non-finite
                    // float.
                    item.OwnedProgress = (value - refVal.x) / (refVal.y - refVal.x);
                    item.AttrName = LocalizeUtils.GetPlaneAttrName(key);
                    if (alwaysShow)
                    {
                        // This is a relative change: basic 200 and value 250 give +25%. A basic of
                        // 0 would divide by zero.
                        item.AttrVal = "+" + UIDataUtils.FormatFloat((value - basic) / basic * 100) + "%";
                        item.BasicProgress = (basic - refVal.x) / (refVal.y - refVal.x);
                    }
                    else 
                    {
                        item.BasicProgress = (basic - refVal.x) / (refVal.y - refVal.x);
                        if (aList.Contains(key))
                        {
                            // This is an absolute change for listed rates: basic 0.05 and value
                            // 0.08 give +3%.
                            item.AttrVal = "+" + UIDataUtils.FormatFloat((value - basic) * 100) + "%";
                        }
                        else
                        {
                            item.AttrVal = "+" + UIDataUtils.FormatFloat((value - basic) / basic * 100) + "%";
                        }
                    }
                }
            }
        }
        // Entries at index itemCount are removed until only the filled ones remain, so a list of 5
        // left from a previous plane with 3 filled now loses 2.
        while (itemCount < Attrs.Count)
        {
            Attrs.Remove(itemCount);
        }
    }

    PlaneAttrProgressModel GetOrCreateItem(Collection<PlaneAttrProgressModel> _collect, int _idx)
    {
        PlaneAttrProgressModel item = null;
        // Returns the existing model at _idx, or appends a new one. Refresh passes consecutive
        // indices, so the new model lands at _idx.
        if (_collect.Count > _idx )
        {
            item = _collect.GetItem(_idx);
        }
        else
        {
            item = new PlaneAttrProgressModel();
            _collect.Add(item);
        }
        return item;
    }

    private float GetRefVal(PlaneAttrType attrType)
    {
        Vector2 refVal = DataMgrSingleton<PlaneAttrMgr>.Inst.GetAttrRef(attrType);
        // Only the lower bound x of the reference range is returned.
        return refVal.x;
    }

    private void TryRefresh()
    {
        // Nothing happens until a ChangePlane message has bound a plane code.
        if (!string.IsNullOrEmpty(bindPlane))
        {
            Refresh(bindPlane);
        }
    }

    #region Listen
    private void AddListener()
    {
        Messenger<string>.AddListener("ChangePlane", OnChangePlane);
        Messenger.AddListener("TechnologyUpdate", OnTechnologyUpdate);
        Messenger<string>.AddListener("PlaneLevelUpgraded", OnPlaneLevelUpgraded);
        Messenger.AddListener("InstallEquipmentSuccess", OnInstallEquipmentSuccess);
        Messenger.AddListener("UninstallEquipmentSuccess", UninstallEquipmentSuccess);
        Messenger.AddListener("StrengthenEquipmentSuccess", StrengthenEquipmentSuccess);
    }

    private void RemoveListener()
    {
        Messenger<string>.RemoveListener("ChangePlane", OnChangePlane);
        Messenger.RemoveListener("TechnologyUpdate", OnTechnologyUpdate);
        Messenger<string>.RemoveListener("PlaneLevelUpgraded", OnPlaneLevelUpgraded);
        Messenger.RemoveListener("InstallEquipmentSuccess", OnInstallEquipmentSuccess);
        Messenger.RemoveListener("UninstallEquipmentSuccess", UninstallEquipmentSuccess);
        Messenger.RemoveListener("StrengthenEquipmentSuccess", StrengthenEquipmentSuccess);
    }

    private void OnChangePlane(string planeCode)
    {
        Refresh(planeCode);
    }

    private void OnTechnologyUpdate()
    {
        TryRefresh();
    }

    private void OnPlaneLevelUpgraded(string planeCode)
    {
        // The upgraded plane code is ignored; the bound plane is refreshed instead.
        TryRefresh();
    }

    private void OnInstallEquipmentSuccess()
    {
        TryRefresh();
    }

    private void UninstallEquipmentSuccess()
    {
        TryRefresh();
    }

    private void StrengthenEquipmentSuccess()
    {
        TryRefresh();
    }
    #endregion
}
