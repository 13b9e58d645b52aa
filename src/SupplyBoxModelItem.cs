/*
 * Represents one supply box in the shop list. It keeps the box type and the full Cost for buying,
 * plus bound display values for the price, price color, cost icon, sprite scale and tab icon.
 * SupplyBoxPageLogic fills these in InitPage, and Purchase passes the type and cost to the
 * purchase popup.
 */
using EZData;
using UnityEngine;

public class SupplyBoxModelItem : CommonItemModel
{
	public SupplyBoxType supplyBoxType { get; set; }

	/// <summary>
	/// The full Cost object, kept apart from the int Cost property below, which holds only its
	/// number for display. The affordability checks and Purchase both use this field.
	/// </summary>
	public Cost cost;

	private readonly Property<int> _privateCostProperty = new Property<int>();

	private readonly Property<Color> _privateCostTxtColorProperty = new Property<Color>();

	private readonly Property<string> _privateCostIconProperty = new Property<string>();

	private readonly Property<Vector3> _privateItemSpriteScaleProperty = new Property<Vector3>();

	private readonly Property<string> _privateTabIconProperty = new Property<string>();

	public Property<int> CostProperty
	{
		get
		{
			return this._privateCostProperty;
		}
	}

	public int Cost
	{
		get
		{
			return CostProperty.GetValue();
		}
		set
		{
			CostProperty.SetValue(value);
		}
	}

	public Property<Color> CostTxtColorProperty
	{
		get
		{
			return this._privateCostTxtColorProperty;
		}
	}

	public Color CostTxtColor
	{
		get
		{
			return CostTxtColorProperty.GetValue();
		}
		set
		{
			CostTxtColorProperty.SetValue(value);
		}
	}

	public Property<string> CostIconProperty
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
			return CostIconProperty.GetValue();
		}
		set
		{
			CostIconProperty.SetValue(value);
		}
	}

	public Property<Vector3> ItemSpriteScaleProperty
	{
		get
		{
			return this._privateItemSpriteScaleProperty;
		}
	}

	public Vector3 ItemSpriteScale
	{
		get
		{
			return ItemSpriteScaleProperty.GetValue();
		}
		set
		{
			ItemSpriteScaleProperty.SetValue(value);
		}
	}

	public Property<string> TabIconProperty
	{
		get
		{
			return this._privateTabIconProperty;
		}
	}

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

	public void Purchase()
	{
		// Opens the popup by page name, then passes the box type and cost to its
		// SupplyBoxPurchasePage component. SetBoxInfo runs on the page object that ShowPopPage
		// returned.
		var page = MonoSingleton<PageController>.inst.ShowPopPage("SupplyPurchasePage", null);
		page.GetComponent<SupplyBoxPurchasePage>().SetBoxInfo(supplyBoxType, cost);
	}
}
