/*
 * Backs one weapon entry in a shop list, exposing every display value as an EZData observable
 * property with a plain get/set wrapper. BindWeapon must run first: it loads the weapon's property
 * and price records by name, fills the fixed fields and the effect text, and then runs
 * RefreshDiscountInfo, RefreshDynamic and RefreshPrice in that order. RefreshDynamic reads ammo
 * and the active weapon from the missile or cannon record manager and raises a tween counter when
 * the item turns active. Buy opens a confirm popup that re-runs the discount and price refresh
 * when it closes. OnTapActiveWeapon switches the active weapon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 武器商店item的入口key模型.
/// </summary>
public class WeaponItemModel : CommonItemModel
{
    #region Property
    /// <summary>
    /// Each block below follows one pattern: a readonly EZData.Property holds the value, the
    /// ...Property getter exposes that object for binding, and the plain wrapper forwards to
    /// GetValue/SetValue. RefreshDynamic fills this one from the record manager, and sets 0 for
    /// free weapons.
    /// </summary>
    private readonly EZData.Property<int> _privateAmountLeftProperty = new EZData.Property<int>();
    /// <summary>
    /// 武器数量.
    /// </summary>
    /// <value>The amount left.</value>
    public EZData.Property<int> AmountLeftProperty
    {
        get
        {
            return this._privateAmountLeftProperty;
        }
    }
    public int AmountLeft
    {
        get
        {
            return this.AmountLeftProperty.GetValue();
        }
        set
        {
            this.AmountLeftProperty.SetValue(value);
        }
    }


    /// <summary>
    /// RefreshDynamic sets this to "AMMO:" plus the count when AmountLeft is above 0, and to an
    /// empty string otherwise.
    /// </summary>
    private readonly EZData.Property<string> _privateAmountStatusProperty = new EZData.Property<string>();
    /// <summary>
    /// 武器数量状态.
    /// </summary>
    /// <value>The amount status.</value>
    public EZData.Property<string> AmountStatusProperty
    {
        get
        {
            return this._privateAmountStatusProperty;
        }
    }
    public string AmountStatus
    {
        get
        {
            return this.AmountStatusProperty.GetValue();
        }
        set
        {
            this.AmountStatusProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshPrice sets this to "+ ", then the discount or base amount, then the localized AMMO
    /// text, e.g. "+ 10 AMMO" for an amount of 10.
    /// </summary>
    private readonly EZData.Property<string> _privatePurchaseAmountProperty = new EZData.Property<string>();
    /// <summary>
    /// 购买数量.
    /// </summary>
    /// <value>The purchase amount.</value>
    public EZData.Property<string> PurchaseAmountProperty
    {
        get
        {
            return this._privatePurchaseAmountProperty;
        }
    }
    public string PurchaseAmount
    {
        get
        {
            return this.PurchaseAmountProperty.GetValue();
        }
        set
        {
            this.PurchaseAmountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// This holds the discount costValue when discountInfo is set, and the base Cost.CostValue
    /// otherwise.
    /// </summary>
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
    /// <summary>
    /// 价格.
    /// </summary>
    /// <value>The price.</value>
    public EZData.Property<int> PriceProperty
    {
        get
        {
            return this._privatePriceProperty;
        }
    }
    public int Price
    {
        get
        {
            return this.PriceProperty.GetValue();
        }
        set
        {
            this.PriceProperty.SetValue(value);
        }
    }

    /// <summary>
    /// This is white when CostHelper reports enough money for Price, and UIDataUtils.RED_TXT_COLOR
    /// otherwise.
    /// </summary>
    private readonly EZData.Property<Color> _privatePriceTxtColorProperty = new EZData.Property<Color>();
    /// <summary>
    /// 价格文本颜色.
    /// </summary>
    /// <value>The price text color.</value>
    public EZData.Property<Color> PriceTxtColorProperty
    {
        get
        {
            return this._privatePriceTxtColorProperty;
        }
    }
    public Color PriceTxtColor
    {
        get
        {
            return this.PriceTxtColorProperty.GetValue();
        }
        set
        {
            this.PriceTxtColorProperty.SetValue(value);
        }
    }

    /// <summary>
    /// BindWeapon sets this to one "name: value" line per shown property, joined by newlines with
    /// the trailing newline trimmed.
    /// </summary>
    private readonly EZData.Property<string> _privateEffectAttrProperty = new EZData.Property<string>();
    /// <summary>
    /// 效果属性.
    /// </summary>
    /// <value>The effect attr.</value>
    public EZData.Property<string> EffectAttrProperty
    {
        get
        {
            return this._privateEffectAttrProperty;
        }
    }
    public string EffectAttr
    {
        get
        {
            return this.EffectAttrProperty.GetValue();
        }
        set
        {
            this.EffectAttrProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshPrice derives this sprite name from the base price's cost type, even when a discount
    /// sets the price.
    /// </summary>
    private readonly EZData.Property<string> _privateCostIconProperty = new EZData.Property<string>();
    /// <summary>
    /// 消耗图标.
    /// </summary>
    /// <value>The cost icon.</value>
    public EZData.Property<string> CostIconProperty
    {
        get
        {
            return this._privateCostIconProperty;
        }
    }
    public string CostIcon
    {
        get
        {
            return this.CostIconProperty.GetValue();
        }
        set
        {
            this.CostIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDynamic sets this to the localized "Active" text when IsActive is true, and to
    /// "CanEquip" otherwise.
    /// </summary>
    private readonly EZData.Property<string> _privateEquipStateProperty = new EZData.Property<string>();
    /// <summary>
    /// 装备状态.
    /// </summary>
    /// <value>The equip state.</value>
    public EZData.Property<string> EquipStateProperty
    {
        get
        {
            return this._privateEquipStateProperty;
        }
    }
    public string EquipState
    {
        get
        {
            return this.EquipStateProperty.GetValue();
        }
        set
        {
            this.EquipStateProperty.SetValue(value);
        }
    }

    /// <summary>
    /// This is true exactly when AmountLeft is above 0 after RefreshDynamic.
    /// </summary>
    private readonly EZData.Property<bool> _privateDoubleBtnProperty = new EZData.Property<bool>();
    /// <summary>
    /// 双按钮.
    /// </summary>
    /// <value><c>true</c> if double button; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> DoubleBtnProperty
    {
        get
        {
            return this._privateDoubleBtnProperty;
        }
    }
    public bool DoubleBtn
    {
        get
        {
            return this.DoubleBtnProperty.GetValue();
        }
        set
        {
            this.DoubleBtnProperty.SetValue(value);
        }
    }

    /// <summary>
    /// BindWeapon copies this from the price record's IsFree. It forces AmountLeft to 0 and makes
    /// the effect text show basic attributes without the weapon's bonus.
    /// </summary>
    private readonly EZData.Property<bool> _privateFreeWeaponProperty = new EZData.Property<bool>();
    /// <summary>
    /// 试用武器.
    /// </summary>
    /// <value><c>true</c> if free weapon; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> FreeWeaponProperty
    {
        get
        {
            return this._privateFreeWeaponProperty;
        }
    }
    public bool FreeWeapon
    {
        get
        {
            return this.FreeWeaponProperty.GetValue();
        }
        set
        {
            this.FreeWeaponProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDynamic sets this from IsWeaponInMartket, which checks the weapon id for 6 or 7.
    /// </summary>
    private readonly EZData.Property<bool> _privateMarketWeaponProperty = new EZData.Property<bool>();
    /// <summary>
    /// 市场武器.
    /// </summary>
    /// <value><c>true</c> if market weapon; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> MarketWeaponProperty
    {
        get
        {
            return this._privateMarketWeaponProperty;
        }
    }
    public bool MarketWeapon
    {
        get
        {
            return this.MarketWeaponProperty.GetValue();
        }
        set
        {
            this.MarketWeaponProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDynamic updates this only while MarketWeapon is true, so a non-market item keeps
    /// whatever value it last had.
    /// </summary>
    private readonly EZData.Property<bool> _privateMarketWeaponFreshedProperty = new EZData.Property<bool>();
    /// <summary>
    /// 市场更新.
    /// </summary>
    /// <value><c>true</c> if market weapon fresh; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> MarketWeaponFreshedProperty
    {
        get
        {
            return this._privateMarketWeaponFreshedProperty;
        }
    }
    public bool MarketWeaponFreshed
    {
        get
        {
            return this.MarketWeaponFreshedProperty.GetValue();
        }
        set
        {
            this.MarketWeaponFreshedProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDynamic sets this to the orange sprite name when IsActive is true and the green one
    /// otherwise.
    /// </summary>
    private readonly EZData.Property<string> _privateFreeWeaponBtnBgProperty = new EZData.Property<string>();
    /// <summary>
    /// 试用按钮背景.
    /// </summary>
    /// <value>The free weapon button background.</value>
    public EZData.Property<string> FreeWeaponBtnBgProperty
    {
        get
        {
            return this._privateFreeWeaponBtnBgProperty;
        }
    }
    public string FreeWeaponBtnBg
    {
        get
        {
            return this.FreeWeaponBtnBgProperty.GetValue();
        }
        set
        {
            this.FreeWeaponBtnBgProperty.SetValue(value);
        }
    }

    /// <summary>
    /// This is true when the weapon's record manager reports this weapon name as the active one.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsActiveProperty = new EZData.Property<bool>();
    /// <summary>
    /// 激活状态.
    /// </summary>
    /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> IsActiveProperty
    {
        get
        {
            return this._privateIsActiveProperty;
        }
    }
    public bool IsActive
    {
        get
        {
            return this.IsActiveProperty.GetValue();
        }
        set
        {
            this.IsActiveProperty.SetValue(value);
        }
    }

    /// <summary>
    /// BindWeapon sets this to false, and nothing else in this class changes it.
    /// </summary>
    private readonly EZData.Property<bool> _privateMultiWaresProperty = new EZData.Property<bool>();
    /// <summary>
    /// 多种波.
    /// </summary>
    /// <value><c>true</c> if multi wares; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> MultiWaresProperty
    {
        get
        {
            return this._privateMultiWaresProperty;
        }
    }
    public bool MultiWares
    {
        get
        {
            return this.MultiWaresProperty.GetValue();
        }
        set
        {
            this.MultiWaresProperty.SetValue(value);
        }
    }

    /// <summary>
    /// BindWeapon rotates cannon icons by -75 degrees about z and leaves every other type at zero.
    /// </summary>
    private readonly EZData.Property<Vector3> _privateWeaponIconAngleProperty = new EZData.Property<Vector3>();
    /// <summary>
    /// 图片方向.
    /// </summary>
    /// <value>The weapon icon angle.</value>
    public EZData.Property<Vector3> WeaponIconAngleProperty
    {
        get
        {
            return this._privateWeaponIconAngleProperty;
        }
    }
    public Vector3 WeaponIconAngle
    {
        get
        {
            return this.WeaponIconAngleProperty.GetValue();
        }
        set
        {
            this.WeaponIconAngleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDynamic copies IsActive into this on each run.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsGlowActiveProperty = new EZData.Property<bool>();
    /// <summary>
    /// 高亮状态.
    /// </summary>
    /// <value><c>true</c> if this instance is glow active; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> IsGlowActiveProperty
    {
        get
        {
            return this._privateIsGlowActiveProperty;
        }
    }
    public bool IsGlowActive
    {
        get
        {
            return this.IsGlowActiveProperty.GetValue();
        }
        set
        {
            this.IsGlowActiveProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDynamic sets "Tab_Bg_8" for market weapons and "Tab_Bg_1" otherwise.
    /// </summary>
    private readonly EZData.Property<string> _privateBgCenterSpriteProperty = new EZData.Property<string>();
    /// <summary>
    /// 背景中心图片.
    /// </summary>
    /// <value>The background center sprite.</value>
    public EZData.Property<string> BgCenterSpriteProperty
    {
        get
        {
            return this._privateBgCenterSpriteProperty;
        }
    }
    public string BgCenterSprite
    {
        get
        {
            return this.BgCenterSpriteProperty.GetValue();
        }
        set
        {
            this.BgCenterSpriteProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Observers see a change only when TriggerTweenMsg copies lastTweenMsg in, so the number
    /// simply counts activations that have been published.
    /// </summary>
    private readonly EZData.Property<int> _privateTweenMsgProperty = new EZData.Property<int>();
    /// <summary>
    /// 动画消息处理器
    /// </summary>
    /// <value>The tween message.</value>
    public EZData.Property<int> TweenMsgProperty
    {
        get
        {
            return this._privateTweenMsgProperty;
        }
    }
    public int TweenMsg
    {
        get
        {
            return this.TweenMsgProperty.GetValue();
        }
        set
        {
            this.TweenMsgProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDiscountInfo sets this to true when the discount manager returns info for this
    /// weapon.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsDiscountWeaponProperty = new EZData.Property<bool>();
    /// <summary>
    /// 是否是折扣武器
    /// </summary>
    /// <value><c>true</c> if is discount weapon; otherwise, <c>false</c>.</value>
    public EZData.Property<bool> IsDiscountWeaponProperty
    {
        get
        {
            return this._privateIsDiscountWeaponProperty;
        }
    }
    public bool IsDiscountWeapon
    {
        get
        {
            return this.IsDiscountWeaponProperty.GetValue();
        }
        set
        {
            this.IsDiscountWeaponProperty.SetValue(value);
        }
    }

    /// <summary>
    /// RefreshDiscountInfo sets the text by discount type, and clears it to empty when there is no
    /// discount.
    /// </summary>
    private readonly EZData.Property<string> _privateDiscountDisplayValueProperty = new EZData.Property<string>();
    /// <summary>
    /// 折扣显示字段
    /// </summary>
    /// <value>The discount display value.</value>
    public EZData.Property<string> DiscountDisplayValueProperty
    {
        get
        {
            return this._privateDiscountDisplayValueProperty;
        }
    }
    public string DiscountDisplayValue
    {
        get
        {
            return this.DiscountDisplayValueProperty.GetValue();
        }
        set
        {
            this.DiscountDisplayValueProperty.SetValue(value);
        }
    }
    #endregion
    /// <summary>
    /// BindWeapon copies this from the weapon property record, and MarketWeaponSale uses it to
    /// choose the market class.
    /// </summary>
    public WeaponType type { get; set; }
    private string weaponName;

    /// <summary>
    /// wProperty and wPrice stay null until BindWeapon loads them, so RefreshDynamic, RefreshPrice,
    /// OnTapActiveWeapon and MarketWeaponSale need BindWeapon to have run first.
    /// </summary>
    private WeaponProperty wProperty;
    private WeaponPrice wPrice;
    /// <summary>
    /// 折扣信息，如果不为null则代表该武器折扣
    /// </summary>
    private WeaponDiscountInfo discountInfo = null;

    /// <summary>
    /// This counter runs ahead of TweenMsg. RefreshDynamic increments it on activation and
    /// TriggerTweenMsg publishes it. For example, TweenMsg 3 gives lastTweenMsg 3 at bind;
    /// activating the item while the confirm page is open makes it 4, and TweenMsg stays 3 until
    /// TriggerTweenMsg runs.
    /// </summary>
    private int lastTweenMsg = 0;

    public WeaponItemModel() { }

    /// <summary>
    /// 武器名.
    /// </summary>
    /// <value>The name of the weapon.</value>
    public string WeaponName
    {
        get
        {
            return weaponName;
        }
    }

    /// <summary>
    /// 该导弹市场剩余量是否充足
    /// </summary>
    /// <returns><c>true</c>, if weapon sale was marketed, <c>false</c> otherwise.</returns>
    public bool MarketWeaponSale()
    {
        // Weapon types other than Cannon and Missile leave marketItem null, so the method returns
        // false for them.
        MarketRecItem marketItem = null;
        if (type == WeaponType.Cannon)
        {
            marketItem = Singleton<MarketRecordMgr>.inst.GetMarketRecItem(SupplyBox_Market_Class.Cannon, wProperty.code);
        }
        else if (type == WeaponType.Missile)
        {
            marketItem = Singleton<MarketRecordMgr>.inst.GetMarketRecItem(SupplyBox_Market_Class.Missile, wProperty.code);
        }

        if (marketItem == null)
            return false;

        // The result is true while the market record is not oversold.
        return !marketItem.OverSale();
    }

    /// <summary>
    /// Binds the weapon.
    /// </summary>
    /// <param name="_weapnName">Weapn name.</param>
    public void BindWeapon(string _weapnName)
    {
        // The steps below must run in this order. The records are loaded first because every later
        // step dereferences wProperty or wPrice.
        weaponName = _weapnName;
        // 数据准备
        wProperty = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(weaponName);
        wPrice = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(weaponName);

        // 基础数据
        ItemName = LocalizeUtils.GetWeaponName(weaponName);
        // RefreshDynamic reads FreeWeapon, so it has to be set here before the refresh calls at
        // the end.
        type = wProperty.weaponType;
        FreeWeapon = wPrice.IsFree;
        MultiWares = false;
        // Starting from the current TweenMsg lets a rebound item keep counting up, so the next
        // activation produces a new value rather than a repeat of an old one.
        lastTweenMsg = TweenMsg;

        // UI数据
        ItemSpriteName = UIDataUtils.GetWeaponSprite(wProperty.weaponType, wProperty.GetId());
        // This uses the type field just assigned above, so it must stay after that line.
        WeaponIconAngle = type == WeaponType.Cannon ? new Vector3(0, 0, -75f) : Vector3.zero;


        string effectAttr = string.Empty;
        // 计算属性值表
        Dictionary<WeaponPropertyType, float> propertyMap = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponPropertyShow(weaponName);
        // For a free weapon each line shows only the plane's basic attribute. A paid weapon adds
        // the weapon's own value, e.g. basic 100 plus 20 shows 120.
        if (wPrice.IsFree)
        {
            foreach (var kv in propertyMap)
            {
                PlaneAttrType pat = PlaneAttrCalc.WeaponPropertyTypeToPlaneAttrType(kv.Key);
                effectAttr += LocalizeUtils.GetWeaponPropertyName(kv.Key) + ": " + DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(pat) + "[-]" + "\n";
            }
        }
        else
        {
            foreach (var kv in propertyMap)
            {
                PlaneAttrType pat = PlaneAttrCalc.WeaponPropertyTypeToPlaneAttrType(kv.Key);
                // The parentheses make the two values add before string joining. Without them, 100
                // and 20 would print as "10020".
                effectAttr += LocalizeUtils.GetWeaponPropertyName(kv.Key) + ": " + (DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(pat) + kv.Value) + "[-]" + "\n";
            }
        }
        // Trim removes only the final newline that the loop appends. An empty property map leaves
        // EffectAttr empty.
        EffectAttr = effectAttr.Trim('\n');

        // RefreshPrice reads the discountInfo field that RefreshDiscountInfo assigns, so the
        // discount refresh must come first.
        RefreshDiscountInfo();
        RefreshDynamic();
        RefreshPrice();
    }

    /// <summary>
    /// Refreshs the dynamic.
    /// </summary>
    public void RefreshDynamic()
    {
        // The old value is captured before recomputing so that an inactive-to-active change can be
        // detected below.
        bool oldActive = IsActive;

        // 按钮数据
        if (wProperty.weaponType == WeaponType.Missile)
        {
            // Only Missile and Cannon update AmountLeft and IsActive. Any other type keeps their
            // previous values.
            AmountLeft = FreeWeapon ? 0 : MissileRecordMgr.Inst.GetAmountLeft(weaponName);
            IsActive = MissileRecordMgr.Inst.GetActiveWeapon() == weaponName;

        }
        else if (wProperty.weaponType == WeaponType.Cannon)
        {
            AmountLeft = FreeWeapon ? 0 : CannonRecordMgr.Inst.GetAmountLeft(weaponName);
            IsActive = CannonRecordMgr.Inst.GetActiveWeapon() == weaponName;
        }

        if (AmountLeft > 0)
        {
            AmountStatus = "AMMO:" + AmountLeft;
        }
        else
        {
            AmountStatus = string.Empty;
        }

        IsGlowActive = IsActive;

        // The tween fires only on a transition to active. Staying active, or going inactive, does
        // not change the counter.
        if (IsActive && oldActive != IsActive)
        {
            lastTweenMsg += 1;
            // While the purchase confirm page is showing, the tween is held back. The counter is
            // already incremented, so a later TriggerTweenMsg call publishes it.
            if (false == IsWeaponComfirmPageActive())
            {
                TriggerTweenMsg();
            }
        }

        FreeWeaponBtnBg = IsActive ? "H_BTN_Orange_S" : "H_BTN_Green_S";
        EquipState = IsActive ? LanguageManager.inst.GetValue("Active") : LanguageManager.inst.GetValue("CanEquip");

        // This reads AmountLeft as set above, so a free weapon, with 0 ammo, never gets the second
        // button.
        DoubleBtn = AmountLeft > 0;

        // MarketWeaponFreshed is true only when the market record exists and is not oversold.
        if (IsWeaponInMartket(wProperty))
        {
            MarketWeapon = true;
            MarketWeaponFreshed = MarketWeaponSale();
        }
        else
        {
            MarketWeapon = false;
        }

        if (MarketWeapon)
        {
            BgCenterSprite = "Tab_Bg_8";
        }
        else
        {
            BgCenterSprite = "Tab_Bg_1";
        }
    }

    /// <summary>
    /// This publishes the pending count, so calling it with no pending activation rewrites the same
    /// value.
    /// </summary>
    public void TriggerTweenMsg()
    {
        TweenMsg = lastTweenMsg;
    }

    /// <summary>
    /// 武器购买确认弹框是否启动
    /// </summary>
    /// <returns><c>true</c> if is weapon confirm page actived; otherwise, <c>false</c>.</returns>
    private bool IsWeaponComfirmPageActive()
    {
        // The page counts as showing whenever PageController returns a non-null active page object
        // for this name.
        GameObject confirmPage = PageController.inst.GetActivePage("WeaponConfirmPage");
        if (confirmPage != null)
        {
            //说明购买确认页面显示中
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否是市场导弹
    /// </summary>
    private bool IsWeaponInMartket(WeaponProperty weaponProperty)
    {
        // Only the ids 6 and 7 count as market weapons; every other id returns false.
        int weaponLv = weaponProperty.GetId();
        if (weaponLv == 6 || weaponLv == 7)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Buy this instance.
    /// </summary>
    public void Buy()
    {
        // The popup receives the current discountInfo. When the popup is dismissed, the callback
        // re-reads discount and price, because they may have changed. AmountLeft and active state
        // are not refreshed here.
        GameObject confirmPage = PageController.inst.ShowPopPage("WeaponConfirmPage", null);
        WeaponConfirmPage confirmComp = confirmPage.GetComponent<WeaponConfirmPage>();

        //将最新的折扣信息传递到确认页面
        confirmComp.RefreshPage(weaponName, discountInfo);

        confirmComp.onFinishDismissCallback = () =>
        {
            RefreshDiscountInfo();
            RefreshPrice();
        };
    }

    /// <summary>
    /// Ons the tap active weapon.
    /// </summary>
    public void OnTapActiveWeapon()
    {
        // 如果不为当前武器改装之, 如果为当前武器那么不做处理.
        if (wProperty.weaponType == WeaponType.Missile)
        {
            // Switching only updates the record manager. IsActive and the related display fields
            // change only when RefreshDynamic runs again.
            if (weaponName != MissileRecordMgr.Inst.GetActiveWeapon())
            {
                // 切换武器
                MissileRecordMgr.Inst.SwitchWeapon(weaponName);
            }
        }
        else if (wProperty.weaponType == WeaponType.Cannon)
        {
            if (weaponName != CannonRecordMgr.Inst.GetActiveWeapon())
            {
                // 切换武器
                CannonRecordMgr.Inst.SwitchWeapon(weaponName);
            }
        }
    }

    /// <summary>
    /// 刷新该武器的打折信息
    /// </summary>
    public void RefreshDiscountInfo()
    {
        // The discount manager returns the info object for a discounted weapon and null otherwise.
        // RefreshPrice relies on this field.
        discountInfo = Singleton<WeaponDiscountRecordMgr>.inst.IsDiscountWeapon(weaponName);
        if (discountInfo != null)
        {
            //该武器有折扣信息
            IsDiscountWeapon = true;
            // For t1, the display value, formatted with the invariant culture, is used as a
            // localization key. For t2, the text is the localized AMMO, a newline and "+display".
            // Any other type leaves the previous text unchanged.
            if (discountInfo.discountType == WeaponDiscountType.t1)
            {
                DiscountDisplayValue = LanguageManager.inst.GetValue(discountInfo.display.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (discountInfo.discountType == WeaponDiscountType.t2)
            {
                //类型为t2显示  +display AMMO
                DiscountDisplayValue = LanguageManager.inst.GetValue("AMMO") + "\n+" + discountInfo.display;
            }
        }
        else
        {
            IsDiscountWeapon = false;
            DiscountDisplayValue = string.Empty;
        }
    }

    /// <summary>
    /// 刷新这个武器商品的价格,如果是打折武器显示折扣后的价格
    /// </summary>
    public void RefreshPrice()
    {
        // Both price and amount come from the discount when one exists, and from the base price
        // record otherwise.
        if (discountInfo != null)
        {
            //该武器有折扣信息
            Price = discountInfo.costValue;

            PurchaseAmount = "+ " + discountInfo.amount + " " + LanguageManager.inst.GetValue("AMMO");
        }
        else
        {
            Price = wPrice.Cost.CostValue;

            PurchaseAmount = "+ " + wPrice.Amount + " " + LanguageManager.inst.GetValue("AMMO");
        }

        // Affordability is checked against Price, which may be the discounted cost, but with the
        // base price's cost type.
        PriceTxtColor = CostHelper.IsMoneyEnough(wPrice.Cost.CostType, Price, false) ? Color.white : UIDataUtils.RED_TXT_COLOR;

        CostIcon = UIDataUtils.GetCostSprite(wPrice.Cost.CostType);
    }
}
