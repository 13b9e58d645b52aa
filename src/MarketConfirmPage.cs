/*
 * Shows a purchase confirmation for one market entry, either a weapon or an item named by a
 * CostType member, and carries out the buy. RefreshPage fills the EZData properties the UI binds
 * to and stores the entry key and price in marketItemID and cost. OnTapPurchase and
 * RefreshMarketItem both read those two fields, so RefreshPage must run first. Purchasing goes
 * through PurchaseWorkflow, and its success callback records the buy with MarketRecordMgr and
 * shows a prompt. While the page is enabled, a "MarketFresh" message makes it look the entry up
 * again by key and redraw it at the updated price.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class MarketConfirmPage : BasePage
{
	/// <summary>
	/// Price the buy button charges. RefreshPage sets it from its caller and RefreshMarketItem
	/// recomputes it, then OnTapPurchase passes it to PurchaseWorkflow.
	/// </summary>
	private Cost cost;

	/// <summary>
	/// Key built as the mainClass name, "-", then objectID, for example "Cannon-" followed by the
	/// object ID. It is used both to look the entry up again and to record the purchase.
	/// </summary>
	private string marketItemID;

	/// <summary>
	/// Reused list that holds only the current cost. It is cleared before each purchase so earlier
	/// prices never build up in it.
	/// </summary>
	private List<Cost> priceList = new List<Cost>();

	/// <summary>
	/// Each private EZData property backs the public pair of the same name. The UI binds to the
	/// Property objects, and the plain getters and setters read and write through them.
	/// </summary>
	private readonly global::EZData.Property<string> _privateTitleProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<bool> _privateIsAttrTypeProperty = new global::EZData.Property<bool>();

	private readonly global::EZData.Property<bool> _privateIsNoAttrTypeProperty = new global::EZData.Property<bool>();

	private readonly global::EZData.Property<string> _privateNameProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<Vector3> _privateIconScaleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<Vector3> _privateIconAngleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<string> _privateAttrProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<int> _privateCostValProperty = new global::EZData.Property<int>();

	private readonly global::EZData.Property<Color> _privateCostValColorProperty = new global::EZData.Property<Color>();

	private readonly global::EZData.Property<string> _privateCostIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateTimeProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<int> _privateLeftStockProperty = new global::EZData.Property<int>();

	private readonly global::EZData.Property<bool> _privateIsEquipProperty = new global::EZData.Property<bool>();

	private readonly global::EZData.Property<string> _privateTabIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateGlowIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<Vector3> _privateGlowIconScaleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<string> _privateIconTexProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<Vector3> _privateIconTexScaleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<Vector3> _privateIconTexAngleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<string> _privateNatureIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<bool> _privateShowNatureIconProperty = new global::EZData.Property<bool>();

	private readonly global::EZData.Property<int> _privateCurrentAmountProperty = new global::EZData.Property<int>();

	private readonly global::EZData.Property<string> _privateCurrentAmountHintProperty = new global::EZData.Property<string>();

	public global::EZData.Property<string> TitleProperty => _privateTitleProperty;

	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public global::EZData.Property<bool> IsAttrTypeProperty => _privateIsAttrTypeProperty;

	public bool IsAttrType
	{
		get
		{
			return IsAttrTypeProperty.GetValue();
		}
		set
		{
			IsAttrTypeProperty.SetValue(value);
		}
	}

	public global::EZData.Property<bool> IsNoAttrTypeProperty => _privateIsNoAttrTypeProperty;

	public bool IsNoAttrType
	{
		get
		{
			return IsNoAttrTypeProperty.GetValue();
		}
		set
		{
			IsNoAttrTypeProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> NameProperty => _privateNameProperty;

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> IconProperty => _privateIconProperty;

	public string Icon
	{
		get
		{
			return IconProperty.GetValue();
		}
		set
		{
			IconProperty.SetValue(value);
		}
	}

	public global::EZData.Property<Vector3> IconScaleProperty => _privateIconScaleProperty;

	public Vector3 IconScale
	{
		get
		{
			return IconScaleProperty.GetValue();
		}
		set
		{
			IconScaleProperty.SetValue(value);
		}
	}

	public global::EZData.Property<Vector3> IconAngleProperty => _privateIconAngleProperty;

	public Vector3 IconAngle
	{
		get
		{
			return IconAngleProperty.GetValue();
		}
		set
		{
			IconAngleProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> AttrProperty => _privateAttrProperty;

	public string Attr
	{
		get
		{
			return AttrProperty.GetValue();
		}
		set
		{
			AttrProperty.SetValue(value);
		}
	}

	public global::EZData.Property<int> CostValProperty => _privateCostValProperty;

	public int CostVal
	{
		get
		{
			return CostValProperty.GetValue();
		}
		set
		{
			CostValProperty.SetValue(value);
		}
	}

	public global::EZData.Property<Color> CostValColorProperty => _privateCostValColorProperty;

	public Color CostValColor
	{
		get
		{
			return CostValColorProperty.GetValue();
		}
		set
		{
			CostValColorProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> CostIconProperty => _privateCostIconProperty;

	public string CostIcon
	{
		get
		{
			return CostIconProperty.GetValue();
		}
		set
		{
			CostIconProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> TimeProperty => _privateTimeProperty;

	public string Time
	{
		get
		{
			return TimeProperty.GetValue();
		}
		set
		{
			TimeProperty.SetValue(value);
		}
	}

	public global::EZData.Property<int> LeftStockProperty => _privateLeftStockProperty;

	public int LeftStock
	{
		get
		{
			return LeftStockProperty.GetValue();
		}
		set
		{
			LeftStockProperty.SetValue(value);
		}
	}

	public global::EZData.Property<bool> IsEquipProperty => _privateIsEquipProperty;

	public bool IsEquip
	{
		get
		{
			return IsEquipProperty.GetValue();
		}
		set
		{
			IsEquipProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> TabIconProperty => _privateTabIconProperty;

	public string TabIcon
	{
		get
		{
			return TabIconProperty.GetValue();
		}
		set
		{
			TabIconProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> GlowIconProperty => _privateGlowIconProperty;

	public string GlowIcon
	{
		get
		{
			return GlowIconProperty.GetValue();
		}
		set
		{
			GlowIconProperty.SetValue(value);
		}
	}

	public global::EZData.Property<Vector3> GlowIconScaleProperty => _privateGlowIconScaleProperty;

	public Vector3 GlowIconScale
	{
		get
		{
			return GlowIconScaleProperty.GetValue();
		}
		set
		{
			GlowIconScaleProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> IconTexProperty => _privateIconTexProperty;

	public string IconTex
	{
		get
		{
			return IconTexProperty.GetValue();
		}
		set
		{
			IconTexProperty.SetValue(value);
		}
	}

	public global::EZData.Property<Vector3> IconTexScaleProperty => _privateIconTexScaleProperty;

	public Vector3 IconTexScale
	{
		get
		{
			return IconTexScaleProperty.GetValue();
		}
		set
		{
			IconTexScaleProperty.SetValue(value);
		}
	}

	public global::EZData.Property<Vector3> IconTexAngleProperty => _privateIconTexAngleProperty;

	public Vector3 IconTexAngle
	{
		get
		{
			return IconTexAngleProperty.GetValue();
		}
		set
		{
			IconTexAngleProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> NatureIconProperty => _privateNatureIconProperty;

	public string NatureIcon
	{
		get
		{
			return NatureIconProperty.GetValue();
		}
		set
		{
			NatureIconProperty.SetValue(value);
		}
	}

	public global::EZData.Property<bool> ShowNatureIconProperty => _privateShowNatureIconProperty;

	public bool ShowNatureIcon
	{
		get
		{
			return ShowNatureIconProperty.GetValue();
		}
		set
		{
			ShowNatureIconProperty.SetValue(value);
		}
	}

	public global::EZData.Property<int> CurrentAmountProperty => _privateCurrentAmountProperty;

	public int CurrentAmount
	{
		get
		{
			return CurrentAmountProperty.GetValue();
		}
		set
		{
			CurrentAmountProperty.SetValue(value);
		}
	}

	public global::EZData.Property<string> CurrentAmountHintProperty => _privateCurrentAmountHintProperty;

	public string CurrentAmountHint
	{
		get
		{
			return CurrentAmountHintProperty.GetValue();
		}
		set
		{
			CurrentAmountHintProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Subscribes only while enabled and is paired with the removal in OnDisable, so a hidden page
	/// does not redraw on market updates.
	/// </summary>
	private void OnEnable()
	{
		Messenger.AddListener("MarketFresh", RefreshMarketItem);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("MarketFresh", RefreshMarketItem);
		// Stops the once-per-second repeat started at the end of RefreshPage.
		CancelInvoke("FreshTimesOnPage");
	}

	/// <summary>
	/// Page data is ignored here; content arrives only through RefreshPage.
	/// </summary>
	public override void OnCreate(PageData data)
	{
	}

	/// <summary>
	/// Redraws after a market update, with a price that scales with the number already bought. For
	/// example, base cost 100 with rec 2 gives 100 * 3 = 300. Nothing happens when the lookup does
	/// not yield a MarketRecItem for the stored key.
	/// </summary>
	private void RefreshMarketItem()
	{
		if (Singleton<MarketRecordMgr>.inst.GetMarketRecItem(marketItemID) is MarketRecItem marketRecItem)
		{
			cost = new Cost(marketRecItem.costType, marketRecItem.cost * (marketRecItem.rec + 1));
			RefreshPage(marketRecItem, cost);
		}
	}

	/// <summary>
	/// Resets every display field, then fills only the fields that match the entry's class. The
	/// supplied cost is what the button will charge, and the caller computes it.
	/// </summary>
	public void RefreshPage(MarketRecItem marketRecItem, Cost _cost)
	{
		cost = _cost;
		marketItemID = marketRecItem.mainClass.ToString() + "-" + marketRecItem.objectID;
		string text = string.Empty;
		// Quantity per purchase: amout 1 shows no text, and amout 3 shows "x 3".
		if (marketRecItem.amout == 1)
		{
			Time = string.Empty;
		}
		else
		{
			Time = "x " + marketRecItem.amout;
		}
		// Remaining stock is stock minus times bought, so stock 5 with rec 2 gives 3.
		// OnTapPurchase reads this value to decide whether to close.
		int leftStock = (LeftStock = marketRecItem.stock - marketRecItem.rec);
		// Clears flags and icon transforms left from a previous entry, because each case below
		// sets only the fields it needs. A mainClass with no case keeps these cleared values.
		IsAttrType = false;
		IsNoAttrType = false;
		IsEquip = false;
		ShowNatureIcon = false;
		Icon = string.Empty;
		IconAngle = Vector3.zero;
		IconScale = Vector3.zero;
		IconTex = string.Empty;
		IconTexAngle = Vector3.zero;
		IconTexScale = Vector3.zero;
		GlowIcon = "Glow_White";
		GlowIconScale = new Vector3(1.65f, 1.65f, 1.65f);
		switch (marketRecItem.mainClass)
		{
		case SupplyBox_Market_Class.Cannon:
		case SupplyBox_Market_Class.Missile:
		{
			string objectID = marketRecItem.objectID;
			IsAttrType = true;
			// Builds one line per shown weapon property: the localized name, ": [-]", then the
			// base plane attribute plus the weapon's bonus. For example, base 10 with bonus 2.5
			// shows 12.5.
			foreach (KeyValuePair<WeaponPropertyType, float> item in DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponPropertyShow(objectID))
			{
				PlaneAttrType type = PlaneAttrCalc.WeaponPropertyTypeToPlaneAttrType(item.Key);
				float basicAttr = DataMgrSingleton<PlaneAttrMgr>.Inst.GetBasicAttr(type);
				string text2 = text;
				text = text2 + LocalizeUtils.GetWeaponPropertyName(item.Key) + ": [-]" + (basicAttr + item.Value) + "\n";
			}
			TabIcon = "Bg_equipment4";
			IconTex = "Texture/Weapons/" + UIDataUtils.GetWeaponSprite(objectID);
			Name = LocalizeUtils.GetWeaponName(objectID);
			IconTexScale = new Vector3(0.55f, 0.55f, 0.55f);
			IconTexAngle = new Vector3(0f, 0f, 65f);
			Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MarketBuyWeapon");
			CurrentAmount = WeaponRecordHelper.GetAmountLeft(objectID);
			CurrentAmountHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CurrentAmount");
			break;
		}
		case SupplyBox_Market_Class.P:
		{
			IsNoAttrType = true;
			// objectID must be the exact name of a CostType member, because Enum.Parse throws
			// otherwise.
			CostType costType = (CostType)Enum.Parse(typeof(CostType), marketRecItem.objectID);
			TabIcon = "Bg_equipment4";
			Icon = UIDataUtils.GetCostSprite(costType);
			IconScale = new Vector3(1.5f, 1.5f, 1.5f);
			IconAngle = Vector3.zero;
			Name = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CostName_" + marketRecItem.objectID);
			Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MarketBuyParts");
			// Replaces the amount text set earlier, so this class always shows "x 1" whatever
			// amout is.
			Time = "x 1";
			CurrentAmount = CostHelper.GetOwnVal(costType);
			CurrentAmountHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CurrentAmount2");
			break;
		}
		case SupplyBox_Market_Class.T:
		{
			IsNoAttrType = true;
			CostType costType2 = (CostType)Enum.Parse(typeof(CostType), marketRecItem.objectID);
			TabIcon = "Bg_equipment4";
			Icon = UIDataUtils.GetCostSprite(costType2);
			IconScale = new Vector3(1f, 1f, 1f);
			IconAngle = Vector3.zero;
			Name = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("RawMat_T1");
			Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MarketBuyChip");
			CurrentAmount = CostHelper.GetOwnVal(costType2);
			CurrentAmountHint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CurrentAmount2");
			break;
		}
		}
		// Drops the newline the loop leaves after the last line. Classes without a property loop
		// end up with an empty string.
		Attr = text.Trim('\n');
		CostIcon = UIDataUtils.GetCostSprite(cost.CostType);
		CostVal = cost.CostValue;
		// The price shows white when the player can afford it and red otherwise.
		CostValColor = (CostHelper.IsMoneyEnough(cost) ? Color.white : UIDataUtils.RED_TXT_COLOR);
		// Calls FreshTimesOnPage at once and then every second until OnDisable cancels it.
		InvokeRepeating("FreshTimesOnPage", 0f, 1f);
	}

	private void FreshTimesOnPage()
	{
	}

	/// <summary>
	/// Charges the stored cost. The callback runs only when PurchaseWorkflow reports success.
	/// </summary>
	public void OnTapPurchase()
	{
		priceList.Clear();
		priceList.Add(cost);
		Singleton<PurchaseWorkflow>.inst.StartPurchase(priceList, delegate
		{
			// LeftStock still holds the count from before this buy, so a value of 1 means the last
			// unit was just taken and the page closes. The record and the prompt still follow the
			// close.
			if (LeftStock <= 1)
			{
				ClickClose();
			}
			Singleton<MarketRecordMgr>.inst.MarketPurchase(marketItemID);
			PromptMsgAfterPurchase();
		});
	}

	public void ClickClose()
	{
		MonoSingleton<PageController>.inst.HidePage("MarketConfirmPage");
	}

	/// <summary>
	/// Shows a green pop-up for 3 seconds with the localized "YouGotThe" text, filled with the
	/// current Name.
	/// </summary>
	private void PromptMsgAfterPurchase()
	{
		string text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("YouGotThe", Name);
		MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", text, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false, "sustain", 3f));
	}
}
