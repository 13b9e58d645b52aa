/*
 * Bindable model for one avatar cell. Clicking it marks the cell selected and asks the server to
 * switch to the avatar id held in Index.
 */
using System;
using EZData;

public class AvatarItemModel : Context
{
	private readonly EZData.Property<string> _privateItemSpriteNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateSelectedProperty = new EZData.Property<bool>();

	/// <summary>
	/// The avatar number as a string, from "1" upward, set by AvatarPageLogic.UpdateAvatar.
	/// </summary>
	public string Index;
	public EZData.Property<string> ItemSpriteNameProperty
	{
		get
		{
			return this._privateItemSpriteNameProperty;
		}
	}
	public string ItemSpriteName
	{
		get
		{
			return this.ItemSpriteNameProperty.GetValue();
		}
		set
		{
			this.ItemSpriteNameProperty.SetValue(value);
		}
	}
	public EZData.Property<bool> SelectedProperty
	{
		get
		{
			return this._privateSelectedProperty;
		}
	}

	public bool Selected
	{
		get
		{
			return this.SelectedProperty.GetValue();
		}
		set
		{
			this.SelectedProperty.SetValue(value);
		}
	}
	public void Click()
	{
		// Other cells keep their Selected flag here; they are reset only when UpdateAvatar runs
		// again.
		this.Selected = true;
		MonoSingleton<Client>.inst.Request("ChangeAvatar", new object[]
		{
			this.Index
		});
	}
}
