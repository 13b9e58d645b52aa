/*
 * Bindable context for the diamond shop page: the product row collection, the free-diamond flag
 * and the monthly card fields that DiamondPageLogic fills. ClickMonthly works from the stored
 * monthlyProduct and picks one action by its state: collect the reward when it can be received,
 * show a red notice when it is bought but not receivable, or start a purchase when it can be
 * bought; otherwise it does nothing. ClickFreeDiamond opens the free-diamond page when
 * HasFreeDiamond is true and shows a red no-offer prompt otherwise. Purchase results come back as
 * purchase-state messages that DiamondPageLogic handles.
 */
using UnityEngine;
using EZData;

public class DiamondPageModel : global::EZData.Context
{
    /// <summary>
    /// Row models are added and reused by position through DiamondPageLogic.GetOrCreateItem; rows
    /// are never removed here.
    /// </summary>
    readonly global::EZData.Collection<DiamondItemModel> _privateTable = new global::EZData.Collection<DiamondItemModel>();
    public global::EZData.Collection<DiamondItemModel> Table
    {
        get
        {
            return this._privateTable;
        }
    }

    /// <summary>
    /// Set by DiamondPageLogic only when an ad source is available and the point wall is enabled.
    /// </summary>
    readonly Property<bool> _privateHasFreeDiamondProperty = new Property<bool>();
    public Property<bool> HasFreeDiamondProperty { get { return _privateHasFreeDiamondProperty; } }
    public bool HasFreeDiamond
    {
        get
        {
            return this.HasFreeDiamondProperty.GetValue();
        }
        set
        {
            this.HasFreeDiamondProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds either a localized receive or received label, or the price of a card that can be
    /// bought.
    /// </summary>
    readonly Property<string> _privateMonthlyPriceProperty = new Property<string>();
    public Property<string> MonthlyPriceProperty { get { return _privateMonthlyPriceProperty; } }
    public string MonthlyPrice
    {
        get
        {
            return this.MonthlyPriceProperty.GetValue();
        }
        set
        {
            this.MonthlyPriceProperty.SetValue(value);
        }
    }

    readonly Property<int> _privateMonthlyLeftDaysProperty = new Property<int>();
    public Property<int> MonthlyLeftDaysProperty { get { return _privateMonthlyLeftDaysProperty; } }
    public int MonthlyLeftDays
    {
        get
        {
            return this.MonthlyLeftDaysProperty.GetValue();
        }
        set
        {
            this.MonthlyLeftDaysProperty.SetValue(value);
        }
    }

    readonly Property<int> _privateMonthlyDiamondCountProperty = new Property<int>();
    public Property<int> MonthlyDiamondCountProperty { get { return _privateMonthlyDiamondCountProperty; } }
    public int MonthlyDiamondCount
    {
        get
        {
            return this.MonthlyDiamondCountProperty.GetValue();
        }
        set
        {
            this.MonthlyDiamondCountProperty.SetValue(value);
        }
    }

    readonly Property<bool> _privateMonthlyCanReceiveProperty = new Property<bool>();
    public Property<bool> MonthlyCanReceiveProperty { get { return _privateMonthlyCanReceiveProperty; } }
    public bool MonthlyCanReceive
    {
        get
        {
            return this.MonthlyCanReceiveProperty.GetValue();
        }
        set
        {
            this.MonthlyCanReceiveProperty.SetValue(value);
        }
    }

    readonly Property<string> _privateMonthlyTipProperty = new Property<string>();
    public Property<string> MonthlyTipProperty { get { return _privateMonthlyTipProperty; } }
    public string MonthlyTip
    {
        get
        {
            return this.MonthlyTipProperty.GetValue();
        }
        set
        {
            this.MonthlyTipProperty.SetValue(value);
        }
    }

    readonly Property<string> _privateMonthlyTitleProperty = new Property<string>();
    public Property<string> MonthlyTitleProperty { get { return _privateMonthlyTitleProperty; } }
    public string MonthlyTitle
    {
        get
        {
            return this.MonthlyTitleProperty.GetValue();
        }
        set
        {
            this.MonthlyTitleProperty.SetValue(value);
        }
    }

    readonly Property<bool> _privateMonthlyVisibleProperty = new Property<bool>();
    public Property<bool> MonthlyVisibleProperty { get { return _privateMonthlyVisibleProperty; } }
    public bool MonthlyVisible
    {
        get
        {
            return this.MonthlyVisibleProperty.GetValue();
        }
        set
        {
            this.MonthlyVisibleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Assigned by DiamondPageLogic.SetMonthly; while null, ClickMonthly does nothing.
    /// </summary>
    public IAPProduct monthlyProduct;

    DiamondPageLogic page;

    public DiamondPageModel(DiamondPageLogic page)
    {
        this.page = page;
    }

    public void ClickMonthly()
    {
        // The checks below run in order, so the first matching state wins.
        if (monthlyProduct != null)
        {
            // Checked before IsMonthlyBought, so a bought card with a reward still pending takes
            // the collect branch.
            if (MonthlyManager.inst.IsMontlyCanReceive(monthlyProduct.id))
            {
                // Sends the card id and the channel id to the server; the prompt below appears
                // without waiting for a reply.
                Client.inst.Request("ReceiveMonthlyReward", monthlyProduct.id, ChannelManager.inst.GetChannelId());
                UnitsAudioHelper.PlayeUIClip("CollectPkgDiamond");
                //可以领取
                PageController.inst.ShowPopPage("PromptMsgPage", UIDataUtils.Hash(new object[]{
                        "text", LanguageManager.inst.GetValue("ReceiveDiamond", monthlyProduct.diamond),
                        "color", UIDataUtils.GREEN_TXT_COLOR,
                        "keepDepthIfExist", false,
						"sustain", 3f
                    }));

            }
            else if(MonthlyManager.inst.IsMonthlyBought(monthlyProduct.id))
            {
                // Bought but not receivable means today's reward is already taken, so a red notice
                // is shown instead.
                PageController.inst.ShowPopPage("PromptMsgPage", UIDataUtils.Hash(new object[]{    
                        "text", LanguageManager.inst.GetValue("MonthlyReceived", monthlyProduct.diamond),
                        "color", UIDataUtils.RED_TXT_COLOR,
                        "keepDepthIfExist", false,
						"sustain", 3f
                    }));
            }
            else if (MonthlyManager.inst.IsMonthlyCanBuy(monthlyProduct.id))
            {
                // Uses productId, the store id, not id; the outcome returns through purchase-state
                // messages that refresh the page.
                IAPManager.inst.PurchaseProduct(monthlyProduct.productId);
            }


        }
    }

    public void ClickFreeDiamond()
    {
        xUIBtnSound.PlayClip();//音效播放
        // hasOffer just mirrors HasFreeDiamond at the moment of the click.
        bool hasOffer = false;
        if (HasFreeDiamond)
        {
            hasOffer = true;
        }

        if (!hasOffer)
        {
            PageController.inst.ShowPopPage("PromptMsgPage", UIDataUtils.Hash(new object[]{
                        "text", LanguageManager.inst.GetValue("NoOfferMsg"),
                        "color", UIDataUtils.RED_TXT_COLOR,
                        "keepDepthIfExist", false,
						"sustain", 3f
            }));
        }
        else
        {
            // Opens the free-diamond page with block set to false.
            PageController.inst.ShowPopPage("FreeDiamondPage", PageData.Hash("block", false));
        }
    }
}
