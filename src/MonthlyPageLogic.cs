/*
 * Dialog for the monthly card that offers either today's diamond claim or, when nothing is
 * claimable, the purchase of a card. OnBringIn clears the main UI monthly hint, picks a product
 * from MonthlyManager with claimable cards first, and fills the bound text fields. It also sets
 * CanReceive, which OnTapRightBtn reads to send a claim request or start an in-app purchase for
 * the same product. Each public value wraps a readonly EZData.Property, so the view binds to the
 * property object while code reads and writes the plain value.
 */
using UnityEngine;

public class MonthlyPageLogic : BasePage
{
    /// <summary>
    /// Chosen in OnBringIn and used by OnTapRightBtn; null when no card can be claimed or bought.
    /// </summary>
    private IAPProduct product;

    public string Title
    {
        get { return TitleProperty.GetValue(); }

        set { TitleProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }


    public string MonthlyTip
    {
        get { return MonthlyTipProperty.GetValue(); }
        set { MonthlyTipProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateMonthlyTipProperty = new EZData.Property<string>();
    public EZData.Property<string> MonthlyTipProperty
    {
        get { return _privateMonthlyTipProperty; }
    }

    public string Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privatePriceProperty = new EZData.Property<string>();
    public EZData.Property<string> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public int DiamondCount
    {
        get { return DiamondCountProperty.GetValue(); }
        set { DiamondCountProperty.SetValue(value); }
    }

    readonly EZData.Property<int> _privateDiamondCountProperty = new EZData.Property<int>();
    public EZData.Property<int> DiamondCountProperty
    {
        get { return _privateDiamondCountProperty; }
    }

    public int LeftReceiveDays
    {
        get { return LeftReceiveDaysProperty.GetValue(); }
        set { LeftReceiveDaysProperty.SetValue(value); }
    }

    readonly EZData.Property<int> _privateLeftReceiveDaysProperty = new EZData.Property<int>();
    public EZData.Property<int> LeftReceiveDaysProperty
    {
        get { return _privateLeftReceiveDaysProperty; }
    }

    public string LeftBtnTxt
    {
        get { return LeftBtnTxtProperty.GetValue(); }
        set { LeftBtnTxtProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateLeftBtnTxtProperty = new EZData.Property<string>();
    public EZData.Property<string> LeftBtnTxtProperty
    {
        get { return _privateLeftBtnTxtProperty; }
    }

    public string RightBtnTxt
    {
        get { return RightBtnTxtProperty.GetValue(); }
        set { RightBtnTxtProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateRightBtnTxtProperty = new EZData.Property<string>();
    public EZData.Property<string> RightBtnTxtProperty
    {
        get { return _privateRightBtnTxtProperty; }
    }

    public bool CanReceive
    {
        get { return CanReceiveProperty.GetValue(); }
        set { CanReceiveProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateCanReceiveProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CanReceiveProperty
    {
        get { return _privateCanReceiveProperty; }
    }

    public override void OnCreate(PageData data)
    {
        // The left button text is set once at creation and does not change with the mode.
        LeftBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Later");
    }

    public override void OnBringIn(PageData data)
    {
        // The hint flag is cleared as soon as the page is shown, whether or not anything is
        // claimable.
        Singleton<MainUIHintMgr>.inst.MonthlyHint = false;

        product = Singleton<MonthlyManager>.inst.GetCanReceviceMonthlyData();
        if (product != null)
        {
            Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ReceiveMonthlyReward");
            RightBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Receive");
            MonthlyTip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MonthlyTip", product.diamond);

            DiamondCount = product.diamond;
            // The count comes from GetLeftReceiveDays, which includes today's reward while it is
            // unclaimed.
            LeftReceiveDays = Singleton<MonthlyManager>.inst.GetLeftReceiveDays(product.id);
            CanReceive = true;
        }
        else
        {
            // Set before the buy lookup so the right button never sends a claim in this branch.
            CanReceive = false;
            product = Singleton<MonthlyManager>.inst.GetCanBuyMonthlyData();
            // When neither lookup finds a product, no text is assigned here and the right button
            // only hides the page.
            if (product != null)
            {
                MonthlyTip = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MonthlyTip", product.diamond);
                Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BuyMonthly");
                RightBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BuyNow");
                // Price is filled only in buy mode; claim mode leaves it untouched.
                Price = product.price;
            }
        }
    }

    public void OnTapLeftBtn()
    {
        Hide();
    }

    public void OnTapRightBtn()
    {
        // The page is hidden first in both modes; the claim sends the card id and channel id to
        // the server, while the purchase uses the store product id with quantity 1.
        Hide();
        if (product != null)
        {
            if (CanReceive)
            {
                MonoSingleton<Client>.inst.Request("ReceiveMonthlyReward", product.id, MonoBehaviourSingleton<ChannelManager>.inst.GetChannelId());
            }
            else
            {
                Singleton<IAPManager>.inst.PurchaseProduct(product.productId, 1);
            }
        }
    }

    public void ClickClose()
    {
        Hide();
    }
}
