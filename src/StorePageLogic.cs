/*
 * Drives the store page: it shows or hides the regular and festival push-plane sections and the
 * holiday icon, repositioning the table after each change so the remaining sections close up. The
 * regular section follows PushPlaneManager.NeedShowPushPlanePage, polled every frame. The festival
 * section is rechecked on bring-in and on each ChangePlane message received while the page is
 * enabled.
 */
using UnityEngine;
using EZData;

public class StorePageLogic : BasePage
{
    public Transform DiammondPage;

    public GameObject pushPlanePage;

    public GameObject festivalPushPlanePage;

    public GameObject supplyBoxPage;

    public UITable table;

    public UIScrollView scrollView;

    /// <summary>
    /// Each plain property reads and writes through the Property object exposed beside it.
    /// </summary>
    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }
    private readonly Property<string> _privateTitleProperty = new Property<string>();


    public Property<string> HolidayIconProperty { get { return _privateHolidayIconProperty; } }
    public string HolidayIcon { get { return HolidayIconProperty.GetValue(); } set { HolidayIconProperty.SetValue(value); } }
    private readonly Property<string> _privateHolidayIconProperty = new Property<string>();

    public Property<bool> HolidayIconVisibleProperty { get { return _privateHolidayIconVisibleProperty; } }
    public bool HolidayIconVisible { get { return HolidayIconVisibleProperty.GetValue(); } set { HolidayIconVisibleProperty.SetValue(value); } }
    private readonly Property<bool> _privateHolidayIconVisibleProperty = new Property<bool>();


    public override void OnCreate(PageData data)
    {
        Title = LanguageManager.inst.GetValue("Store");
        // Soft clipping fades the scrolled sections at the panel edges instead of cutting them
        // off.
        scrollView.panel.clipping = UIDrawCall.Clipping.SoftClip;
    }

    public override void OnFinishBringIn(PageData param)
    {
        base.OnFinishBringIn(param);
        RepositionTable();
    }

    /// <summary>
    /// Starts true, so the first frame in which the manager reports false hides the section and
    /// repositions the table.
    /// </summary>
    bool showPushPlane = true;
    void OnEnable()
    {
        Messenger<string>.AddListener("ChangePlane", OnChangePlane);
    }

    void OnDisable()
    {
        Messenger<string>.RemoveListener("ChangePlane", OnChangePlane);
    }

    /// <summary>
    /// Acts only when the manager's answer changes, so SetActive and Reposition are not repeated
    /// every frame.
    /// </summary>
    void Update()
    {
        bool ret = PushPlaneManager.inst.NeedShowPushPlanePage();
        if(ret != showPushPlane)
        {
            showPushPlane = ret;
            pushPlanePage.SetActive(showPushPlane);
            RepositionTable();
        }
    }


    void SupplyBoxOpen(bool  open)
    {
        supplyBoxPage.SetActive(open);
        RepositionTable();
    }

    void RepositionTable()
    {
        table.Reposition();
    }



    /// <summary>
    /// The icon name is only updated while a shop addition exists; otherwise the previous name
    /// stays but is hidden.
    /// </summary>
    public override void OnBringIn(PageData data)
    {
        base.OnBringIn(data);
        MainUIHintMgr.inst.ClearStoreHint();
        RefreshFestivalPushPanePage();
        HolidayIconVisible = DataMgrSingleton<FestivalShopAddDataMgr>.Inst.HasShopAddition();
        if (HolidayIconVisible)
        {
            HolidayIcon = DataMgrSingleton<FestivalShopAddDataMgr>.Inst.GetCurrentHolidayName();
        }
    }

    public void ClickClose()
    {
        Hide();
    }

    public void ToDiammondPage()
    {
        NguiUtilsExtend.RestrictWithinView_Target(table.transform, DiammondPage);
    }


    void OnChangePlane(string planeCode)
    {
        RefreshFestivalPushPanePage();
    }

    /// <summary>
    /// An empty code from GetPushPlane hides the festival section, and any code shows it. Both
    /// branches reposition because the table layout depends on which sections are active.
    /// </summary>
    void RefreshFestivalPushPanePage()
    {
        FestivalPlaneDataMgr.FestivalPushPlaneCfgItem pushPlaneItem = null;
        string planeCode = DataMgrSingleton<FestivalPlaneDataMgr>.Inst.GetPushPlane(out pushPlaneItem);
        if (string.IsNullOrEmpty(planeCode))
        {
            //不在活动中或者不满足推送飞机条件
            festivalPushPlanePage.SetActive(false);
            RepositionTable();
        }
        else
        {
            //开启节日推送飞机
            festivalPushPlanePage.SetActive(true);
            RepositionTable();
        }
    }
}
