/*
 * Fills the diamond shop page's model with one row per in-app product, the free-diamond flag and
 * the monthly card state. Awake builds and binds the model, subscribes to purchase-state messages
 * and to ad availability events from VideoAd and PointsWall, and OnDestroy removes those
 * subscriptions. OnEnable refreshes the page once started is true and listens for profile updates
 * only while enabled. Each purchase-state message rebuilds the rows and monthly data, so row
 * colours and prices follow the current IAP state. Rows are reused by position, so repeated
 * refreshes do not add duplicates.
 */
using UnityEngine;

public class DiamondPageLogic : CommonPage
{
    DiamondPageModel model;
    public UIGrid table;

    /// <summary>
    /// Name colour applied to every product row in SetIAPGoods.
    /// </summary>
    public Color32 itemNameColor = new Color32(254, 210, 15, 255);
    /// <summary>
    /// True between a PurchaseStarted message and any later failure, cancel, success or end
    /// message.
    /// </summary>
    public bool purchaseInProgress = false;

    private void Awake()
    {
        model = new DiamondPageModel(this);
        this.View.SetContext(model);
        Messenger<IAPPurchaseState>.AddListener("IAPPurchaseState", OnIAPPurchaseStateChange);
        VideoAd.inst.onAdAvailabilityChange += onAdAvailabilityChange;
        PointsWall.inst.onAdAvailabilityChange += onAdAvailabilityChange;
    }

    private void OnEnable()
    {
        // Refreshes on re-enable only after started is set; the listener below is added either
        // way.
        if (started)
        {
            InitPage();
        }
        Messenger.AddListener("UserProfileUpdate", SetMonthly);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("UserProfileUpdate", SetMonthly);
    }

    public override void InitPage()
    {
        SetFreeDiamond(VideoAd.inst.VideoAvailable || PointsWall.inst.PointsWallAvailable);
        SetIAPGoods();

        SetMonthly();
    }

    public void SetIAPGoods()
    {
        // One purchasability value computed from the IAP state is applied to every row.
        bool canPurchase = Singleton<IAPManager>.inst.GetIAPState() == IAPState.Normal;
        int index = 0;

        var festivalShopAddition = DataMgrSingleton<FestivalShopAddDataMgr>.Inst.GetShopAddition();

        // index grows with i, so row n always shows product n.
        for (int i = 0; i < DataMgrSingleton<IAPProductManager>.Inst.productOfIAP.Count; ++i)
        {
            var d = DataMgrSingleton<IAPProductManager>.Inst.productOfIAP[i];
            var dPM = GetOrCreateItem(index);
            ++index;
            dPM.CanPurchase = canPurchase;
            dPM.ItemName = LocalizeUtils.GetIAPName(d.name);
            dPM.BKGSprite = "Tab_Bg_1";
            dPM.ItemNameColor = itemNameColor;
            dPM.GlowVisible = true;
            dPM.ItemSpriteName = UIDataUtils.GetIAPSprite(d.name);
            dPM.TargetAmount = string.Format("x {0}", d.diamond);
            // The addition is looked up by the product's own index field, not by the row position.
            dPM.AddCount = festivalShopAddition.diamondAdd[d.index];
            dPM.Price = d.price;
            dPM.ProductId = d.productId;
        }
        // Tells the grid to lay out again after rows may have been added.
        table.repositionNow = true;
    }

    void SetFreeDiamond(bool hasFreeDiamond)
    {
        // Both an ad source and the point-wall flag are needed; an available video with
        // pointWallVisible false still gives false.
        hasFreeDiamond = hasFreeDiamond && DataMgrSingleton<IAPProductManager>.Inst.pointWallVisible;
        model.HasFreeDiamond = hasFreeDiamond;
    }

    void SetMonthly()
    {
        var data = Singleton<MonthlyManager>.inst.GetValidMonthlyData();
        // A card already held shows its remaining days and whether today's reward can still be
        // collected.
        if (data != null)
        {
            model.MonthlyLeftDays = Singleton<MonthlyManager>.inst.GetLeftReceiveDays(data.id);
            model.MonthlyCanReceive = Singleton<MonthlyManager>.inst.IsMontlyCanReceive(data.id);
            if (model.MonthlyCanReceive)
            {
                model.MonthlyPrice = LanguageManager.inst.GetValue("Receive");
            }
            else
            {
                model.MonthlyPrice = LanguageManager.inst.GetValue("MonthlyReceived");
            }
        }
        else
        {
            model.MonthlyLeftDays = 0;
            model.MonthlyCanReceive = false;
            // With no held card, the page falls back to the card that can be bought and shows its
            // price; data then feeds the tip and title below.
            data = Singleton<MonthlyManager>.inst.GetCanBuyMonthlyData();
            model.MonthlyPrice = data.price;
        }
        model.MonthlyTip = LanguageManager.inst.GetValue("MonthlyTip", data.diamond);
        model.MonthlyTitle = LocalizeUtils.GetIAPName(data.name);
        // Kept so DiamondPageModel.ClickMonthly can decide between receive, notice and purchase.
        model.monthlyProduct = data;
    }

    DiamondItemModel GetOrCreateItem(int idx)
    {
        DiamondItemModel diaPM;
        // Count >= idx + 1 means the row exists: with 3 rows, idx 2 is reused and idx 3 appends a
        // new one.
        if (model.Table.Count >= idx + 1)
        {
            diaPM = model.Table.GetItem(idx);
        }
        else
        {
            diaPM = new DiamondItemModel();
            model.Table.Add(diaPM);
        }
        return diaPM;
    }

    void onAdAvailabilityChange()
    {
        SetFreeDiamond(VideoAd.inst.VideoAvailable || PointsWall.inst.PointsWallAvailable);
    }

    void OnIAPPurchaseStateChange(IAPPurchaseState state)
    {
        // Every state except PurchaseStarted clears the in-progress flag.
        switch (state)
        {
            case IAPPurchaseState.PurchaseStarted:
                purchaseInProgress = true;
                break;
            case IAPPurchaseState.PurchaseFailed:
                purchaseInProgress = false;
                break;
            case IAPPurchaseState.PurchaseCanceled:
                purchaseInProgress = false;
                break;
            case IAPPurchaseState.PurchaseSuccessful:
                purchaseInProgress = false;
                break;
            case IAPPurchaseState.PurchaseEnd:
                purchaseInProgress = false;
                break;
        }

        // Runs for every state, including values not listed above.
        SetIAPGoods();
        SetMonthly();
    }

    void OnDestroy()
    {
        // Exist is checked first so teardown does not touch singletons that are already gone.
        if (VideoAd.Exist())
        {
            VideoAd.inst.onAdAvailabilityChange -= onAdAvailabilityChange;
        }
        if (PointsWall.Exist())
        {
            PointsWall.inst.onAdAvailabilityChange -= onAdAvailabilityChange;
        }
        Messenger<IAPPurchaseState>.RemoveListener("IAPPurchaseState", OnIAPPurchaseStateChange);
    }
}
