/*
 * Popup for a claimed channel gift. The gift type from the page data picks the localized title and
 * message and the gift's contents from ChannelGiftDataManager. Gold and diamonds are copied
 * directly. Weapons are split into one cannon slot and one missile slot by their weapon type. The
 * background sprite is widened when weapons are shown, and the grid is re-laid out at the end of
 * every bring-in.
 */
using System.Collections.Generic;
using EZData;
using MyDebug;

public class ReceiveGiftAwardPage : BasePage
{
    /// <summary>
    /// Re-laid out at the end of every OnBringIn, because the amount of shown content changes
    /// between gifts.
    /// </summary>
    public UIGrid grid;
    /// <summary>
    /// Its width is switched between a narrow layout (820) and a wide layout (1530).
    /// </summary>
    public UISprite sprite;
	/// <summary>
	/// Each private property backs a bindable property object and a plain value wrapper. There is
	/// only one cannon slot and one missile slot.
	/// </summary>
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
	private readonly EZData.Property<int> _privateGoldAmountProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privateDiamondAmountProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privateCannonAmountProperty = new EZData.Property<int>();

	private readonly EZData.Property<int> _privateMissileAmountProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateCannonNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMissileNameProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCannonSpriteProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMissileSpriteProperty = new EZData.Property<string>();
	public EZData.Property<string> TitleProperty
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
	public EZData.Property<string> MessageProperty
	{
		get
		{
			return this._privateMessageProperty;
		}
	}

	public string Message
	{
		get
		{
			return this.MessageProperty.GetValue();
		}
		set
		{
			this.MessageProperty.SetValue(value);
		}
	}
	public EZData.Property<int> GoldAmountProperty
	{
		get
		{
			return this._privateGoldAmountProperty;
		}
	}

	public int GoldAmount
	{
		get
		{
			return this.GoldAmountProperty.GetValue();
		}
		set
		{
			this.GoldAmountProperty.SetValue(value);
		}
	}
	public EZData.Property<int> DiamondAmountProperty
	{
		get
		{
			return this._privateDiamondAmountProperty;
		}
	}

	public int DiamondAmount
	{
		get
		{
			return this.DiamondAmountProperty.GetValue();
		}
		set
		{
			this.DiamondAmountProperty.SetValue(value);
		}
	}
	public EZData.Property<int> CannonAmountProperty
	{
		get
		{
			return this._privateCannonAmountProperty;
		}
	}

	public int CannonAmount
	{
		get
		{
			return this.CannonAmountProperty.GetValue();
		}
		set
		{
			this.CannonAmountProperty.SetValue(value);
		}
	}
	public EZData.Property<int> MissileAmountProperty
	{
		get
		{
			return this._privateMissileAmountProperty;
		}
	}

	public int MissileAmount
	{
		get
		{
			return this.MissileAmountProperty.GetValue();
		}
		set
		{
			this.MissileAmountProperty.SetValue(value);
		}
	}
	public EZData.Property<string> CannonNameProperty
	{
		get
		{
			return this._privateCannonNameProperty;
		}
	}

	public string CannonName
	{
		get
		{
			return this.CannonNameProperty.GetValue();
		}
		set
		{
			this.CannonNameProperty.SetValue(value);
		}
	}
	public EZData.Property<string> MissileNameProperty
	{
		get
		{
			return this._privateMissileNameProperty;
		}
	}

	public string MissileName
	{
		get
		{
			return this.MissileNameProperty.GetValue();
		}
		set
		{
			this.MissileNameProperty.SetValue(value);
		}
	}
	public EZData.Property<string> CannonSpriteProperty
	{
		get
		{
			return this._privateCannonSpriteProperty;
		}
	}

	public string CannonSprite
	{
		get
		{
			return this.CannonSpriteProperty.GetValue();
		}
		set
		{
			this.CannonSpriteProperty.SetValue(value);
		}
	}
	public EZData.Property<string> MissileSpriteProperty
	{
		get
		{
			return this._privateMissileSpriteProperty;
		}
	}

	public string MissileSprite
	{
		get
		{
			return this.MissileSpriteProperty.GetValue();
		}
		set
		{
			this.MissileSpriteProperty.SetValue(value);
		}
	}
	public override void OnCreate(PageData data)
	{
	}
	public override void OnBringIn(PageData param)
	{
		base.OnBringIn(param);
		// ToString makes the key work whether the gift type arrives as a string or a number.
		string text = param["GiftType"].ToString();
		// The title and message keys are built from the type. Gift type 3, for example, reads
		// ReceiveGiftSuccessTitle_3 and ReceiveGiftSuccessMsg_3.
		this.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ReceiveGiftSuccessTitle_" + text, new object[0]);
		this.Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ReceiveGiftSuccessMsg_" + text, new object[0]);
		ChannelGift gift = DataMgrSingleton<ChannelGiftDataManager>.Inst.GetGift(text);
		// With no matching gift, the amounts, names and sprite width keep whatever an earlier
		// showing set.
		if (gift != null)
		{
            // Narrow layout by default. It is widened below only if the gift lists weapons.
            this.sprite.width = 820;
			this.DiamondAmount = gift.diamond;
			this.GoldAmount = gift.gold;
			if (gift.weapons != null)
			{
				Debug.Log(global::MiniJSON.Json.Serialize(gift.weapons));
				// Each entry maps a weapon id to a quantity. When two weapons share a slot, the
				// later one in enumeration order overwrites the earlier.
				foreach (KeyValuePair<string, object> keyValuePair in gift.weapons)
				{
					WeaponProperty weaponProperty = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(keyValuePair.Key);
					Debug.Log(weaponProperty.weaponType);
					Debug.Log(keyValuePair.Key);
					Debug.Log(keyValuePair.Value);
                    // Any weapon type other than Cannon goes to the missile slot.
                    if (weaponProperty.weaponType == WeaponType.Cannon)
                    {
                        this.CannonName = LocalizeUtils.GetWeaponName(keyValuePair.Key);
                        this.CannonSprite = UIDataUtils.GetWeaponSprite(keyValuePair.Key);
                        // The value is read through ToString, so a boxed long from the JSON parser
                        // and a numeric string both parse. A non-integer text throws.
                        this.CannonAmount = int.Parse(keyValuePair.Value.ToString());
                    }
                    else
                    {
                        this.MissileName = LocalizeUtils.GetWeaponName(keyValuePair.Key);
                        this.MissileSprite = UIDataUtils.GetWeaponSprite(keyValuePair.Key);
                        this.MissileAmount = int.Parse(keyValuePair.Value.ToString());
                    }
				}
                this.sprite.width = 1530;
			}
			else
			{
				// Only the amounts are cleared. Weapon names and sprites from an earlier gift stay
				// set.
				this.CannonAmount = (this.MissileAmount = 0);
			}
		}
        this.grid.repositionNow = true;
	}
	/// <summary>
	/// Only hides the page. No callback is attached to this popup.
	/// </summary>
	public virtual void ClickClose()
	{
		this.Hide();
	}
}
