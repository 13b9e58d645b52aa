/*
 * Binds the selected plane's full name, its overall tech progress and one UITechItem per tech
 * position. OnBringIn reads the plane code from TempData and calls Refresh, which recomputes every
 * bound value. Items are kept and reused across refreshes. While the page is enabled, each
 * TechnologyUpdate message runs Refresh again, so the levels and costs update after an upgrade.
 */
using EZData;

// 科技界面: 主界面选中的飞机(TempData "CurrentPlane")的各科技位, 科技升级后刷新
public class TechPage : BasePage
{
    private string planeCode;

    private readonly Property<string> _privatePlaneNameProperty = new Property<string>();
    public Property<string> PlaneNameProperty { get { return _privatePlaneNameProperty; } }
    public string PlaneName
    {
        get { return PlaneNameProperty.GetValue(); }
        set { PlaneNameProperty.SetValue(value); }
    }
    private readonly Property<string> _privateTechProgressProperty = new Property<string>();
    public Property<string> TechProgressProperty { get { return _privateTechProgressProperty; } }
    public string TechProgress
    {
        get { return TechProgressProperty.GetValue(); }
        set { TechProgressProperty.SetValue(value); }
    }
    private readonly Collection<UITechItem> _privateTechs = new Collection<UITechItem>(false);
    public Collection<UITechItem> Techs { get { return _privateTechs; } }

    /// <summary>
    /// The page listens only while enabled; changes made while it is hidden are picked up by the
    /// next OnBringIn.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener("TechnologyUpdate", Refresh);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("TechnologyUpdate", Refresh);
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        planeCode = (string)MonoSingleton<TempData>.inst.Get("CurrentPlane");
        Refresh();
    }

    private void Refresh()
    {
        PlaneName = LocalizeUtils.GetPlaneFullName(planeCode);
        // Progress is a fraction scaled to a whole percent, with F0 rounding: 0.456 shows "46%".
        TechProgress = (TechRecordMgr.Inst.CaclTechProgress(planeCode) * 100).ToString("F0") + "%";
        // Positions are 1-based and run up to TotalTechNum, so the item list grows to that size.
        for (int pos = 1; pos <= DataMgrSingleton<TechPathMgr>.Inst.TotalTechNum; pos++)
        {
            GetTechItem(pos).Refresh(planeCode, pos);
        }
    }

    private UITechItem GetTechItem(int techPos)
    {
        // Positions are visited in ascending order, so at most one item is added per call and
        // position n always maps to index n-1. The list never shrinks.
        if (Techs.Count < techPos)
        {
            Techs.Add(new UITechItem());
        }
        return Techs.GetItem(techPos - 1);
    }

    public void ClickBack()
    {
        MonoSingleton<PageController>.inst.ShowBasePage("MainPage");
    }
}
