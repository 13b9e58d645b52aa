/*
 * Represents one premium row in the premium list. It holds the row's bound texts, a remaining-time
 * flag and the price entries, together with the Premium the row was built from. PremiumPageLogic
 * fills every field. ClickBuy checks whether the whole price can be paid, then either hands the
 * Premium to PremiumConfirmPage through TempData or shows a red not-enough message. The static
 * GetDesc builds the localized description plus a coloured bonus value, and PremiumConfirmPage
 * uses it as well.
 */
using EZData;

public class PremiumModelItem : CommonItemModel
{
  private readonly Property<string> _privateTitleProperty = new Property<string>();
  private readonly Property<string> _privateDescProperty = new Property<string>();
  private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
  private readonly Property<string> _privatePurchaseTimeProperty = new Property<string>();
  private readonly Property<bool> _privateHasTimeProperty = new Property<bool>();
  private readonly Property<string> _privateLeftTimeHintProperty = new Property<string>();
  private readonly Collection<PremiumCostModel> _privatePriceList = new Collection<PremiumCostModel>(false);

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

  public Property<string> DescProperty
  {
    get
    {
      return this._privateDescProperty;
    }
  }

  public string Desc
  {
    get
    {
      return ((Variant<string>) this.DescProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.DescProperty).SetValue(value);
    }
  }

  public Property<string> TimeLeftProperty
  {
    get
    {
      return this._privateTimeLeftProperty;
    }
  }

  public string TimeLeft
  {
    get
    {
      return ((Variant<string>) this.TimeLeftProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.TimeLeftProperty).SetValue(value);
    }
  }

  public Property<string> PurchaseTimeProperty
  {
    get
    {
      return this._privatePurchaseTimeProperty;
    }
  }

  public string PurchaseTime
  {
    get
    {
      return ((Variant<string>) this.PurchaseTimeProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.PurchaseTimeProperty).SetValue(value);
    }
  }

  public Property<bool> HasTimeProperty
  {
    get
    {
      return this._privateHasTimeProperty;
    }
  }

  public bool HasTime
  {
    get
    {
      return ((Variant<bool>) this.HasTimeProperty).GetValue();
    }
    set
    {
      ((Variant<bool>) this.HasTimeProperty).SetValue(value);
    }
  }

  public Property<string> LeftTimeHintProperty
  {
    get
    {
      return this._privateLeftTimeHintProperty;
    }
  }

  public string LeftTimeHint
  {
    get
    {
      return ((Variant<string>) this.LeftTimeHintProperty).GetValue();
    }
    set
    {
      ((Variant<string>) this.LeftTimeHintProperty).SetValue(value);
    }
  }

  public Collection<PremiumCostModel> PriceList
  {
    get
    {
      return this._privatePriceList;
    }
  }

  public int PremiumId { get; set; }

  /// <summary>
  /// Must be set before ClickBuy runs, since both the price check and the item stored for the
  /// confirm page come from it.
  /// </summary>
  public Premium PremiumData { get; set; }

  public void ClickBuy()
  {
    GeneralMsgDialog.Hide(1);
    // Checks the full price list at once, unlike the per-cost checks that colour individual
    // entries red.
    if (CostHelper.IsMoneyEnough(this.PremiumData.price, false))
    {
      // PremiumConfirmPage.OnBringIn reads this key, so the item must be stored before that page
      // is shown.
      MonoSingleton<TempData>.inst.Put("PremiumItem", (object) this.PremiumData);
      MonoSingleton<PageController>.inst.ShowPopPage("PremiumConfirmPage", (PageData) null);
    }
    else
    {
      string msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PMNotEnough");
      // Shows the localized message in red with a sustain value of 3, and without keeping an
      // existing depth.
      MonoSingleton<PageController>.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", (object) msg, "color", (object) UIDataUtils.RED_TXT_COLOR, "keepDepthIfExist", (object) false, "sustain", (object) 3f));
    }
  }

  public static string GetDesc(Premium item)
  {
    string premiumDesc = LocalizeUtils.GetPremiumDesc(item.type);
    string str = string.Empty;
    // Formats item.affect by type. Exp and Gold become a truncated multiplier, so affect 2 gives
    // "x2". Attack, MissileReload, EnergyRecover and DamageReduce become a truncated percent, so
    // 0.25 gives "+25%". Armor shows the raw float, for example "+5". Any other type leaves the
    // value empty.
    switch (item.type)
    {
      case PremiumType.Exp:
        str = "x" + (object) (int) item.affect;
        break;
      case PremiumType.Gold:
        str = "x" + (object) (int) item.affect;
        break;
      case PremiumType.Attack:
        str = "+" + (object) (int) (item.affect * 100f) + "%";
        break;
      case PremiumType.Armor:
        str = "+" + (object) item.affect;
        break;
      case PremiumType.MissileReload:
        str = "+" + (object) (int) (item.affect * 100f) + "%";
        break;
      case PremiumType.EnergyRecover:
        str = "+" + (object) (int) (item.affect * 100f) + "%";
        break;
      case PremiumType.DamageReduce:
        str = "+" + (object) (int) (item.affect * 100f) + "%";
        break;
    }
    // The value is wrapped in an inline colour tag and appended, after a space, to the localized
    // description.
    string valueTxt = "[2eff00]" + str + "[-]";
    return premiumDesc + " " + valueTxt;
  }
}
