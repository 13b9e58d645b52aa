/*
 * Declares the bindable Title, Header and Main strings of the festival info page, each a plain
 * string wrapper over a Property<string> that stores the value.
 */
using EZData;

public partial class FestivalInfoPage
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();

	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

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

	private readonly Property<string> _privateMainProperty = new Property<string>();

	public Property<string> MainProperty
	{
		get { return _privateMainProperty; }
	}

	/// <summary>
	/// Set by FestivalInfoPage.Show together with Title; Header is not set there.
	/// </summary>
	public string Main
	{
		get { return MainProperty.GetValue(); }
		set { MainProperty.SetValue(value); }
	}
}
