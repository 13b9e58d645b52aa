/*
 * Popup that confirms buying gold with diamonds. Show packs count, price, item id and a callback
 * into page data. OnBringIn reads them back to set the title, amounts and icon, and it colours the
 * price red when the player cannot afford it.
 */
using System;
using EZData;
using UnityEngine;

public class ExchangeConfirmPage : DialogPage
{
	private readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
	private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();

	private readonly EZData.Property<Color> _privatePriceTxtColorProperty = new EZData.Property<Color>();

	private readonly EZData.Property<string> _privateIconSpriteProperty = new EZData.Property<string>();
	public EZData.Property<int> CountProperty
	{
		get
		{
			return this._privateCountProperty;
		}
	}

	public int Count
	{
		get
		{
			return this.CountProperty.GetValue();
		}
		set
		{
			this.CountProperty.SetValue(value);
		}
	}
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
	public EZData.Property<string> IconSpriteProperty
	{
		get
		{
			return this._privateIconSpriteProperty;
		}
	}

	public string IconSprite
	{
		get
		{
			return this.IconSpriteProperty.GetValue();
		}
		set
		{
			this.IconSpriteProperty.SetValue(value);
		}
	}
	public static void Show(string id, int count, int price, Action handle)
	{
		// The keys here must match the ones OnBringIn reads. The values are boxed, so count and
		// price must stay int for the casts there.
		MonoSingleton<PageController>.inst.ShowPopPage("ExchangeConfirmPage", PageData.Hash(new object[]
		{
			"count",
			count,
			"id",
			id,
			"centerbtnEvtHandle",
			handle,
			"price",
			price
		}));
	}
	public override void OnBringIn(PageData param)
	{
		base.OnBringIn(param);
		this.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BuyGold", new object[0]);
		// An explicit unboxing cast: a missing key or a value that is not an int fails here
		// instead of being converted.
		this.Count = (int)param["count"];
		this.Price = (int)param["price"];
		string text = (string)param["id"];

        this.IconSprite = UIDataUtils.GetGoldSprite(text);

        // White when the player's diamonds cover the price, red otherwise. Owning 50 with a price
        // of 80 shows red, and owning exactly 80 shows white.
        this.PriceTxtColor = CostHelper.GetOwnVal(CostType.diamond) >= this.Price ? Color.white : UIDataUtils.RED_TXT_COLOR;
    }
}
