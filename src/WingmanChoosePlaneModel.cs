/*
 * Page model for choosing wingman planes: three slots shown as a name and sprite each, a current
 * slot index, hint texts and two counts. Click handlers move the current index within the number
 * of slots that CanChoosePlaneCnt allows. Item taps read that index to place planes. Refresh
 * rebuilds the slot display from NavalBattlePlaneRecordMgr and re-marks each list entry as
 * selected or not. Refresh has to run after any change to the chosen planes, because the slot
 * values are copies taken at refresh time.
 */
using EZData;
using MyDebug;
using MiniJSON;

public class WingmanChoosePlaneModel : CommonModel
{

    #region PlaneName1

    /// <summary>
    /// Refresh writes slot names and sprites in pairs from the same chosen plane, with slot index 0
    /// feeding PlaneName1 and PlaneSprite1, and so on.
    /// </summary>
    [UnityEngine.SerializeField]
    private readonly Property<string> _privatePlaneName1Property = new Property<string>();
    public Property<string> PlaneName1Property
    {
        get { return _privatePlaneName1Property; }
    }
    public string PlaneName1
    {
        get { return PlaneName1Property.GetValue(); }
        set { PlaneName1Property.SetValue(value); }
    }
    #endregion


    #region PlaneSprite1

    [UnityEngine.SerializeField]
    private readonly Property<string> _privatePlaneSprite1Property = new Property<string>();
    public Property<string> PlaneSprite1Property
    {
        get { return _privatePlaneSprite1Property; }
    }
    public string PlaneSprite1
    {
        get { return PlaneSprite1Property.GetValue(); }
        set { PlaneSprite1Property.SetValue(value); }
    }
    #endregion


    #region PlaneName2

    [UnityEngine.SerializeField]
    private readonly Property<string> _privatePlaneName2Property = new Property<string>();
    public Property<string> PlaneName2Property
    {
        get { return _privatePlaneName2Property; }
    }
    public string PlaneName2
    {
        get { return PlaneName2Property.GetValue(); }
        set { PlaneName2Property.SetValue(value); }
    }
    #endregion


    #region PlaneSprite2

    [UnityEngine.SerializeField]
    private readonly Property<string> _privatePlaneSprite2Property = new Property<string>();
    public Property<string> PlaneSprite2Property
    {
        get { return _privatePlaneSprite2Property; }
    }
    public string PlaneSprite2
    {
        get { return PlaneSprite2Property.GetValue(); }
        set { PlaneSprite2Property.SetValue(value); }
    }
    #endregion


    #region PlaneName3

    [UnityEngine.SerializeField]
    private readonly Property<string> _privatePlaneName3Property = new Property<string>();
    public Property<string> PlaneName3Property
    {
        get { return _privatePlaneName3Property; }
    }
    public string PlaneName3
    {
        get { return PlaneName3Property.GetValue(); }
        set { PlaneName3Property.SetValue(value); }
    }
    #endregion


    #region PlaneSprite3

    [UnityEngine.SerializeField]
    private readonly Property<string> _privatePlaneSprite3Property = new Property<string>();
    public Property<string> PlaneSprite3Property
    {
        get { return _privatePlaneSprite3Property; }
    }
    public string PlaneSprite3
    {
        get { return PlaneSprite3Property.GetValue(); }
        set { PlaneSprite3Property.SetValue(value); }
    }
    #endregion


    #region CurrentChoosePlaneIndex

    /// <summary>
    /// Zero-based, from 0 to 2, while the slot properties are numbered 1 to 3.
    /// WingmanChoosePlaneItemModel reads it on each tap to decide which slot a plane goes into.
    /// </summary>
    [UnityEngine.SerializeField]
    private readonly Property<int> _privateCurrentChoosePlaneIndexProperty = new Property<int>();
    public Property<int> CurrentChoosePlaneIndexProperty
    {
        get { return _privateCurrentChoosePlaneIndexProperty; }
    }
    public int CurrentChoosePlaneIndex
    {
        get { return CurrentChoosePlaneIndexProperty.GetValue(); }
        set { CurrentChoosePlaneIndexProperty.SetValue(value); }
    }
    #endregion

    #region PlaneUseInLevelRaceHint

    [UnityEngine.SerializeField]
    private readonly Property<string> _privatePlaneUseInLevelRaceHintProperty = new Property<string>();
    public Property<string> PlaneUseInLevelRaceHintProperty
    {
        get { return _privatePlaneUseInLevelRaceHintProperty; }
    }
    public string PlaneUseInLevelRaceHint
    {
        get { return PlaneUseInLevelRaceHintProperty.GetValue(); }
        set { PlaneUseInLevelRaceHintProperty.SetValue(value); }
    }
    #endregion


    #region CanChoosePlaneHint

    [UnityEngine.SerializeField]
    private readonly Property<string> _privateCanChoosePlaneHintProperty = new Property<string>();
    public Property<string> CanChoosePlaneHintProperty
    {
        get { return _privateCanChoosePlaneHintProperty; }
    }
    public string CanChoosePlaneHint
    {
        get { return CanChoosePlaneHintProperty.GetValue(); }
        set { CanChoosePlaneHintProperty.SetValue(value); }
    }
    #endregion


    #region CanChoosePlaneCnt

    /// <summary>
    /// Number of slots the player may fill; the click handlers allow slot index n only when this
    /// count is above n.
    /// </summary>
    [UnityEngine.SerializeField]
    private readonly Property<int> _privateCanChoosePlaneCntProperty = new Property<int>();
    public Property<int> CanChoosePlaneCntProperty
    {
        get { return _privateCanChoosePlaneCntProperty; }
    }
    public int CanChoosePlaneCnt
    {
        get { return CanChoosePlaneCntProperty.GetValue(); }
        set { CanChoosePlaneCntProperty.SetValue(value); }
    }
    #endregion

    #region WaitChoosePlaneCnt

    /// <summary>
    /// Set by WingmanChoosePlanePage to the number of candidate planes it listed.
    /// </summary>
    [UnityEngine.SerializeField]
    private readonly Property<int> _privateWaitChoosePlaneCntProperty = new Property<int>();
    public Property<int> WaitChoosePlaneCntProperty
    {
        get { return _privateWaitChoosePlaneCntProperty; }
    }
    public int WaitChoosePlaneCnt
    {
        get { return WaitChoosePlaneCntProperty.GetValue(); }
        set { WaitChoosePlaneCntProperty.SetValue(value); }
    }
    #endregion

    /// <summary>
    /// Slot 0 is selectable regardless of CanChoosePlaneCnt, even when the count is 0.
    /// </summary>
    public void ClickPlane1()
    {
        Debug.Log("ClickPlane1");
        CurrentChoosePlaneIndex = 0;
    }

    /// <summary>
    /// Example: with CanChoosePlaneCnt 1 this tap does nothing and the current index stays where it
    /// was; with 2 or 3 it moves to 1.
    /// </summary>
    public void ClickPlane2()
    {
        Debug.Log("ClickPlane2");
        if(CanChoosePlaneCnt > 1)
        {
            CurrentChoosePlaneIndex = 1;
        }
    }

    public void ClickPlane3()
    {
        Debug.Log("ClickPlane3");
        // Needs CanChoosePlaneCnt of at least 3.
        if (CanChoosePlaneCnt > 2)
        {
            CurrentChoosePlaneIndex = 2;
        }
    }

    /// <summary>
    /// Each slot's name and sprite are looked up from the plane stored at that slot index, and the
    /// lookups receive whatever the manager returns for an empty slot. Then every table entry
    /// updates its IsSelected. The cast means the table must hold only WingmanChoosePlaneItemModel
    /// entries.
    /// </summary>
    public void Refresh()
    {
        PlaneName1 = LocalizeUtils.GetPlaneName(NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(0));
        PlaneSprite1 = UIDataUtils.GetPlaneTexturePath(NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(0));
        PlaneName2 = LocalizeUtils.GetPlaneName(NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(1));
        PlaneSprite2 = UIDataUtils.GetPlaneTexturePath(NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(1));
        PlaneName3 = LocalizeUtils.GetPlaneName(NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(2));
        PlaneSprite3 = UIDataUtils.GetPlaneTexturePath(NavalBattlePlaneRecordMgr.Inst.GetWingmanChoosedPlane(2));

        // RefreshSelected neither adds nor removes entries, so reading Table.Count each pass
        // visits every entry exactly once.
        for (int i = 0; i < Table.Count; ++i)
        {
            var item = (WingmanChoosePlaneItemModel)Table.GetItem(i);
            item.RefreshSelected();
        }
    }
}
