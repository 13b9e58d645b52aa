/*
 * Runs a festival push-plane page. Awake creates one FestivalPushPlaneModel and makes it the
 * view's context. While the page is enabled, RefreshPage runs once per second. Each refresh asks
 * the festival plane data manager for the current push plane and its config, then fills the
 * model's icon, countdown, names, price, cost icon, discount, title and festival message. A
 * purchase goes through the model's ClickBuy, which reads the PlaneCode written here.
 */
using UnityEngine;

/// <summary>
/// 节日推送飞机运输页面
/// </summary>
public class FestivalPushPlanePageLogic : CommonPage
{
    //================Data================//
    private FestivalPushPlaneModel pushPlaneModel;

    //================Public================//

    /// <summary>
    /// 初始化页面
    /// </summary>
    public override void InitPage()
    {
    }

    //================Private================//
    /// <summary>
    /// 启动时调用
    /// </summary>
    private void Awake()
    {
        pushPlaneModel = new FestivalPushPlaneModel();
        View.SetContext(pushPlaneModel);
    }

    /// <summary>
    /// 当激活页面时
    /// </summary>
    private void OnEnable()
    {
        // The first call is immediate (0 s delay) and then repeats every second, so the countdown
        // text changes each second. OnDisable cancels it by the same method name.
        InvokeRepeating("RefreshPage", 0, 1);
    }

    /// <summary>
    /// 当停用页面时
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke("RefreshPage");
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    private void RefreshPage()
    {
        FestivalPlaneDataMgr.FestivalPushPlaneCfgItem festivalPushPlaneCfg = null;
        string planeCode = DataMgrSingleton<FestivalPlaneDataMgr>.Inst.GetPushPlane(out festivalPushPlaneCfg);
        // PlaneCode is assigned before the early return, even when it is empty, so ClickBuy sees
        // the current code and not one left from an earlier refresh.
        pushPlaneModel.PlaneCode = planeCode;
        if (string.IsNullOrEmpty(planeCode))
        {
            return;
        }

        if (!string.IsNullOrEmpty(planeCode) && festivalPushPlaneCfg != null)
        {
            pushPlaneModel.PlaneIcon = UIDataUtils.GetPushPlaneTextureName(planeCode);
            double leftTime = festivalPushPlaneCfg.GetTimeLeft();
            pushPlaneModel.LeftTime = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SupplyBoxLeftTime") + TimeFormatter.FormatTime(leftTime,TimeFormatter.TimeUnitType.t1);
        }

        Cost cost = new Cost();
        int condition = 0;
        DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPurchaseInfo(planeCode, ref condition, ref cost);
        pushPlaneModel.PlaneName1 = LocalizeUtils.GetPlaneShortName(planeCode);
        pushPlaneModel.PlaneName2 = LocalizeUtils.GetPlaneName(planeCode);
        pushPlaneModel.Price = cost.CostValue;
        pushPlaneModel.CostIcon = UIDataUtils.GetCostSprite(cost.CostType);

        PlaneEtcInfo etcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);
        // The discount text is a language lookup keyed by the scale value written with invariant
        // culture, so the key does not depend on the device locale.
        pushPlaneModel.Discount = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(etcInfo.Scale.ToString(System.Globalization.CultureInfo.InvariantCulture));

        pushPlaneModel.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("FestivalPushPlane");
        pushPlaneModel.FestivalMsg = UIDataUtils.GetFestivalPushPlaneMsg(festivalPushPlaneCfg.tag);
    }
}
