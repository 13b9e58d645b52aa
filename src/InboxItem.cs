/*
 * Backs one row of an inbox list with bindable text, icon and button state built from an Inbox
 * record, and acts on that record's button. Init must run first: it stores the record, switches
 * the component on and fills the bindings. ClickButton then picks the action from the button type.
 * Update only matters for maintenance items, where it refreshes a countdown each frame. When that
 * countdown runs out, Update turns itself off and broadcasts "UpdateInbox".
 */
using UnityEngine;
using EZData;

public class InboxItem : MonoBehaviourContext
{
	/// <summary>
	/// The record passed to Init. ClickButton and Update read it without a null check, so Init must
	/// be called before either one.
	/// </summary>
	Inbox inbox;

	#region Binding Property

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
	public EZData.Property<string> MessageProperty { get { return _privateMessageProperty; } }
	public string Message
	{
		get { return MessageProperty.GetValue(); }
		set { MessageProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateCountdownProperty = new EZData.Property<string>();
	public EZData.Property<string> CountdownProperty { get { return _privateCountdownProperty; } }
	public string Countdown
	{
		get { return CountdownProperty.GetValue(); }
		set { CountdownProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateButtonLabelProperty = new EZData.Property<string>();
	public EZData.Property<string> ButtonLabelProperty { get { return _privateButtonLabelProperty; } }
	public string ButtonLabel
	{
		get { return ButtonLabelProperty.GetValue(); }
		set { ButtonLabelProperty.SetValue(value); }
	}


	private readonly EZData.Property<bool> _privateButtonVisibleProperty = new EZData.Property<bool>();
	public EZData.Property<bool> ButtonVisibleProperty { get { return _privateButtonVisibleProperty; } }
	public bool ButtonVisible
	{
		get { return ButtonVisibleProperty.GetValue(); }
		set { ButtonVisibleProperty.SetValue(value); }
	}


	private readonly EZData.Property<int> _privateTypeProperty = new EZData.Property<int>();
	public EZData.Property<int> TypeProperty { get { return _privateTypeProperty; } }
	public int Type
	{
		get { return TypeProperty.GetValue(); }
		set { TypeProperty.SetValue(value); }
	}


	private readonly EZData.Property<string> _privateIconNameProperty = new EZData.Property<string>();
	public EZData.Property<string> IconNameProperty { get { return _privateIconNameProperty; } }
	public string IconName
	{
		get { return IconNameProperty.GetValue(); }
		set { IconNameProperty.SetValue(value); }
	}

	#endregion

	/// <summary>
	/// Does nothing when the record has no button. An unhandled button type also does nothing.
	/// </summary>
	public void ClickButton()
	{
		if(inbox.button!=null)
		{
			if(inbox.button.buttonType==InboxButtonType.JsonRPC)
			{
				// With no reward or no custom rule, the request goes out at once. Otherwise it is
				// sent only from the confirm callback of the congratulations dialog, together with
				// the reward sound.
				if(inbox.reward==null || string.IsNullOrEmpty(inbox.reward.customRule))
				{
					MonoSingleton<Client>.inst.Request(inbox.button.method,inbox.uid, ChannelManager.inst.GetChannelId());
				}else{
					DialogPage.Show("Congratulations",LanguageManager.inst.GetValue("ReceiveDiamond",inbox.reward.diamond),"Ok", 
					               ()=>{
						MonoSingleton<Client>.inst.Request(inbox.button.method,inbox.uid, ChannelManager.inst.GetChannelId());
						UnitsAudioHelper.PlayeUIClip("ReceiveAchi");
					},PageData.Hash("reward",inbox.reward.diamond,"pageName","ReceiveAwardPage"));
				}
			}else if(inbox.button.buttonType==InboxButtonType.URL)
			{
				Application.OpenURL(inbox.button.url);
			}else if(inbox.button.buttonType==InboxButtonType.Page)
			{
				MonoSingleton<PageController>.inst.ShowPopPage(inbox.button.page,null);
			}
		}
	}
	
	public void Init(Inbox inbox)
	{
		enabled = true;
		this.inbox = inbox;
		
		// The enum is stored as an int so the view can bind to it.
		Type = (int)inbox.type;

		Title = LanguageManager.inst.GetValue(inbox.title);
		Message = LanguageManager.inst.GetValue(inbox.message);
		
		// The label is looked up only when a button exists. When the button is hidden, ButtonLabel
		// keeps whatever value it had before.
		if(inbox.button!=null)
		{
			ButtonVisible = true;
			ButtonLabel = LanguageManager.inst.GetValue(inbox.button.label);
		}else{
			ButtonVisible = false;
		}
		
		
		// A specified icon always wins. Otherwise the icon follows the type, and a type not listed
		// here (Maintain, for one) leaves IconName unchanged from its previous value.
		if(!string.IsNullOrEmpty(inbox.specifyIcon))
		{
			IconName = inbox.specifyIcon;
		}else if(inbox.type == InboxType.Info)
		{
			IconName = "Icon_Notify";
		}else if(inbox.type==InboxType.Reward || inbox.type==InboxType.Gift)
		{
			IconName = "Icon_Gift";
		}else if( inbox.type==InboxType.Version)
		{
			IconName = "Icon_New_Version";
		}else if( inbox.type==InboxType.Release)
		{
			IconName = "Icon_Notify";
		}else if( inbox.type==InboxType.Weapon_Onsale)
		{
			IconName = "Icon_Weapon_Onsale";
		}
	}

	void Update()
	{
		if(inbox.type == InboxType.Maintain)
		{
			// Seconds left on the server clock. For example, expireAt 1000 with ServerTime 940
			// gives 60.
			double time = inbox.expireAt - TimeManager.inst.ServerTime;
			Countdown = ""+TimeFormatter.FormatTime(time);
			// Setting enabled to false stops further Update calls, so the broadcast fires once per
			// Init.
			if(time<=0)
			{
				enabled = false;
				Messenger.Broadcast("UpdateInbox");
			}
		}
	}
}
