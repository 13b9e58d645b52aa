/*
 * Confirms the purchase of a market equipment entry, then reveals what was obtained. Before
 * buying, RefreshPage with needShowAttr false shows only the amount, stock and price. A successful
 * purchase starts the EquipAnimation wait coroutine and records the buy. The next "MarketFresh"
 * message cancels the wait, recomputes the price and redraws with needShowAttr true, reading the
 * obtained equipment from UserProfile.inst.MarketPurchaseEquip to show its icon, name, effect and
 * reclaim value. The player can then close the page or reclaim the equipment through OnTapRecycle.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class MarketEquipConfirmPage : BasePage
{
	/// <summary>
	/// Drives the wait animation after a purchase. ClickClose will not hide the page until this
	/// animation reports that it has finished.
	/// </summary>
	public EquipAnimation equipAnimation;

	/// <summary>
	/// Price the buy button charges. It is recomputed after each purchase from the record's base
	/// cost and purchase count.
	/// </summary>
	private Cost cost;

	private string marketItemID;

	private List<Cost> priceList = new List<Cost>();

	private readonly global::EZData.Property<string> _privateTitleProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateNameProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateAttrProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<int> _privateCostValProperty = new global::EZData.Property<int>();

	private readonly global::EZData.Property<Color> _privateCostValColorProperty = new global::EZData.Property<Color>();

	private readonly global::EZData.Property<string> _privateCostIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateTimeProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<int> _privateLeftStockProperty = new global::EZData.Property<int>();

	private readonly global::EZData.Property<string> _privateTabIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<string> _privateGlowIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<Vector3> _privateGlowIconScaleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<Color> _privateGlowIconColorProperty = new global::EZData.Property<Color>();

	private readonly global::EZData.Property<string> _privateIconTexProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<Vector3> _privateIconTexScaleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<Vector3> _privateIconTexAngleProperty = new global::EZData.Property<Vector3>();

	private readonly global::EZData.Property<string> _privateNatureIconProperty = new global::EZData.Property<string>();

	private readonly global::EZData.Property<bool> _privateShowNatureIconProperty = new global::EZData.Property<bool>();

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

	public global::EZData.Property<Color> GlowIconColorProperty => _privateGlowIconColorProperty;

	public Color GlowIconColor
	{
		get
		{
			return GlowIconColorProperty.GetValue();
		}
		set
		{
			GlowIconColorProperty.SetValue(value);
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

	/// <summary>
	/// Reclaim value shown for the obtained equipment. It is created in OnCreate, so OnCreate must
	/// run before RefreshPage is called with needShowAttr true.
	/// </summary>
	public UICostItemModel Recycle
	{
		get;
		set;
	}

	private void OnEnable()
	{
		Messenger.AddListener("MarketFresh", RefreshMarketItem);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener("MarketFresh", RefreshMarketItem);
		CancelInvoke("FreshTimesOnPage");
		// Also stops the wait-animation coroutine that OnTapPurchase started.
		StopAllCoroutines();
	}

	public override void OnCreate(PageData data)
	{
		Recycle = new UICostItemModel();
	}

	/// <summary>
	/// Runs after a market update, which here follows a purchase. It cancels the wait animation and
	/// redraws at the next price, cost * (rec + 1), so 200 becomes 200 * 2 = 400 after one buy. It
	/// then shows the obtained item and schedules the prompt 0.7 seconds later. Nothing is redrawn
	/// or prompted when no MarketRecItem is found for the key.
	/// </summary>
	private void RefreshMarketItem()
	{
		equipAnimation.CancelWaitState();
		if (Singleton<MarketRecordMgr>.inst.GetMarketRecItem(marketItemID) is MarketRecItem marketRecItem)
		{
			cost = new Cost(marketRecItem.costType, marketRecItem.cost * (marketRecItem.rec + 1));
			RefreshPage(marketRecItem, cost, needShowAttr: true);
			Invoke("PromptMsgAfterPurchase", 0.7f);
		}
	}

	private void PromptMsgAfterPurchase()
	{
		string text = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("YouGotThe", Name);
		MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", text, "color", UIDataUtils.GREEN_TXT_COLOR, "keepDepthIfExist", false, "sustain", 3f));
	}

	/// <summary>
	/// needShowAttr false gives the pre-purchase view: amount, stock, title and price. needShowAttr
	/// true gives the post-purchase view, which fills the equipment fields and leaves the price
	/// fields as they were.
	/// </summary>
	public void RefreshPage(MarketRecItem marketRecItem, Cost _cost, bool needShowAttr = false)
	{
		cost = _cost;
		marketItemID = marketRecItem.mainClass.ToString() + "-" + marketRecItem.objectID;
		string attr = string.Empty;
		if (marketRecItem.amout == 1)
		{
			Time = string.Empty;
		}
		else
		{
			// Quantity text: amout 1 shows nothing, and amout 2 shows "X 2".
			Time = "X " + marketRecItem.amout;
		}
		int leftStock = (LeftStock = marketRecItem.stock - marketRecItem.rec);
		if (needShowAttr)
		{
			ShowNatureIcon = false;
			GlowIcon = "Glow_White";
			GlowIconScale = new Vector3(1.32f, 1.32f, 1.32f);
			GlowIconColor = UIDataUtils.ConvertColor(153f, 222f, 255f, 160f);
			MyDebug.Debug.Log(UserProfile.inst.MarketPurchaseEquip);
			// The obtained equipment comes from the user profile, not from marketRecItem. Its
			// record string is dissected for type, level, nature, code and effect index.
			IconTex = UIDataUtils.GetEquipmentIconPath(UserProfile.inst.MarketPurchaseEquip);
			IconTexScale = new Vector3(0.75f, 0.75f, 0.75f);
			EquipmentRecordIndexDetail equipmentRecordIndexDetail = EquipmentRecordIndexDetail.DissectToDetail(UserProfile.inst.MarketPurchaseEquip);
			// Crane and engine icons are rotated 120 degrees, and armor and radar stay upright.
			// Any other type keeps the angle from the previous draw.
			switch (equipmentRecordIndexDetail.equipType)
			{
			case EquipmentType.armor:
				IconTexAngle = Vector3.zero;
				break;
			case EquipmentType.crane:
				IconTexAngle = new Vector3(0f, 0f, 120f);
				break;
			case EquipmentType.engine:
				IconTexAngle = new Vector3(0f, 0f, 120f);
				break;
			case EquipmentType.radar:
				IconTexAngle = Vector3.zero;
				break;
			}
			// Background sprite, glow sprite and glow colour all follow the equipment level.
			TabIcon = UIDataUtils.GetEquipmentBgSprite1(equipmentRecordIndexDetail.level);
			GlowIcon = UIDataUtils.GetEquipmentBgSprite3(equipmentRecordIndexDetail.level);
			GlowIconColor = UIDataUtils.GetEquipmentGlowColor(equipmentRecordIndexDetail.level);
			switch (equipmentRecordIndexDetail.level)
			{
			case 1:
				break;
			case 2:
				GlowIconScale = new Vector3(1.2f, 1.2f, 1.2f);
				break;
			case 3:
				// Only level 3 shows the nature icon; ShowNatureIcon was reset to false above for
				// the other levels.
				ShowNatureIcon = true;
				NatureIcon = UIDataUtils.GetEquipmentNatureIcon(equipmentRecordIndexDetail.nature);
				break;
			}
			GlowIconScale = Vector3.zero;
			EquipmentRecordIndexDetail equipmentRecordIndexDetail2 = EquipmentRecordIndexDetail.DissectToDetail(UserProfile.inst.MarketPurchaseEquip);
			Name = LocalizeUtils.GetEquipmentName(equipmentRecordIndexDetail2);
			EquipmentType equipmentType = EquipmentDataMgr.GetEquipmentType(equipmentRecordIndexDetail.code);
			EquipmentEffect equipmentEffect = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentEffect(equipmentType, equipmentRecordIndexDetail.effectIdx);
			float equipmentAttrValue = DataMgrSingleton<EquipmentDataMgr>.Inst.GetEquipmentAttrValue(equipmentRecordIndexDetail.code, equipmentRecordIndexDetail.level, equipmentRecordIndexDetail.idxInLevel, equipmentRecordIndexDetail.effectIdx);
			// The effect value is a fraction shown as a percentage, so 0.5 displays as "+50%".
			attr = LocalizeUtils.GetEquipmentEffect(equipmentEffect) + " +" + equipmentAttrValue * 100f + "%";
			Attr = attr.Trim('\n');
			// The reclaim payout depends on equipment type and level, and it is shown through the
			// Recycle model.
			Cost reclaim = DataMgrSingleton<EquipmentSynthesizeMgr>.Inst.GetReclaim(equipmentType, equipmentRecordIndexDetail2.level);
			Recycle.CostIcon = UIDataUtils.GetCostSprite(reclaim.CostType);
			Recycle.CostValue = reclaim.CostValue;
			Recycle.CostScale = Vector3.one;
		}
		Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MarketBuyEquip");
		// The price is refreshed only in the pre-purchase view.
		if (!needShowAttr)
		{
			CostIcon = UIDataUtils.GetCostSprite(cost.CostType);
			CostVal = cost.CostValue;
			CostValColor = (CostHelper.IsMoneyEnough(cost) ? Color.white : UIDataUtils.RED_TXT_COLOR);
		}
	}

	/// <summary>
	/// On success, starts the wait animation and records the buy. The result view appears later,
	/// when a "MarketFresh" message reaches RefreshMarketItem.
	/// </summary>
	public void OnTapPurchase()
	{
		priceList.Clear();
		priceList.Add(cost);
		Singleton<PurchaseWorkflow>.inst.StartPurchase(priceList, delegate
		{
			StartCoroutine(equipAnimation.StartWaitAni());
			Singleton<MarketRecordMgr>.inst.MarketPurchase(marketItemID);
		});
	}

	public void ClickClose()
	{
		// Closing is ignored while the purchase animation is still playing.
		if (equipAnimation.IsAnimationPlayFinished())
		{
			MonoSingleton<PageController>.inst.HidePage("MarketEquipConfirmPage");
		}
	}

	/// <summary>
	/// Tries to close the page, then reclaims the equipment recorded in the profile and broadcasts
	/// "ReclaimEquipmentSuccess". The reclaim runs even if the close was ignored. Nothing is
	/// reclaimed when no equipment is recorded.
	/// </summary>
	public void OnTapRecycle()
	{
		ClickClose();
		string marketPurchaseEquip = UserProfile.inst.MarketPurchaseEquip;
		if (!string.IsNullOrEmpty(marketPurchaseEquip))
		{
			EquipRecordMgr.Inst.ReclaimEquipment(marketPurchaseEquip);
			Messenger.Broadcast("ReclaimEquipmentSuccess");
		}
	}
}
