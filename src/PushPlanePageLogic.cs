/*
 * Keeps the push-plane page current. Awake binds a new PushPlaneModel, and OnEnable asks
 * PushPlaneManager to update its record and starts a one-second timer. Each tick rereads the
 * offer's code, time left, price and names into the model.
 */
using UnityEngine;
using XLua;

public class PushPlanePageLogic : CommonPage
{
    private PushPlaneModel pushPlaneModel;

    private void Awake()
    {
        pushPlaneModel = new PushPlaneModel();
        this.View.SetContext(pushPlaneModel);
    }

    void OnEnable()
    {
        Singleton<PushPlaneManager>.inst.UpdatePushPlaneRecord();
        this.InvokeRepeating("updateTime", 0f, 1f);
    }

    void OnDisable()
    {
        CancelInvoke("updateTime");
    }

    private void updateTime()
    {
        string planeCode = Singleton<PushPlaneManager>.inst.GetPushPlaneCode();
        // When there is no current offer, the tick returns early and leaves every model field,
        // including Title, as it was.
        if (string.IsNullOrEmpty(planeCode))
        {
            return;
        }
        double leftSecond = Singleton<PushPlaneManager>.inst.GetPushPlaneLeftTime();
        pushPlaneModel.LeftTime = LanguageManager.inst.GetValue("SupplyBoxLeftTime") + TimeFormatter.FormatTime(leftSecond);

        pushPlaneModel.PlaneCode = planeCode;
        if (!string.IsNullOrEmpty(planeCode))
            pushPlaneModel.PlaneIcon = UIDataUtils.GetPushPlaneTextureName(planeCode);

        Cost cost = new Cost();
        int subType = 0;
        // Fills subType and cost through ref parameters; only cost is read afterwards.
        DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPurchaseInfo(planeCode, ref subType, ref cost);
        pushPlaneModel.PlaneName1 = LocalizeUtils.GetPlaneShortName(planeCode);
        pushPlaneModel.PlaneName2 = LocalizeUtils.GetPlaneName(planeCode);
        pushPlaneModel.Price = cost.CostValue;
        pushPlaneModel.CostIcon = UIDataUtils.GetCostSprite(cost.CostType);

        PlaneEtcInfo etcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(planeCode);
        // Invariant culture keeps the lookup key the same in every locale, for example "0.8"
        // rather than "0,8".
        pushPlaneModel.Discount = LanguageManager.inst.GetValue(etcInfo.Scale.ToString(System.Globalization.CultureInfo.InvariantCulture));
        pushPlaneModel.Title = LanguageManager.inst.GetValue("StorePushPlane");
    }

    public override void InitPage()
    {
    }
}
