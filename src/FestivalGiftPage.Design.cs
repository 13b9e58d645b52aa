/*
 * Declares the bindable data of the festival gift page: a collection of login bonus items plus
 * Title, Header and Footer strings, each stored in its own Property.
 */
using EZData;

public partial class FestivalGiftPage
{
	/// <summary>
	/// Readonly, so the same collection instance is handed out for the page's lifetime; callers
	/// change its contents rather than replace it.
	/// </summary>
	private readonly Collection<UILoginBonusItem> _privateBonus = new Collection<UILoginBonusItem>(false);

	public Collection<UILoginBonusItem> Bonus
	{
		get { return _privateBonus; }
	}

	private readonly Property<string> _privateTitleProperty = new Property<string>();

	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	/// <summary>
	/// Title has no field of its own. Reads and writes go through TitleProperty, so code using
	/// Title and code bound to TitleProperty see the same value.
	/// </summary>
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	private readonly Property<string> _privateHeaderProperty = new Property<string>();

	public Property<string> HeaderProperty
	{
		get { return _privateHeaderProperty; }
	}

	public string Header
	{
		get { return HeaderProperty.GetValue(); }
		set { HeaderProperty.SetValue(value); }
	}

	private readonly Property<string> _privateFooterProperty = new Property<string>();

	public Property<string> FooterProperty
	{
		get { return _privateFooterProperty; }
	}

	public string Footer
	{
		get { return FooterProperty.GetValue(); }
		set { FooterProperty.SetValue(value); }
	}
}
