/*
 * Shows the current push pack. OnBringIn clears the IAP pack hint, reads the pack from
 * PushPackManager, and fills the bound properties and the weapon Table; if there is no pack it
 * closes at once. Update refreshes the remaining-time text every frame and closes the page once
 * that time goes negative. ClickBuy closes the page first and then starts a purchase of one unit
 * of productId, if one is set.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class PushPackPurchasePageLogic : BasePage
{
	/// <summary>
	/// Filled by OnBringIn from the pack's productId; ClickBuy skips the purchase while it is null
	/// or empty.
	/// </summary>
	public string productId;

	/// <summary>
	/// Both grids are repositioned after OnBringIn refreshes the data.
	/// </summary>
	public UIGrid grid1;

	public UIGrid grid2;

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	private readonly Property<string> _privatePriceProperty = new Property<string>();

	private readonly Property<string> _privateScaleProperty = new Property<string>();

	private readonly Property<string> _privateLeftTimeProperty = new Property<string>();

	private readonly Property<int> _privateDiamondProperty = new Property<int>();

	private readonly Property<int> _privateGoldProperty = new Property<int>();

	private readonly Property<string> _privateWeaponName1Property = new Property<string>();

	private readonly Property<int> _privateWeaponCount1Property = new Property<int>();

	private readonly Property<string> _privateWeaponName2Property = new Property<string>();

	private readonly Property<int> _privateWeaponCount2Property = new Property<int>();

	/// <summary>
	/// Rows of weapon rewards shown for the pack, one WeaponItem per weapon entry.
	/// </summary>
	private readonly Collection<WeaponItem> _privateTable = new Collection<WeaponItem>(false);

	private readonly Property<string> _privatePushPackTipProperty = new Property<string>();

	public PushPackPurchasePageLogic()
	{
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
			return this.TitleProperty.GetValue();
		}
		set
		{
			this.TitleProperty.SetValue(value);
		}
	}

	public Property<string> PriceProperty
	{
		get
		{
			return this._privatePriceProperty;
		}
	}

	public string Price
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

	public Property<string> ScaleProperty
	{
		get
		{
			return this._privateScaleProperty;
		}
	}

	public string Scale
	{
		get
		{
			return this.ScaleProperty.GetValue();
		}
		set
		{
			this.ScaleProperty.SetValue(value);
		}
	}

	public Property<string> LeftTimeProperty
	{
		get
		{
			return this._privateLeftTimeProperty;
		}
	}

	public string LeftTime
	{
		get
		{
			return this.LeftTimeProperty.GetValue();
		}
		set
		{
			this.LeftTimeProperty.SetValue(value);
		}
	}

	public Property<int> DiamondProperty
	{
		get
		{
			return this._privateDiamondProperty;
		}
	}

	public int Diamond
	{
		get
		{
			return this.DiamondProperty.GetValue();
		}
		set
		{
			this.DiamondProperty.SetValue(value);
		}
	}

	public Property<int> GoldProperty
	{
		get
		{
			return this._privateGoldProperty;
		}
	}

	public int Gold
	{
		get
		{
			return this.GoldProperty.GetValue();
		}
		set
		{
			this.GoldProperty.SetValue(value);
		}
	}

	public Property<string> WeaponName1Property
	{
		get
		{
			return this._privateWeaponName1Property;
		}
	}

	public string WeaponName1
	{
		get
		{
			return this.WeaponName1Property.GetValue();
		}
		set
		{
			this.WeaponName1Property.SetValue(value);
		}
	}

	public Property<int> WeaponCount1Property
	{
		get
		{
			return this._privateWeaponCount1Property;
		}
	}

	public int WeaponCount1
	{
		get
		{
			return this.WeaponCount1Property.GetValue();
		}
		set
		{
			this.WeaponCount1Property.SetValue(value);
		}
	}

	public Property<string> WeaponName2Property
	{
		get
		{
			return this._privateWeaponName2Property;
		}
	}

	public string WeaponName2
	{
		get
		{
			return this.WeaponName2Property.GetValue();
		}
		set
		{
			this.WeaponName2Property.SetValue(value);
		}
	}

	public Property<int> WeaponCount2Property
	{
		get
		{
			return this._privateWeaponCount2Property;
		}
	}

	public int WeaponCount2
	{
		get
		{
			return this.WeaponCount2Property.GetValue();
		}
		set
		{
			this.WeaponCount2Property.SetValue(value);
		}
	}

	public Collection<WeaponItem> Table
	{
		get
		{
			return this._privateTable;
		}
	}

	public Property<string> PushPackTipProperty
	{
		get
		{
			return this._privatePushPackTipProperty;
		}
	}

	public string PushPackTip
	{
		get
		{
			return this.PushPackTipProperty.GetValue();
		}
		set
		{
			this.PushPackTipProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The page is hidden before the purchase is requested, so it closes even when productId is
	/// empty.
	/// </summary>
	public void ClickBuy()
	{
		this.ClickClose();
		if (!string.IsNullOrEmpty(this.productId))
		{
			Singleton<IAPManager>.inst.PurchaseProduct(this.productId, 1);
		}
	}

	public void ClickClose()
	{
		this.Hide();
	}

	public override void OnCreate(PageData data)
	{
	}

	public override void OnBringIn(PageData data)
	{
		// The pack hint on the main UI is cleared as soon as this page is brought in, whether or
		// not a pack is found.
		Singleton<MainUIHintMgr>.inst.IAPPackHint = false;
		IAPProduct pushPack = Singleton<PushPackManager>.inst.GetPushPack();
		if (pushPack != null)
		{
			this.Title = LocalizeUtils.GetIAPName(pushPack.name);
			this.Scale = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(pushPack.scale, new object[0]);
			this.PushPackTip = LocalizeUtils.GetPushPackTip(pushPack.name);
			this.Price = pushPack.price;
			this.productId = pushPack.productId;
			this.Diamond = pushPack.diamond;
			this.Gold = pushPack.gold;
			// Row num is taken from Table if it already has that many rows; otherwise a new
			// WeaponItem is appended. Each weapon entry therefore fills the next row in order.
			this.Table.Clear();
			if (pushPack.weapons != null)
			{
				int num = 0;
				foreach (KeyValuePair<string, object> current in pushPack.weapons)
				{
					WeaponItem weaponItem;
					if (this.Table.Count > num)
					{
						weaponItem = this.Table.GetItem(num);
					}
					else
					{
						weaponItem = new WeaponItem();
						this.Table.Add(weaponItem);
					}
					// The entry value is parsed as an int from its string form, and the weapon key
					// provides both the sprite name and the localized name.
					weaponItem.WeaponCount = int.Parse(current.Value.ToString());
					weaponItem.WeaponItemName = UIDataUtils.GetWeaponSprite(current.Key);
					weaponItem.WeaponName = LocalizeUtils.GetWeaponName(current.Key);
					num++;
				}
			}
			// Repositioning is requested after the rows change so the grids lay out the new
			// content.
			this.grid1.repositionNow = true;
			this.grid2.repositionNow = true;
		}
		else
		{
			// With no valid pack (none set, expired, or not in the product list) the page hides
			// right away.
			this.ClickClose();
		}
	}

	private void Update()
	{
		// Formatted before the check, so the text for a negative time is set in the same frame the
		// page closes.
		double pushPackLeftTime = Singleton<PushPackManager>.inst.PushPackLeftTime;
		this.LeftTime = TimeFormatter.FormatTime(pushPackLeftTime, TimeFormatter.TimeUnitType.t1);
		if (pushPackLeftTime < 0.0)
		{
			this.ClickClose();
		}
	}
}
