/*
 * Backs one cell of the plane picker: it holds a plane code, display name, sprite path and
 * selected flag. On tap it writes the pick into NavalBattlePlaneRecordMgr for its mission and
 * plane category, then has the parent AntiWarshipChoosePlaneModel reload the three slots and every
 * cell's selected flag. Mission ID and category are fixed at construction.
 */
using EZData;

public class AntiWarshipChoosePlaneItemModel : CommonItemModel
{
    public AntiWarshipChoosePlaneModel ChoosePlaneModel
    {
        get;
        set;
    }

    public string PlaneSprite
    {
        get
        {
            return PlaneSpriteProperty.GetValue();
        }
        set
        {
            PlaneSpriteProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneSpriteProperty = new Property<string>();
    public Property<string> PlaneSpriteProperty
    {
        get
        {
            return _privatePlaneSpriteProperty;
        }
    }

    public string PlaneName
    {
        get
        {
            return PlaneNameProperty.GetValue();
        }
        set
        {
            PlaneNameProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneNameProperty = new Property<string>();
    public Property<string> PlaneNameProperty
    {
        get
        {
            return _privatePlaneNameProperty;
        }
    }

    public bool IsSelected
    {
        get
        {
            return IsSelectedProperty.GetValue();
        }
        set
        {
            IsSelectedProperty.SetValue(value);
        }
    }
    private readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
    public Property<bool> IsSelectedProperty
    {
        get
        {
            return _privateIsSelectedProperty;
        }
    }

    /// <summary>
    /// Empty or null marks a padding cell, which OnTapChoose ignores. Unlike the fields above it is
    /// a plain property, not a Property&lt;&gt;.
    /// </summary>
    public string planeCode
    {
        get;
        set;
    }

    public AntiWarshipChoosePlaneItemModel(AntiWarshipChoosePlaneModel choosePlaneModel, int missionID, PlaneCategory planeCategory)
    {
        this.ChoosePlaneModel = choosePlaneModel;
        this.missionID = missionID;
        this.planeCategory = planeCategory;
    }

    int missionID;
    PlaneCategory planeCategory;

    public void OnTapChoose()
    {
        if (string.IsNullOrEmpty(planeCode))
        {
            return;
        }
        // The plane already sits in a slot: the basic plane is just written into the current slot,
        // while any other plane trades places with the plane in the current slot.
        if (IsChoosedPlane(planeCode))
        {
            //如果此战机是主战机
            if (planeCode == DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetBasicPlane())
            {
                ChoosePlane(planeCode, ChoosePlaneModel.CurrentChoosePlaneIndex);
            }
            else
            {
                //如果另一个位置有战机
                string theOtherPlane = GetChoosePlane(ChoosePlaneModel.CurrentChoosePlaneIndex);
                // If the current slot is empty nothing is written, so an already chosen plane
                // cannot be moved into an empty slot this way.
                if (!string.IsNullOrEmpty(theOtherPlane))
                {
                    //两个位置如果战机相同就不做反应
                    int theOtherSlotIndex = GetChoosePlaneSlotIdx(planeCode);
                    // Example: slot 0 holds A, slot 1 holds B, the current slot is 1 and A is
                    // tapped. theOtherPlane is B and theOtherSlotIndex is 0, so B is written to
                    // slot 0, then A to slot 1.
                    if (theOtherSlotIndex != ChoosePlaneModel.CurrentChoosePlaneIndex)
                    {
                        //交换战机
                        ChoosePlane(theOtherPlane, theOtherSlotIndex);
                        ChoosePlane(planeCode, ChoosePlaneModel.CurrentChoosePlaneIndex);
                    }
                }
            }
        }
        else
        {
            //选这个战机到对应槽位
            ChoosePlane(planeCode, ChoosePlaneModel.CurrentChoosePlaneIndex);
        }

        // Runs even when nothing was written, so slot images and every cell's IsSelected reload
        // after each tap on a non-empty cell.
        ChoosePlaneModel.Refresh(missionID, planeCategory);
    }

    public void RefreshSelected()
    {
        // Called for every cell, padding cells included, by the parent model's Refresh.
        IsSelected = NavalBattlePlaneRecordMgr.Inst.IsChoosedPlane(planeCode, missionID, planeCategory);
    }

    private string GetChoosePlane(int slot)
    {
        return NavalBattlePlaneRecordMgr.Inst.GetChoosePlane(slot, missionID, planeCategory);
    }

    private bool IsChoosedPlane(string planeCode)
    {
        return NavalBattlePlaneRecordMgr.Inst.IsChoosedPlane(planeCode, missionID, planeCategory);
    }

    private void ChoosePlane(string planeCode, int slot)
    {
        NavalBattlePlaneRecordMgr.Inst.ChoosePlane(planeCode, slot, missionID, planeCategory);
    }

    private int GetChoosePlaneSlotIdx(string planeCode)
    {
        return NavalBattlePlaneRecordMgr.Inst.GetChoosePlaneSlotIdx(planeCode, missionID, planeCategory);
    }
}
