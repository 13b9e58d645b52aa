/*
 * Shows a purchase confirmation for one weapon and buys more of it. RefreshPage looks up the
 * weapon's property and price data, then fills the bindable properties with the attribute text,
 * name, icon, amount left, active tag and price. OnTapPurchase builds a cost from the price, using
 * the discount's cost value when a discount is set, and passes it to the purchase workflow. On
 * success the purchase is recorded and RefreshPage runs again with a fresh discount lookup.
 * RefreshPage must run before any purchase or price refresh, because those read the weaponName,
 * wProperty, wPrice and discountInfo fields it sets.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponConfirmPage : BasePage
{
	/// <summary>
	/// Each private Property backs a public Property accessor and a plain-value wrapper, so every
	/// value change goes through SetValue on the Property object.
	/// </summary>
	readonly Property<string> _privateNameProperty = new Property<string>();
	readonly Property<string> _privateIconProperty = new Property<string>();
	readonly Property<string> _privateAttrProperty = new Property<string>();
	readonly Property<int> _privateCostValProperty = new Property<int>();
	readonly Property<Color> _privateCostValColorProperty = new Property<Color>();
	readonly Property<string> _privateCostIconProperty = new Property<string>();
	readonly Property<string> _privateTitleProperty = new Property<string>();
	readonly Property<string> _privatePurchaseAmountProperty = new Property<string>();
	readonly Property<int> _privateCurrentAmountProperty = new Property<int>();
	readonly Property<string> _privateActiveTagProperty = new Property<string>();

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	public Property<string> AttrProperty { get { return _privateAttrProperty; } }
	public string Attr { get { return AttrProperty.GetValue(); } set { AttrProperty.SetValue(value); } }

	public Property<int> CostValProperty { get { return _privateCostValProperty; } }
	public int CostVal { get { return CostValProperty.GetValue(); } set { CostValProperty.SetValue(value); } }

	public Property<Color> CostValColorProperty { get { return _privateCostValColorProperty; } }
	public Color CostValColor { get { return CostValColorProperty.GetValue(); } set { CostValColorProperty.SetValue(value); } }

	public Property<string> CostIconProperty { get { return _privateCostIconProperty; } }
	public string CostIcon { get { return CostIconProperty.GetValue(); } set { CostIconProperty.SetValue(value); } }

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	public Property<string> PurchaseAmountProperty { get { return _privatePurchaseAmountProperty; } }
	public string PurchaseAmount { get { return PurchaseAmountProperty.GetValue(); } set { PurchaseAmountProperty.SetValue(value); } }

	public Property<int> CurrentAmountProperty { get { return _privateCurrentAmountProperty; } }
	public int CurrentAmount { get { return CurrentAmountProperty.GetValue(); } set { CurrentAmountProperty.SetValue(value); } }

	public Property<string> ActiveTagProperty { get { return _privateActiveTagProperty; } }
	public string ActiveTag { get { return ActiveTagProperty.GetValue(); } set { ActiveTagProperty.SetValue(value); } }

    /// <summary>
    /// These fields are set by RefreshPage and read later by the price, purchase and amount
    /// methods.
    /// </summary>
    private string weaponName;
    private WeaponProperty wProperty;
    private WeaponPrice wPrice;
	private WeaponDiscountInfo discountInfo;

    public void RefreshPage(string _weaponName, WeaponDiscountInfo discountInfo)
    {
        weaponName = _weaponName;
        wProperty = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(_weaponName);
        wPrice = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(_weaponName);
		this.discountInfo = discountInfo;

        //文本
        string tmpStr = string.Empty;
        // Each entry becomes one "name: value[-]" line. Free weapons show only the basic plane
        // attribute. Other weapons add the entry's value, so a basic 10 plus 5 shows 15.
        Dictionary<WeaponPropertyType, float> weaponPropertyShow = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponPropertyShow(wProperty.code);
        if (wPrice.IsFree)
        {
            //免费武器, 没有升级属性
            foreach (KeyValuePair<WeaponPropertyType, float> pair in weaponPropertyShow) 
            {
                PlaneAttrType planeAttrType = PlaneAttrCalc.WeaponPropertyTypeToPlaneAttrType(pair.Key);
                tmpStr += LocalizeUtils.GetWeaponPropertyName(pair.Key) + ": " +  DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(planeAttrType) + "[-]\n";
            }
        }
        else
        {
            foreach (KeyValuePair<WeaponPropertyType, float> pair in weaponPropertyShow) 
            {
                PlaneAttrType planeAttrType = PlaneAttrCalc.WeaponPropertyTypeToPlaneAttrType(pair.Key);
                tmpStr += LocalizeUtils.GetWeaponPropertyName(pair.Key) + ": " + (DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(planeAttrType) + pair.Value) + "[-]\n";
            }
        }
        
        // Trim removes the newline after the last line. An empty map leaves Attr as an empty
        // string.
        tmpStr = tmpStr.Trim('\n');
        Attr = tmpStr;

        Icon = UIDataUtils.GetWeaponSprite(_weaponName);
        Name = LocalizeUtils.GetWeaponName(_weaponName);
        // This depends on weaponName, which was set at the top of this method.
        RefreshCurrentAmount();

        // Title copies the localized name, so this step has to come after Name is assigned.
        Title = Name;
        RefreshPrice();
    }

    public override void OnFinishDismiss(PageData param)
    {
        base.OnFinishDismiss(param);
        // Listeners registered under this message name are told once dismissal has finished.
        Messenger.Broadcast("WeaponConfirmPageFinishDismiss");
    }


    private void RefreshPrice()
    {
		// A discount replaces both the amount and the cost value. The cost type always comes from
		// wPrice, so wPrice must already be loaded.
		if (discountInfo != null)
		{
			PurchaseAmount = "+" + discountInfo.amount + " " + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AMMO");
			CostVal = discountInfo.costValue;
		}
		else
		{
			PurchaseAmount = "+" + wPrice.Amount + " " + MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AMMO");
			CostVal = wPrice.Cost.CostValue;
		}

		// The check uses the displayed CostVal, which may be the discounted value. The text turns
		// red when the player does not have enough money for that cost.
		CostValColor = CostHelper.IsMoneyEnough(wPrice.Cost.CostType, CostVal, false)? Color.white : UIDataUtils.RED_TXT_COLOR;
        CostIcon = UIDataUtils.GetCostSprite(wPrice.Cost.CostType);
    }

    public void OnTapPurchase()
    {
        // Because this is a new Cost, applying the discount below changes only this object and
        // leaves wPrice.Cost as it was.
        Cost cost = new Cost(wPrice.Cost.CostType, wPrice.Cost.CostValue);
		if (discountInfo != null)
		{
			cost.SetValue(wPrice.Cost.CostType, discountInfo.costValue);
		}
        Singleton<PurchaseWorkflow>.inst.StartPurchase(cost, OnPurchaseSuccess);
    }

    public void ClickClose()
    {
        ClosePage();
    }

    private void ClosePage()
    {
        Hide();
    }

    private void OnPurchaseSuccess()
    {
		// The purchase is recorded before the refresh so that the amount and discount lookups see
		// the new state.
		WeaponRecordHelper.PurchaseWeapon(weaponName, discountInfo);
		RefreshPriceAfterPurchase();
        RefreshCurrentAmount();
    }

    public override void OnCreate(PageData data)
    {
    }

    private void RefreshCurrentAmount()
    {
        CurrentAmount = WeaponRecordHelper.GetAmountLeft(weaponName);
        // The localized active label is shown only for an active weapon. Otherwise the tag is
        // cleared.
        if (WeaponRecordHelper.IsWeaponActive(weaponName))
        {
            ActiveTag = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("WeaponActive");
        }
        else
        {
            ActiveTag = string.Empty;
        }
    }

	private void RefreshPriceAfterPurchase()
	{
        // The discount is looked up again, so after a purchase it can change. A null result falls
        // back to the regular price in RefreshPrice.
        RefreshPage(weaponName, Singleton<WeaponDiscountRecordMgr>.inst.IsDiscountWeapon(weaponName));
	}
}
