/*
 * A selectable plane entry in the wingman choose list, holding a plane code, its display name and
 * sprite, and whether it already sits in a slot. Tapping it writes the plane into the slot that
 * its owning WingmanChoosePlaneModel marks as current, or swaps it with that slot's plane. It then
 * asks the model to refresh every entry.
 */
using UnityEngine;
using MyDebug;
using EZData;

public class WingmanChoosePlaneItemModel : CommonItemModel
{
    #region PlaneSprite

    [SerializeField]
    private readonly Property<string> _privatePlaneSpriteProperty = new Property<string>();
    public Property<string> PlaneSpriteProperty
    {
        get { return _privatePlaneSpriteProperty; }
    }
    public string PlaneSprite
    {
        get { return PlaneSpriteProperty.GetValue(); }
        set { PlaneSpriteProperty.SetValue(value); }
    }
    #endregion


    #region PlaneName

    [SerializeField]
    private readonly Property<string> _privatePlaneNameProperty = new Property<string>();
    public Property<string> PlaneNameProperty
    {
        get { return _privatePlaneNameProperty; }
    }
    public string PlaneName
    {
        get { return PlaneNameProperty.GetValue(); }
        set { PlaneNameProperty.SetValue(value); }
    }
    #endregion

    #region IsSelected

    [SerializeField]
    private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
    public Property<bool> IsSelectedProperty
    {
        get { return _privateIsSelectedProperty; }
    }
    public bool IsSelected
    {
        get { return IsSelectedProperty.GetValue(); }
        set { IsSelectedProperty.SetValue(value); }
    }
    #endregion

    /// <summary>
    /// The owning model is needed for taps, since OnTapChoose reads its current slot index and
    /// calls its Refresh.
    /// </summary>
    public WingmanChoosePlaneItemModel(WingmanChoosePlaneModel choosePlaneModel)
    {
        this.ChoosePlaneModel = choosePlaneModel;
    }

    public WingmanChoosePlaneModel ChoosePlaneModel { get; set; }

    public string planeCode { get; set; }

    /// <summary>
    /// Example: slot 0 holds A, slot 1 holds B, slot 1 is current, and A is tapped. srcIdx is 0, so
    /// B goes to slot 0 and A to slot 1. Tapping an already chosen plane while the current slot is
    /// empty changes nothing, but the refresh still runs. An empty plane code returns before the
    /// refresh.
    /// </summary>
    public void OnTapChoose()
    {
        if (string.IsNullOrEmpty(planeCode))
            return;

        if (NavalBattlePlaneRecordMgr.Inst.IsWingmanChoosedPlane(planeCode))
        {
            // 如果已经选择了，就是换位置
            var other = NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(ChoosePlaneModel.CurrentChoosePlaneIndex);
            // 该位置还是空的，不能换
            if (!string.IsNullOrEmpty(other))
            {
                var srcIdx = NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosePlaneSlotIdx(planeCode);
                // 点击自己，不交换
                if (srcIdx != ChoosePlaneModel.CurrentChoosePlaneIndex)
                {
                    NavalBattlePlaneRecordMgr.Inst.WingmanChoosePlane(other, srcIdx);
                    NavalBattlePlaneRecordMgr.Inst.WingmanChoosePlane(planeCode, ChoosePlaneModel.CurrentChoosePlaneIndex);
                }
            }

        }
        else
        {
            NavalBattlePlaneRecordMgr.Inst.WingmanChoosePlane(planeCode, ChoosePlaneModel.CurrentChoosePlaneIndex);
        }
        // 刷新。。。
        ChoosePlaneModel.Refresh();
    }

    /// <summary>
    /// IsSelected is true when the plane sits in any slot, not only the current one, since
    /// OnTapChoose uses the same check before looking up the plane's slot index.
    /// </summary>
    public void RefreshSelected()
    {
        IsSelected = NavalBattlePlaneRecordMgr.Inst.IsWingmanChoosedPlane(planeCode);
    }
}
