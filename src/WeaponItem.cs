/*
 * One row of the push pack weapon table. It holds three bound values, a localized weapon name, a
 * sprite name and a count, which PushPackPurchasePageLogic.OnBringIn fills from each weapon entry.
 * Each value has an ...Property getter for bindings and a plain accessor.
 */
using EZData;

public class WeaponItem : Context
{
	private readonly Property<string> _privateWeaponNameProperty = new Property<string>();

	/// <summary>
	/// Holds the sprite name from UIDataUtils.GetWeaponSprite, not display text.
	/// </summary>
	private readonly Property<string> _privateWeaponItemNameProperty = new Property<string>();

	/// <summary>
	/// Parsed from the pack's weapon entry value.
	/// </summary>
	private readonly Property<int> _privateWeaponCountProperty = new Property<int>();

	public WeaponItem()
	{
	}

	public Property<string> WeaponNameProperty
	{
		get
		{
			return this._privateWeaponNameProperty;
		}
	}

	public string WeaponName
	{
		get
		{
			return this.WeaponNameProperty.GetValue();
		}
		set
		{
			this.WeaponNameProperty.SetValue(value);
		}
	}

	public Property<string> WeaponItemNameProperty
	{
		get
		{
			return this._privateWeaponItemNameProperty;
		}
	}

	public string WeaponItemName
	{
		get
		{
			return this.WeaponItemNameProperty.GetValue();
		}
		set
		{
			this.WeaponItemNameProperty.SetValue(value);
		}
	}

	public Property<int> WeaponCountProperty
	{
		get
		{
			return this._privateWeaponCountProperty;
		}
	}

	public int WeaponCount
	{
		get
		{
			return this.WeaponCountProperty.GetValue();
		}
		set
		{
			this.WeaponCountProperty.SetValue(value);
		}
	}
}
