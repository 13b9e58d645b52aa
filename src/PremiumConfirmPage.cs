/*
 * Shows a confirmation popup for one premium item and, when confirmed, runs its purchase.
 * OnBringIn reads the Premium stored under "PremiumItem" in TempData, which
 * PremiumModelItem.ClickBuy puts there before opening this page. RefreshPage copies that Premium
 * into the bindable properties and the PriceList collection. The item field keeps the Premium so
 * that OnTapPurchase can pass its price to PurchaseWorkflow and, in the callback, record the
 * purchase and add up the spent cost values. RefreshPage must run before OnTapPurchase, because
 * the purchase reads item.
 */
using EZData;
using UnityEngine;

public class PremiumConfirmPage : BasePage
{
  private readonly Property<string> _privateNameProperty;
  private readonly Property<string> _privatePremiumIconProperty;
  private readonly Property<string> _privateTimeProperty;
  private readonly Collection<PremiumCostModel> _privatePriceList;
  private readonly Property<string> _privateAttrProperty;
  private readonly Property<string> _privateTitleProperty;
  /// <summary>
  /// The Premium last passed to RefreshPage. It is read again inside the purchase callback, so it
  /// must still hold the same item when that callback runs.
  /// </summary>
  private Premium item;

  public PremiumConfirmPage()
  {
    this._privateNameProperty = new Property<string>();
    this._privatePremiumIconProperty = new Property<string>();
    this._privateTimeProperty = new Property<string>();
    this._privatePriceList = new Collection<PremiumCostModel>(false);
    this._privateAttrProperty = new Property<string>();
    this._privateTitleProperty = new Property<string>();
  }

  public Property<string> NameProperty
  {
    get
    {
      return this._privateNameProperty;
    }
  }

  public string Name
  {
    get
    {
      return ((Variant<string>) this.NameProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.NameProperty).SetValue(value);
    }
  }

  public Property<string> PremiumIconProperty
  {
    get
    {
      return this._privatePremiumIconProperty;
    }
  }

  public string PremiumIcon
  {
    get
    {
      return ((Variant<string>) this.PremiumIconProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.PremiumIconProperty).SetValue(value);
    }
  }

  public Property<string> TimeProperty
  {
    get
    {
      return this._privateTimeProperty;
    }
  }

  public string Time
  {
    get
    {
      return ((Variant<string>) this.TimeProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.TimeProperty).SetValue(value);
    }
  }

  public Collection<PremiumCostModel> PriceList
  {
    get
    {
      return this._privatePriceList;
    }
  }

  public Property<string> AttrProperty
  {
    get
    {
      return this._privateAttrProperty;
    }
  }

  public string Attr
  {
    get
    {
      return ((Variant<string>) this.AttrProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.AttrProperty).SetValue(value);
    }
  }

  public Property<string> TitleProperty
  {
    get
    {
      return this._privateTitleProperty;
    }
  }

  public string Title
  {
    get
    {
      return ((Variant<string>) this.TitleProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.TitleProperty).SetValue(value);
    }
  }

  public override void OnCreate(PageData data)
  {
  }

  public override void OnBringIn(PageData data)
  {
    // The item comes from TempData rather than from PageData, so it must be stored under this
    // exact key before the page is shown.
    Premium obj = (Premium) MonoSingleton<TempData>.inst.Get("PremiumItem");
    this.RefreshPage(obj);
  }

  public void RefreshPage(Premium _dataItem)
  {
    this.item = _dataItem;
    this.PremiumIcon = UIDataUtils.GetPremiumSprite_Small(this.item.id);
    this.Name = LocalizeUtils.GetPremiumName(this.item.type);
    this.Time = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("SustainTime") + ": +" + TimeFormatter.FormatTime(this.item.time, TimeFormatter.TimeUnitType.t2);
    // Existing PriceList entries are reused by index and only missing ones are added, so bound
    // widgets are updated in place. For example, with 3 entries and 2 prices, entries 0 and 1 are
    // rewritten and the loop below removes entry 2.
    for (int index = 0; index < this.item.price.Count; ++index)
    {
      PremiumCostModel premiumCostModel = (PremiumCostModel) null;
      if (this.PriceList.Count > index)
      {
        premiumCostModel = this.PriceList.GetItem(index);
      }
      else
      {
        premiumCostModel = new PremiumCostModel();
        this.PriceList.Add(premiumCostModel);
      }
      premiumCostModel.CostIcon = UIDataUtils.GetCostSprite(this.item.price[index].CostType);
      premiumCostModel.CostValue = this.item.price[index].CostValue;
      premiumCostModel.CostScale = Vector3.one;
      // Each cost is checked on its own, so only the costs the player cannot afford are coloured
      // red.
      bool flag = CostHelper.IsMoneyEnough(this.item.price[index], false);
      premiumCostModel.CostValueColor = flag ? Color.white : UIDataUtils.RED_TXT_COLOR;
    }
    // Removing at index price.Count shortens the list by one on each pass until it matches the
    // price count. An empty price list clears it.
    while (this.PriceList.Count > this.item.price.Count)
      this.PriceList.Remove(this.item.price.Count);
    this.Attr = PremiumModelItem.GetDesc(this.item);
    this.Title = LocalizeUtils.GetPremiumName(this.item.type);
  }

  public void ClickClose()
  {
    this.Hide();
  }

  public void OnTapPurchase()
  {
    // The page hides before the purchase starts. The callback can still use item, because only
    // RefreshPage assigns that field.
    this.ClickClose();
    Singleton<PurchaseWorkflow>.inst.StartPurchase(this.item.price, (System.Action) (() =>
    {
      PremiumRecordMgr.Inst.PurchasePremium(this.item.id);
      // Sums CostValue over every cost of the item, whatever its type. For example, costs of 100
      // and 50 add 150 to SpendPxCnt before the achievement check.
      int num = 0;
      foreach (Cost cost in this.item.price)
        num += cost.CostValue;
      Singleton<BattleRecordMgr>.inst.SpendPxCnt += num;
      Singleton<AchievementManager>.inst.UnlockAchievement(AchievementUnlockType.SpendPxCnt);
    }));
  }
}
