/*
 * Backs a blueprint purchase confirmation page whose bindable properties feed the view. A caller
 * fills it through RefreshPage with a market record item and a cost. RefreshPage stores the item
 * key and cost, fills the display fields, works out the blueprint upgrade state and starts a
 * once-per-second timer. While the page is enabled, each "MarketFresh" message reloads the item by
 * its stored key, recalculates the price and refreshes again. OnTapPurchase runs the purchase
 * workflow with the stored cost. Its callback records the purchase, plays a tween and shows a
 * prompt, and it first closes the page when at most one unit was left.
 */
using System.Collections.Generic;
using UnityEngine;
using EZData;

/// <summary>
/// 购买图纸页面
/// </summary>
public class MarketBluePrintConfirmPage : BasePage
{

    #region Data
    /// <summary>
    /// This is the price used by OnTapPurchase. RefreshPage sets it and RefreshMarketItem
    /// recalculates it.
    /// </summary>
    Cost cost;
    /// <summary>
    /// A reused list handed to the purchase workflow. Each tap clears it and refills it with the
    /// single current cost.
    /// </summary>
    List<Cost> priceList = new List<Cost>();
    /// <summary>
    /// The key of the shown item, in the form mainClass-objectID, built in RefreshPage.
    /// RefreshMarketItem and the purchase callback both use it.
    /// </summary>
    string marketItemID;

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

    private readonly Property<int> _privateCostValProperty = new Property<int>();
    public Property<int> CostValProperty { get { return _privateCostValProperty; } }
    public int CostVal { get { return CostValProperty.GetValue(); } set { CostValProperty.SetValue(value); } }

    private readonly Property<Color> _privateCostValColorProperty = new Property<Color>();
    public Property<Color> CostValColorProperty { get { return _privateCostValColorProperty; } }
    public Color CostValColor { get { return CostValColorProperty.GetValue(); } set { CostValColorProperty.SetValue(value); } }

    private readonly Property<string> _privateCostIconProperty = new Property<string>();
    public Property<string> CostIconProperty { get { return _privateCostIconProperty; } }
    public string CostIcon { get { return CostIconProperty.GetValue(); } set { CostIconProperty.SetValue(value); } }

    private readonly Property<string> _privateTimeProperty = new Property<string>();
    public Property<string> TimeProperty { get { return _privateTimeProperty; } }
    public string Time { get { return TimeProperty.GetValue(); } set { TimeProperty.SetValue(value); } }

    private readonly Property<int> _privateLeftStockProperty = new Property<int>();
    public Property<int> LeftStockProperty { get { return _privateLeftStockProperty; } }
    public int LeftStock { get { return LeftStockProperty.GetValue(); } set { LeftStockProperty.SetValue(value); } }

    private readonly Property<string> _privateCADBGProperty = new Property<string>();
    public Property<string> CADBGProperty { get { return _privateCADBGProperty; } }
    public string CADBG { get { return CADBGProperty.GetValue(); } set { CADBGProperty.SetValue(value); } }

    private readonly Property<string> _privateGradeProperty = new Property<string>();
    public Property<string> GradeProperty { get { return _privateGradeProperty; } }
    public string Grade { get { return GradeProperty.GetValue(); } set { GradeProperty.SetValue(value); } }

    private readonly Property<Color> _privateCategoryColorProperty = new Property<Color>();
    public Property<Color> CategoryColorProperty { get { return _privateCategoryColorProperty; } }
    public Color CategoryColor { get { return CategoryColorProperty.GetValue(); } set { CategoryColorProperty.SetValue(value); } }

    private readonly Property<string> _privatePlaneNickNameProperty = new Property<string>();
    public Property<string> PlaneNickNameProperty { get { return _privatePlaneNickNameProperty; } }
    public string PlaneNickName { get { return PlaneNickNameProperty.GetValue(); } set { PlaneNickNameProperty.SetValue(value); } }

    private readonly Property<float> _privateUpgradeBlueprintProgressProperty = new Property<float>();
    public Property<float> UpgradeBlueprintProgressProperty { get { return _privateUpgradeBlueprintProgressProperty; } }
    public float UpgradeBlueprintProgress { get { return UpgradeBlueprintProgressProperty.GetValue(); } set { UpgradeBlueprintProgressProperty.SetValue(value); } }

    private readonly Property<string> _privateUpgradeBlueprintProgressHintProperty = new Property<string>();
    public Property<string> UpgradeBlueprintProgressHintProperty { get { return _privateUpgradeBlueprintProgressHintProperty; } }
    public string UpgradeBlueprintProgressHint { get { return UpgradeBlueprintProgressHintProperty.GetValue(); } set { UpgradeBlueprintProgressHintProperty.SetValue(value); } }

    private readonly Property<bool> _privateDisplayUpgradeArrowProperty = new Property<bool>();
    public Property<bool> DisplayUpgradeArrowProperty { get { return _privateDisplayUpgradeArrowProperty; } }
    public bool DisplayUpgradeArrow { get { return DisplayUpgradeArrowProperty.GetValue(); } set { DisplayUpgradeArrowProperty.SetValue(value); } }

    private readonly Property<int> _privateBpUpgradeStateProperty = new Property<int>();
    public Property<int> BpUpgradeStateProperty { get { return _privateBpUpgradeStateProperty; } }
    /// <summary>
    /// Holds 1 when the plane is neither owned nor at full level, 2 at full level or when owned
    /// without enough blueprints, and 3 when owned with enough blueprints to upgrade.
    /// </summary>
    public int BpUpgradeState { get { return BpUpgradeStateProperty.GetValue(); } set { BpUpgradeStateProperty.SetValue(value); } }
	#endregion

	#region Unity
	/// <summary>
	/// Played after each purchase. PlayPurchaseTween calls it directly, so it has to be assigned on
	/// the page object.
	/// </summary>
	public UISimplePlayTween playPurchaseTween;
    void OnEnable()
    {
        // The listener is added on enable and removed on disable, so market refreshes only reach
        // the page while it is enabled.
        Messenger.AddListener("MarketFresh", RefreshMarketItem);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("MarketFresh", RefreshMarketItem);
        // Stops the per-second timer that RefreshPage started. The next RefreshPage starts it
        // again.
        CancelInvoke("FreshTimesOnPage");
    }
    #endregion
    /// <summary>
    /// 创建页面数据
    /// </summary>
    /// <param name="data"></param>
    public override void OnCreate(PageData data)
    {
        
    }

    private void RefreshMarketItem()
    {
        MarketRecItem marketRecItem = Singleton<MarketRecordMgr>.inst.GetMarketRecItem(marketItemID);
        if (marketRecItem != null)
        {
            // The price grows with the recorded purchases as cost × (rec + 1). For example, a base
            // cost of 50 with rec 2 makes the next purchase cost 150.
            cost = new Cost(marketRecItem.costType, marketRecItem.cost * (marketRecItem.rec + 1));
            RefreshPage(marketRecItem, cost);
        }
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    /// <param name="marketRecItem">item.</param>
    /// <param name="_cost">cost.</param>
    public void RefreshPage(MarketRecItem marketRecItem, Cost _cost)
    {
        cost = _cost;
        // Builds the key that RefreshMarketItem passes back to the market record manager. A
        // mainClass of X and an objectID of Y give "X-Y".
        marketItemID = marketRecItem.mainClass.ToString() + "-" + marketRecItem.objectID;
        Time = "x " + marketRecItem.amout;
        // Remaining stock is stock minus rec, so stock 5 and rec 2 show 3. OnTapPurchase closes
        // the page when this value is 1 or less.
        int tempLeftStock = marketRecItem.stock - marketRecItem.rec;
        LeftStock = tempLeftStock;

        CADBG = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneBlueprintTexture(marketRecItem.objectID);
        PlaneEtcInfo etcInfo = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfo(marketRecItem.objectID);
        Grade = UIDataUtils.GetBlueprintCategoryIcon(etcInfo.Category);
        CategoryColor = UIDataUtils.GetBlueprintCategoryIconColor(etcInfo.Category);
        PlaneNickName = LocalizeUtils.GetPlaneShortName(marketRecItem.objectID);

        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MarketBuyCAD");

        CostIcon = UIDataUtils.GetCostSprite(cost.CostType);
        CostVal = cost.CostValue;
        // The price text turns red when CostHelper reports that the player cannot pay this cost.
        CostValColor = CostHelper.IsMoneyEnough(cost, false) ? Color.white : UIDataUtils.RED_TXT_COLOR;
        
        // The plane's etcInfo.ID serves as the plane code for every level, blueprint and ownership
        // lookup.
        RefreshBpUpgradeState(etcInfo.ID);

        // Calls FreshTimesOnPage at once and then every second until OnDisable cancels it.
        InvokeRepeating("FreshTimesOnPage", 0, 1);
    }

    /// <summary>
    /// 定时刷新
    /// </summary>
    private void FreshTimesOnPage()
    {

    }
    /// <summary>
    /// 购买
    /// </summary>
    public void OnTapPurchase()
    {
        // Rebuilds the one-entry list from the current cost, so the workflow never receives an
        // entry from an earlier tap.
        priceList.Clear();
        priceList.Add(cost);
        Singleton<PurchaseWorkflow>.inst.StartPurchase(priceList, () =>
        {
            // LeftStock is read before MarketPurchase records this sale, so a value of 1 means
            // this purchase takes the last unit and the page is hidden.
            if(LeftStock <= 1)
            {
                ClickClose();
            }
            // Records the purchase under the key stored by RefreshPage.
            Singleton<MarketRecordMgr>.inst.MarketPurchase(marketItemID);

            PlayPurchaseTween();
            PromptMsgAfterPurchase();
        });
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void ClickClose()
    {
        // Also called from the purchase callback when the last unit is bought.
        MonoSingleton<PageController>.inst.HidePage("MarketBluePrintConfirmPage", null);
    }

    /// <summary>
    /// 刷新当前飞机图纸进阶状态
    /// </summary>
    /// <param name="planeCode"></param>
    private void RefreshBpUpgradeState(string planeCode)
    {
        int planeLev = Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeCode);
        int ownBlueprint = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeCode);
        int upgradeBlueprint = 0;
        bool isOwn = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode);

        // At full level, the target is the category's maximum blueprint count for the current
        // level and the upgrade arrow is hidden.
        if (Singleton<PlaneLevelRecordMgr>.inst.IsLevelFull(planeCode))//满级
        {
            upgradeBlueprint = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetMaxBlueprint(DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode), planeLev);
            DisplayUpgradeArrow = false;
            // Progress is owned divided by target, clamped to the 0..1 range. For example, 30
            // owned against a target of 20 gives 1.5, which shows as 1.
            UpgradeBlueprintProgress = Mathf.Clamp(((float)ownBlueprint) / upgradeBlueprint, 0, 1);
            BpUpgradeState = 2;
        }
        else
        {
            // Below full level, the target comes from the upgrade data for the current level and
            // the progress bar value comes from the level record manager.
            upgradeBlueprint = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpgradeBlueprint(planeCode, planeLev);
            DisplayUpgradeArrow = true;
            UpgradeBlueprintProgress = Singleton<PlaneLevelRecordMgr>.inst.GetUpgradeBlueprintProgress(planeCode);
            if (isOwn)//已解锁
            {
                // An owned plane reaches state 3 once the owned blueprints meet the target. For
                // example, 20 of 20 gives 3 and 19 of 20 gives 2.
                BpUpgradeState = ownBlueprint >= upgradeBlueprint ? 3 : 2;
            }
            else//未解锁
            {
                // An unowned plane below full level is state 1, whatever its blueprint count.
                BpUpgradeState = 1;
            }
        }

        // The hint shows owned over target, for example "12/20", in both branches.
        UpgradeBlueprintProgressHint = ownBlueprint + "/" + upgradeBlueprint;
    }

    /// <summary>
    /// 播放购买动画
    /// </summary>
    private void PlayPurchaseTween()
    {
        playPurchaseTween.Play();
    }
    /// <summary>
    /// 购买后 提示玩家获得说明
    /// </summary>
    private void PromptMsgAfterPurchase()
    {
        // The localized message is formatted with the plane short name that RefreshPage set.
        string content = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("YouGotBlueprint", new object[] { PlaneNickName });

        // Pops a green prompt with a sustain value of 3. It passes keepDepthIfExist false through
        // to PageController.
        MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", content, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false, "sustain", 3f));
    }

}
