/*
 * A festival entry in a data-bound UI: it publishes title, active period, background sprite, a
 * countdown and three button slots as EZData properties. Init stores the gift config, re-enables
 * the component, fills the text and sprite from the gift's tag, then builds the buttons. Update
 * relies on that stored gift: each frame it recomputes the seconds left and, at zero, disables
 * itself and broadcasts "UpdateInbox". RefreshBtnGroup sets visibility, text and a tap action for
 * each slot, and the OnTapBtn handlers run whichever action is stored.
 */
using EZData;
using System;
using System.Collections;
using UnityEngine;

public class FestivalItem : MonoBehaviourContext
{
	public UIGrid btnGrid;

	public FestivalLabelColors colors;

	private FestivalGiftDataMgr.FestivalGiftCfgItem gift;

	/// <summary>
	/// Tap actions for the three button slots, rebuilt by RefreshBtnGroup; a null action makes the
	/// matching tap do nothing.
	/// </summary>
	private Action btnDelegate_1;

	private Action btnDelegate_2;

	private Action btnDelegate_3;

	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privateCountdownProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateHolidayBKGProperty = new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateIsBtnVisible_1Property = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateIsBtnVisible_2Property = new EZData.Property<bool>();

	private readonly EZData.Property<bool> _privateIsBtnVisible_3Property = new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateBtnTxt_1Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateBtnTxt_2Property = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateBtnTxt_3Property = new EZData.Property<string>();

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}
	}

	public string Title
	{
		
		get
		{
			return TitleProperty.GetValue();
		}
		set
		{
			TitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MessageProperty
	{
		get
		{
			return _privateMessageProperty;
		}
	}

	public string Message
	{
		
		get
		{
			return MessageProperty.GetValue();
		}
		set
		{
			MessageProperty.SetValue(value);
		}
	}

	public EZData.Property<int> CountdownProperty
	{
		get
		{
			return _privateCountdownProperty;
		}
	}

	public int Countdown
	{
		
		get
		{
			return CountdownProperty.GetValue();
		}
		set
		{
			CountdownProperty.SetValue(value);
		}
	}

	public EZData.Property<string> HolidayBKGProperty
	{
		get
		{
			return _privateHolidayBKGProperty;
		}
	}

	public string HolidayBKG
	{
		
		get
		{
			return HolidayBKGProperty.GetValue();
		}
		set
		{
			HolidayBKGProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsBtnVisible_1Property
	{
		get
		{
			return _privateIsBtnVisible_1Property;
		}
	}

	public bool IsBtnVisible_1
	{
		
		get
		{
			return IsBtnVisible_1Property.GetValue();
		}
		set
		{
			IsBtnVisible_1Property.SetValue(value);
		}
	}

	public EZData.Property<bool> IsBtnVisible_2Property
	{
		get
		{
			return _privateIsBtnVisible_2Property;
		}
	}

	public bool IsBtnVisible_2
	{
		
		get
		{
			return IsBtnVisible_2Property.GetValue();
		}
		set
		{
			IsBtnVisible_2Property.SetValue(value);
		}
	}

	public EZData.Property<bool> IsBtnVisible_3Property
	{
		get
		{
			return _privateIsBtnVisible_3Property;
		}
	}

	public bool IsBtnVisible_3
	{
		
		get
		{
			return IsBtnVisible_3Property.GetValue();
		}
		set
		{
			IsBtnVisible_3Property.SetValue(value);
		}
	}

	public EZData.Property<string> BtnTxt_1Property
	{
		get
		{
			return _privateBtnTxt_1Property;
		}
	}

	public string BtnTxt_1
	{
		
		get
		{
			return BtnTxt_1Property.GetValue();
		}
		set
		{
			BtnTxt_1Property.SetValue(value);
		}
	}

	public EZData.Property<string> BtnTxt_2Property
	{
		get
		{
			return _privateBtnTxt_2Property;
		}
	}

	public string BtnTxt_2
	{
		
		get
		{
			return BtnTxt_2Property.GetValue();
		}
		set
		{
			BtnTxt_2Property.SetValue(value);
		}
	}

	public EZData.Property<string> BtnTxt_3Property
	{
		get
		{
			return _privateBtnTxt_3Property;
		}
	}

	public string BtnTxt_3
	{
		
		get
		{
			return BtnTxt_3Property.GetValue();
		}
		set
		{
			BtnTxt_3Property.SetValue(value);
		}
	}

	public void Init(FestivalGiftDataMgr.FestivalGiftCfgItem gift)
	{
		this.gift = gift;
		// Update turns the component off when the countdown ends, so re-enabling here lets a
		// reused item count down again.
		base.enabled = true;
		Title = UIDataUtils.GetFestivalBanner(gift.tag);
		// startTime and endTime are seconds after TimeManager.UNIX_START; for example 86400 yields
		// the day after it. Only the date part is shown, joined as "start ~ end".
		DateTime startDate = TimeManager.UNIX_START.AddSeconds(gift.startTime);
		DateTime endDate = TimeManager.UNIX_START.AddSeconds(gift.endTime);
		string period = string.Format("{0} ~ {1}", startDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd"));
		Message = UIDataUtils.GetFestivalActiveTime(period);
		HolidayBKG = UIDataUtils.GetFestivalSprite(gift.tag);
		colors.SetHolidayName(gift.tag);
		RefreshBtnGroup();
	}

	private void Update()
	{
		// Whole seconds left are endTime minus the current server time; for example, endTime 1000
		// and server time 940 give 60.
		Countdown = (int)(gift.endTime - MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom);
		if (Countdown <= 0)
		{
			// Disabling stops further Update calls, so "UpdateInbox" is broadcast once per Init
			// rather than every frame after expiry.
			base.enabled = false;
			Messenger.Broadcast("UpdateInbox");
		}
	}

	private void RefreshBtnGroup()
	{
		// Every slot is cleared first, so a slot whose condition no longer holds stays hidden and
		// keeps no old action.
		btnDelegate_1 = null;
		btnDelegate_2 = null;
		btnDelegate_3 = null;
		IsBtnVisible_1 = false;
		IsBtnVisible_2 = false;
		IsBtnVisible_3 = false;
		if (gift.hasGift)
		{
			// The gift button appears only when the config has a gift and it has not been received
			// yet.
			IsBtnVisible_1 = !gift.received;
			if (IsBtnVisible_1)
			{
				BtnTxt_1 = UIDataUtils.GetFestivalGift(gift.tag);
				btnDelegate_1 = () =>
				{
					// The confirm callback sends the receive request with the gift id, then
					// rebuilds the buttons straight away without waiting for a reply.
					FestivalGiftPage.Show(gift, () =>
					{
						MonoSingleton<Client>.inst.Request("ReceiveFestivalGift", new object[] { gift.id });
						RefreshBtnGroup();
					}, null);
				};
			}
		}
		else
		{
			IsBtnVisible_1 = false;
		}
		// Slot 2 depends on the login bonus state, not on this gift.
		if (LoginBonusRecordMgr.Inst.HasBonus)
		{
			IsBtnVisible_2 = true;
			BtnTxt_2 = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("HolidayReward", new object[0]);
			btnDelegate_2 = () =>
			{
				MonoSingleton<PageController>.inst.ShowPopPage("LoginBonusPage", null);
				RefreshBtnGroup();
			};
		}
		else
		{
			IsBtnVisible_2 = false;
		}
		// Slot 3 is always visible and opens the info page for the gift's tag.
		IsBtnVisible_3 = true;
		BtnTxt_3 = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ShowInfo", new object[0]);
		btnDelegate_3 = () =>
		{
			FestivalInfoPage.Show(gift.tag, null);
		};
		// Each rebuild starts its own coroutine, so repeated refreshes queue several repositions.
		StartCoroutine(RepositionGrid());
	}

	private IEnumerator RepositionGrid()
	{
		int num = 0;
		// The reposition waits for two ends of frame plus one more frame, so it runs after the
		// visibility changes. A null btnGrid skips it.
		while (num < 2)
		{
			yield return Yielders.EndOfFrame;
			num++;
		}
		yield return null;
		if (btnGrid != null)
		{
			btnGrid.Reposition();
		}
	}

	/// <summary>
	/// Handlers bound to the UI buttons; each runs its slot's current action if one is set.
	/// </summary>
	public void OnTapBtn_1()
	{
		if (btnDelegate_1 != null)
		{
			btnDelegate_1();
		}
	}

	public void OnTapBtn_2()
	{
		if (btnDelegate_2 != null)
		{
			btnDelegate_2();
		}
	}

	public void OnTapBtn_3()
	{
		if (btnDelegate_3 != null)
		{
			btnDelegate_3();
		}
	}
}
