/*
 * Bindable row model for one market entry. Each display field is an EZData.Property with a plain
 * accessor that reads or writes its value, and MarketPageLogic.FreshMarketModelItem fills them
 * from a MarketRecItem. The same record is kept in marketRecItem, so MarketPurchase can work out
 * the price and pick a purchase flow when the row is bought. MarketPurchase opens a confirmation
 * page chosen by the record's mainClass, a storage-full page for equipment, or a dialog when no
 * stock is left.
 */
using System;
using UnityEngine;
using EZData;

[Transform]
public class MarketModelItem : CommonItemModel
{
    /// <summary>
    /// Source record for this row, replaced on each refresh and left out of Unity serialization.
    /// MarketPurchase reads its fields, so a refresh must have set it before a purchase.
    /// </summary>
    [NonSerialized]
    public MarketRecItem marketRecItem;


    /// <summary>
    /// Integer value of the record's SupplyBox_Market_Class mainClass.
    /// </summary>
    private readonly EZData.Property<int> _privateMarketItemTypeProperty = new EZData.Property<int>();
    public EZData.Property<int> MarketItemTypeProperty
    {
        get
        {
            return _privateMarketItemTypeProperty;
        }
    }

    public int MarketItemType
    {
        get
        {
            return this.MarketItemTypeProperty.GetValue();
        }
        set
        {
            this.MarketItemTypeProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Holds a MarketPageLogic.MarketItemState value: 1 (CanBuy) when Stock is above zero, 2
    /// (SoldOut) otherwise.
    /// </summary>
    private readonly EZData.Property<int> _privateItemStateProperty = new EZData.Property<int>();
    public EZData.Property<int> ItemStateProperty
    {
        get
        {
            return _privateItemStateProperty;
        }
    }

    public int ItemState
    {
        get
        {
            return this.ItemStateProperty.GetValue();
        }
        set
        {
            this.ItemStateProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Remaining count, equal to the record's stock minus rec. It can be zero or negative, and
    /// MarketPurchase only proceeds when it is above zero.
    /// </summary>
    private readonly EZData.Property<int> _privateStockProperty = new EZData.Property<int>();
    public EZData.Property<int> StockProperty
    {
        get
        {
            return _privateStockProperty;
        }
    }

    public int Stock
    {
        get
        {
            return this.StockProperty.GetValue();
        }
        set
        {
            this.StockProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Copied unchanged from the record's amout field.
    /// </summary>
    private readonly EZData.Property<int> _privateAmoutProperty = new EZData.Property<int>();
    public EZData.Property<int> AmoutProperty
    {
        get
        {
            return _privateAmoutProperty;
        }
    }

    public int Amout
    {
        get
        {
            return this.AmoutProperty.GetValue();
        }
        set
        {
            this.AmoutProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Current price: the base cost times (rec + 1), the same formula MarketPurchase uses for the
    /// Cost it passes on.
    /// </summary>
    private readonly EZData.Property<int> _privateCostProperty = new EZData.Property<int>();
    public EZData.Property<int> CostProperty
    {
        get
        {
            return _privateCostProperty;
        }
    }

    public int Cost
    {
        get
        {
            return this.CostProperty.GetValue();
        }
        set
        {
            this.CostProperty.SetValue(value);
        }
    }
    /// <summary>
    /// White when CostHelper.IsMoneyEnough accepts the current price, UIDataUtils.RED_TXT_COLOR
    /// otherwise. It is computed only when the row is refreshed.
    /// </summary>
    private readonly EZData.Property<Color> _privateCostTxtColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> CostTxtColorProperty
    {
        get
        {
            return _privateCostTxtColorProperty;
        }
    }

    public Color CostTxtColor
    {
        get
        {
            return this.CostTxtColorProperty.GetValue();
        }
        set
        {
            this.CostTxtColorProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Sprite name that UIDataUtils.GetCostSprite returns for the record's costType.
    /// </summary>
    private readonly EZData.Property<string> _privateCostIconProperty = new EZData.Property<string>();
    public EZData.Property<string> CostIconProperty
    {
        get
        {
            return _privateCostIconProperty;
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
    /// IconScale and IconAngle go with ItemSpriteName. The page sets a non-zero scale only for P
    /// records (1.5) and T records (1), and writes zero for every other class.
    /// </summary>
    private readonly EZData.Property<Vector3> _privateIconScaleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> IconScaleProperty
    {
        get
        {
            return _privateIconScaleProperty;
        }
    }

    public Vector3 IconScale
    {
        get
        {
            return this.IconScaleProperty.GetValue();
        }
        set
        {
            this.IconScaleProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<Vector3> _privateIconAngleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> IconAngleProperty
    {
        get
        {
            return _privateIconAngleProperty;
        }
    }

    public Vector3 IconAngle
    {
        get
        {
            return this.IconAngleProperty.GetValue();
        }
        set
        {
            this.IconAngleProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Row background sprite: Tab_Bg_1 for Cannon, Missile, CAD, P and T, a level-based sprite for
    /// equipment, and Tab_Bg once the row is sold out.
    /// </summary>
    private readonly EZData.Property<string> _privateTabIconProperty = new EZData.Property<string>();
    public EZData.Property<string> TabIconProperty
    {
        get
        {
            return _privateTabIconProperty;
        }
    }

    public string TabIcon
    {
        get
        {
            return this.TabIconProperty.GetValue();
        }
        set
        {
            this.TabIconProperty.SetValue(value);
        }
    }
    /// <summary>
    /// CAD image and its scale. They are filled only for CAD records, at scale 0.7; every other
    /// class gets empty text and zero scale.
    /// </summary>
    private readonly EZData.Property<string> _privateCADIconProperty = new EZData.Property<string>();
    public EZData.Property<string> CADIconProperty
    {
        get
        {
            return _privateCADIconProperty;
        }
    }

    public string CADIcon
    {
        get
        {
            return this.CADIconProperty.GetValue();
        }
        set
        {
            this.CADIconProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<Vector3> _privateCADIconScaleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> CADIconScaleProperty
    {
        get
        {
            return _privateCADIconScaleProperty;
        }
    }

    public Vector3 CADIconScale
    {
        get
        {
            return this.CADIconScaleProperty.GetValue();
        }
        set
        {
            this.CADIconScaleProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Glow sprite, scale and color are first reset to Glow_White, scale one and a fixed color on
    /// each refresh. Equipment records then replace the sprite with one chosen by level.
    /// </summary>
    private readonly EZData.Property<string> _privateGlowIconProperty = new EZData.Property<string>();
    public EZData.Property<string> GlowIconProperty
    {
        get
        {
            return _privateGlowIconProperty;
        }
    }

    public string GlowIcon
    {
        get
        {
            return this.GlowIconProperty.GetValue();
        }
        set
        {
            this.GlowIconProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Vector3> _privateGlowIconScaleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> GlowIconScaleProperty
    {
        get
        {
            return _privateGlowIconScaleProperty;
        }
    }

    public Vector3 GlowIconScale
    {
        get
        {
            return this.GlowIconScaleProperty.GetValue();
        }
        set
        {
            this.GlowIconScaleProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Color> _privateGlowIconColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> GlowIconColorProperty
    {
        get
        {
            return _privateGlowIconColorProperty;
        }
    }

    public Color GlowIconColor
    {
        get
        {
            return this.GlowIconColorProperty.GetValue();
        }
        set
        {
            this.GlowIconColorProperty.SetValue(value);
        }
    }
    /// <summary>
    /// ShowGrade is true only for CAD records, and only those records get Grade and CategoryColor
    /// from the plane's Category.
    /// </summary>
    private readonly EZData.Property<bool> _privateShowGradeProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ShowGradeProperty
    {
        get
        {
            return _privateShowGradeProperty;
        }
    }

    public bool ShowGrade
    {
        get
        {
            return this.ShowGradeProperty.GetValue();
        }
        set
        {
            this.ShowGradeProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateGradeProperty = new EZData.Property<string>();
    public EZData.Property<string> GradeProperty
    {
        get
        {
            return _privateGradeProperty;
        }
    }

    public string Grade
    {
        get
        {
            return this.GradeProperty.GetValue();
        }
        set
        {
            this.GradeProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Color> _privateCategoryColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> CategoryColorProperty
    {
        get
        {
            return _privateCategoryColorProperty;
        }
    }

    public Color CategoryColor
    {
        get
        {
            return this.CategoryColorProperty.GetValue();
        }
        set
        {
            this.CategoryColorProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Texture path, with its scale and angle, used by Cannon, Missile and equipment records.
    /// Cannon and Missile use a 65 degree Z rotation at scale 0.55; equipment uses scale 0.75 and
    /// an angle chosen by equipment type.
    /// </summary>
    private readonly EZData.Property<string> _privateIconTexProperty = new EZData.Property<string>();
    public EZData.Property<string> IconTexProperty
    {
        get
        {
            return _privateIconTexProperty;
        }
    }

    public string IconTex
    {
        get
        {
            return this.IconTexProperty.GetValue();
        }
        set
        {
            this.IconTexProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<Vector3> _privateIconTexScaleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> IconTexScaleProperty
    {
        get
        {
            return _privateIconTexScaleProperty;
        }
    }

    public Vector3 IconTexScale
    {
        get
        {
            return this.IconTexScaleProperty.GetValue();
        }
        set
        {
            this.IconTexScaleProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<Vector3> _privateIconTexAngleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> IconTexAngleProperty
    {
        get
        {
            return _privateIconTexAngleProperty;
        }
    }

    public Vector3 IconTexAngle
    {
        get
        {
            return this.IconTexAngleProperty.GetValue();
        }
        set
        {
            this.IconTexAngleProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateNatureIconProperty = new EZData.Property<string>();
    public EZData.Property<string> NatureIconProperty
    {
        get
        {
            return _privateNatureIconProperty;
        }
    }

    public string NatureIcon
    {
        get
        {
            return this.NatureIconProperty.GetValue();
        }
        set
        {
            this.NatureIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The page sets ShowNatureIcon to false on every refresh and never assigns NatureIcon.
    /// </summary>
    private readonly EZData.Property<bool> _privateShowNatureIconProperty = new EZData.Property<bool>();
    public EZData.Property<bool> ShowNatureIconProperty
    {
        get
        {
            return _privateShowNatureIconProperty;
        }
    }

    public bool ShowNatureIcon
    {
        get
        {
            return this.ShowNatureIconProperty.GetValue();
        }
        set
        {
            this.ShowNatureIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Starts buying this row. It relies on Stock and marketRecItem from the last refresh, and it
    /// only opens pages; the purchase itself happens there. The price is recomputed from the
    /// record, not read from Cost.
    /// </summary>
    public void MarketPurchase()
    {
        if (Stock > 0)
        {
            Cost cost;
            // Equipment adds a storage check first. When storage is full, no Cost is built and the
            // storage page opens with cantPurchase set to true.
            if (marketRecItem.mainClass == SupplyBox_Market_Class.E)
            {
                //如果装备仓库满了就提示装备仓库已满
                if (EquipRecordMgr.Inst.IsStorageFull())
                {
                    MonoSingleton<PageController>.inst.ShowPopPage(nameof(EquipRepositoryFullPage), PageData.Hash("cantPurchase", true));
                }
                else
                {
                    // Price example: a base cost of 200 with rec 2 gives 200 * 3 = 600, the same
                    // value shown in Cost.
                    cost = new Cost(marketRecItem.costType, marketRecItem.cost * (marketRecItem.rec + 1));
                    MonoSingleton<PageController>.inst.ShowPopPage("MarketEquipConfirmPage", null).GetComponent<MarketEquipConfirmPage>().RefreshPage(marketRecItem, cost, false);
                }
            }
            else if (marketRecItem.mainClass == SupplyBox_Market_Class.CAD)
            {
                // Blueprint records get their own confirmation page with the same price formula.
                cost = new Cost(marketRecItem.costType, marketRecItem.cost * (marketRecItem.rec + 1));
                MonoSingleton<PageController>.inst.ShowPopPage(nameof(MarketBluePrintConfirmPage)).GetComponent<MarketBluePrintConfirmPage>().RefreshPage(marketRecItem, cost);
            }
            else
            {
                // Every other class, including Cannon, Missile, P and T, shares the generic
                // confirmation page.
                cost = new Cost(marketRecItem.costType, marketRecItem.cost * (marketRecItem.rec + 1));
                MonoSingleton<PageController>.inst.ShowPopPage(nameof(MarketConfirmPage)).GetComponent<MarketConfirmPage>().RefreshPage(marketRecItem, cost);
            }
        }
        else
        {
            // Reached when Stock is zero or negative, the same condition that marks the row
            // SoldOut.
            DialogPage.Show("CantPurchase", "MarketCantPurchase", "Ok", null, null);
        }
    }
}
