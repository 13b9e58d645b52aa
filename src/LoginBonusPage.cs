/*
 * Fills the login bonus popup. Each bring-in sets the title, sets header and footer text from the
 * active bonus config's tag, and binds one UILoginBonusItem per active bonus. Existing items are
 * reused by index and extra ones are trimmed. Receiving a bonus closes the page.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class LoginBonusPage : BasePage
{
	readonly Collection<UILoginBonusItem> _privateBonus = new Collection<UILoginBonusItem>(false);
	public Collection<UILoginBonusItem> Bonus { get { return _privateBonus; } }

	readonly Property<string> _privateTitleProperty = new Property<string>();
	public Property<string> TitleProperty { get { return _privateTitleProperty; } }

	public string Title {
		get {
			return TitleProperty.GetValue ();
		}
		set {
			TitleProperty.SetValue (value);
		}
	}


	readonly Property<string> _privateMsgProperty = new Property<string>();
	public Property<string> MsgProperty { get { return _privateMsgProperty; } }

	public string Msg {
		get {
			return MsgProperty.GetValue ();
		}
		set {
			MsgProperty.SetValue (value);
		}
	}


	readonly Property<string> _privateHintProperty = new Property<string>();
	public Property<string> HintProperty { get { return _privateHintProperty; } }

	public string Hint {
		get {
			return HintProperty.GetValue ();
		}
		set {
			HintProperty.SetValue (value);
		}
	}


	public override void OnCreate(PageData data)
	{
    }

	public override void OnBringIn (PageData param)
	{
        base.OnBringIn (param);

        RefreshPage();
    }

	void RefreshPage()
	{
		Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("HolidayReward");

		var loginBonus = LoginBonusRecordMgr.Inst.ActiveBonusCfgItem;
		if (loginBonus != null)
		{
            // The keys are the tag plus a suffix. If there is no active config, Msg and Hint keep
            // their earlier values.
            Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(loginBonus.tag + "RewardHeader");
            Hint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(loginBonus.tag + "RewardFooter");
		}

		var activeBonus = LoginBonusRecordMgr.Inst.ActiveBonus;

		int nIndex = 0;
		for (int i = 0; i < activeBonus.Count; i++)
		{
			// Items are reused by position, and a new one is created only when the list runs
			// short.
			GetOrCreateItem(nIndex).BindLoginBonusInfo(activeBonus[i]);
			nIndex++;
		}
		// Removing at the same index trims the tail. For example, with 5 items and 3 bonuses,
		// index 3 is removed twice, leaving 3 items.
		while (nIndex < Bonus.Count)
		{
			Bonus.Remove(nIndex);
		}
	}

	private UILoginBonusItem GetOrCreateItem(int idx)
	{
		if (Bonus.Count > idx)
		{
			return Bonus.GetItem(idx);
		}

		var item = new UILoginBonusItem();
		Bonus.Add(item);
		return item;
	}

	public void ClickClose()
	{
        Hide();
    }

	public void OnTapReceive()
	{
        // The page closes whatever the receive attempt does.
        LoginBonusRecordMgr.Inst.TryReceiveLoginBonus();
        ClickClose();
    }
}
