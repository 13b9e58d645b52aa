/*
 * Popup for a team reward. The static Show opens the page first, then fills the returned
 * component's text and stores a callback. Closing it hides the page and then runs that callback,
 * if one was given.
 */
using System;
using EZData;

public class ReceiveTeamAwardPage : BasePage
{
    /// <summary>
    /// Set by Show and kept until the next Show replaces it.
    /// </summary>
    private Action btnEvtHandle;
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAwardProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAwardIconProperty = new EZData.Property<string>();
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
	public EZData.Property<string> AwardProperty
	{
		get
		{
			return this._privateAwardProperty;
		}
	}

	public string Award
	{
		get
		{
			return this.AwardProperty.GetValue();
		}
		set
		{
			this.AwardProperty.SetValue(value);
		}
	}
	public EZData.Property<string> AwardIconProperty
	{
		get
		{
			return this._privateAwardIconProperty;
		}
	}

	public string AwardIcon
	{
		get
		{
			return this.AwardIconProperty.GetValue();
		}
		set
		{
			this.AwardIconProperty.SetValue(value);
		}
	}

	public override void OnCreate(PageData data)
	{
	}
	public static void Show(string _title, string _message, string _award, string _awardIcon, Action handle)
	{
		// The page is opened with no page data, so every field is set afterwards on the returned
		// component.
		ReceiveTeamAwardPage component = MonoSingleton<PageController>.inst.ShowPopPage("ReceiveTeamAwardPage", null).GetComponent<ReceiveTeamAwardPage>();
		// Title and message are treated as localization keys. Award and icon are used as given.
		component.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(_title, new object[0]);
		component.Message = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(_message, new object[0]);
		component.Award = _award;
		component.AwardIcon = _awardIcon;
		component.btnEvtHandle = handle;
	}
	/// <summary>
	/// The OK button shares the close path, so it also runs the callback.
	/// </summary>
	public void OnTapOK()
	{
		this.ClickClose();
	}
	public void ClickClose()
	{
		// The page is hidden before the callback runs. The callback is skipped when Show received
		// null.
		this.Hide();
		if (this.btnEvtHandle != null)
		{
			this.btnEvtHandle();
		}
	}
}
