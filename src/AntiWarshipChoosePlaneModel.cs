/*
 * Holds the plane picker state shared by the page and its cells: name and sprite path of three
 * plane slots, the index of the slot being filled, two hint texts, and a Table of
 * AntiWarshipChoosePlaneItemModel cells. The ClickPlane methods only move the current slot index.
 * A tapped cell writes into NavalBattlePlaneRecordMgr at that index, then calls Refresh, which
 * rereads all three slots and every cell's selected flag. Refresh also stores the mission ID and
 * category that GetChoosePlane uses.
 */
using MyDebug;
using EZData;

public class AntiWarshipChoosePlaneModel : CommonModel
{
    /// <summary>
    /// Both are overwritten by each Refresh call and read by GetChoosePlane; before the first
    /// Refresh they hold their default values.
    /// </summary>
    public int missionID;
    PlaneCategory planeCategory;

    public string PlaneName1
    {
        get
        {
            return PlaneName1Property.GetValue();
        }
        set
        {
            PlaneName1Property.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneName1Property = new Property<string>();
    public Property<string> PlaneName1Property
    {
        get
        {
            return _privatePlaneName1Property;
        }
    }

    public string PlaneSprite1
    {
        get
        {
            return PlaneSprite1Property.GetValue();
        }
        set
        {
            PlaneSprite1Property.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneSprite1Property = new Property<string>();
    public Property<string> PlaneSprite1Property
    {
        get
        {
            return _privatePlaneSprite1Property;
        }
    }

    public string PlaneName2
    {
        get
        {
            return PlaneName2Property.GetValue();
        }
        set
        {
            PlaneName2Property.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneName2Property = new Property<string>();
    public Property<string> PlaneName2Property
    {
        get
        {
            return _privatePlaneName2Property;
        }
    }

    public string PlaneSprite2
    {
        get
        {
            return PlaneSprite2Property.GetValue();
        }
        set
        {
            PlaneSprite2Property.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneSprite2Property = new Property<string>();
    public Property<string> PlaneSprite2Property
    {
        get
        {
            return _privatePlaneSprite2Property;
        }
    }

    public string PlaneName3
    {
        get
        {
            return PlaneName3Property.GetValue();
        }
        set
        {
            PlaneName3Property.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneName3Property = new Property<string>();
    public Property<string> PlaneName3Property
    {
        get
        {
            return _privatePlaneName3Property;
        }
    }

    public string PlaneSprite3
    {
        get
        {
            return PlaneSprite3Property.GetValue();
        }
        set
        {
            PlaneSprite3Property.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneSprite3Property = new Property<string>();
    public Property<string> PlaneSprite3Property
    {
        get
        {
            return _privatePlaneSprite3Property;
        }
    }

    /// <summary>
    /// Slot that the next tapped cell is written into: 0, 1 or 2, as set by ClickPlane1 to
    /// ClickPlane3. The page sets it to 0 when it creates the model.
    /// </summary>
    public int CurrentChoosePlaneIndex
    {
        get
        {
            return CurrentChoosePlaneIndexProperty.GetValue();
        }
        set
        {
            CurrentChoosePlaneIndexProperty.SetValue(value);
        }
    }
    private readonly Property<int> _privateCurrentChoosePlaneIndexProperty = new Property<int>();
    public Property<int> CurrentChoosePlaneIndexProperty
    {
        get
        {
            return _privateCurrentChoosePlaneIndexProperty;
        }
    }

    public string PlaneUseInLevelRaceHint
    {
        get
        {
            return PlaneUseInLevelRaceHintProperty.GetValue();
        }
        set
        {
            PlaneUseInLevelRaceHintProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privatePlaneUseInLevelRaceHintProperty = new Property<string>();
    public Property<string> PlaneUseInLevelRaceHintProperty
    {
        get
        {
            return _privatePlaneUseInLevelRaceHintProperty;
        }
    }

    public string CanChoosePlaneHint
    {
        get
        {
            return CanChoosePlaneHintProperty.GetValue();
        }
        set
        {
            CanChoosePlaneHintProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateCanChoosePlaneHintProperty = new Property<string>();
    public Property<string> CanChoosePlaneHintProperty
    {
        get
        {
            return _privateCanChoosePlaneHintProperty;
        }
    }

    /// <summary>
    /// Only moves the target slot; nothing is written to the record until a cell is tapped.
    /// </summary>
    public void ClickPlane1()
    {
        Debug.Log("ClickPlane1");
        CurrentChoosePlaneIndex = 0;
    }

    public void ClickPlane2()
    {
        Debug.Log("ClickPlane2");
        CurrentChoosePlaneIndex = 1;
    }

    public void ClickPlane3()
    {
        Debug.Log("ClickPlane3");
        CurrentChoosePlaneIndex = 2;
    }

    //从server拿到关于战机的服务器数据并且根据服务器数据刷新选中信息
    public void Refresh(int missionID, PlaneCategory planeCategory)
    {
        this.missionID = missionID;
        this.planeCategory = planeCategory;

        // Each slot's plane code is fetched twice, once for the localized name and once for the
        // texture path.
        PlaneName1 = LocalizeUtils.GetPlaneName(GetChoosePlane(0));
        PlaneSprite1 = UIDataUtils.GetPlaneTexturePath(GetChoosePlane(0));

        PlaneName2 = LocalizeUtils.GetPlaneName(GetChoosePlane(1));
        PlaneSprite2 = UIDataUtils.GetPlaneTexturePath(GetChoosePlane(1));

        PlaneName3 = LocalizeUtils.GetPlaneName(GetChoosePlane(2));
        PlaneSprite3 = UIDataUtils.GetPlaneTexturePath(GetChoosePlane(2));

        // Every entry is cast to AntiWarshipChoosePlaneItemModel, so Table must hold only that
        // type or the cast throws InvalidCastException.
        for (int i = 0; i < Table.Count; i++)
        {
            AntiWarshipChoosePlaneItemModel item = (AntiWarshipChoosePlaneItemModel)Table.GetItem(i);
            item.RefreshSelected();
        }
    }

    /// <summary>
    /// Reads the record for the missionID and planeCategory last stored by Refresh; this class
    /// passes slots 0 to 2.
    /// </summary>
    private string GetChoosePlane(int slot)
    {
        return NavalBattlePlaneRecordMgr.Inst.GetChoosePlane(slot, missionID, planeCategory);
    }
}
