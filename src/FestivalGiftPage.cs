using UnityEngine;
using System.Collections.Generic;
using System;

public partial class FestivalGiftPage : BasePage
{
    private Action receiveBtnEvtHandle;

    /// <summary>
    /// Every field is assigned on each call, and RefreshPage rebinds the rows, so nothing from a
    /// previously shown gift carries over.
    /// </summary>
    public static void Show(FestivalGiftDataMgr.FestivalGiftCfgItem gift, Action _btnEvtHandle,
        PageData uiOption = null)
    {
        FestivalGiftPage page = MonoSingleton<PageController>.inst.ShowPopPage("FestivalGiftPage", uiOption)
            .GetComponent<FestivalGiftPage>();
        page.Title = UIDataUtils.GetFestivalGift(gift.tag);
        page.Header = UIDataUtils.GetFestivalGiftHeader(gift.tag);
        page.Footer = UIDataUtils.GetFestivalGiftFooter(gift.tag);
        page.receiveBtnEvtHandle = _btnEvtHandle;
        page.RefreshPage(gift);
    }

    /// <summary>
    /// Rows appear in the order gold, diamond, then weapons in dictionary enumeration order. A zero
    /// gold or diamond amount produces no row.
    /// </summary>
    void RefreshPage(FestivalGiftDataMgr.FestivalGiftCfgItem gift)
    {
        List<LoginBonusInfo> tempBonus = new List<LoginBonusInfo>();

        if (gift.gold != 0)
        {
            LoginBonusInfo info = new LoginBonusInfo();
            info.bonusCategory = LoginBonusCategory.Money;
            info.num = gift.gold;
            info.hash = "gold";
            tempBonus.Add(info);
        }

        if (gift.diamond != 0)
        {
            LoginBonusInfo info = new LoginBonusInfo();
            info.bonusCategory = LoginBonusCategory.Money;
            info.num = gift.diamond;
            info.hash = "diamond";
            tempBonus.Add(info);
        }

        if (gift.weapons != null)
        {
            foreach (KeyValuePair<string, object> kvp in gift.weapons)
            {
                MyDebug.Debug.Log(kvp.Key + " " + kvp.Value);
                LoginBonusInfo info = new LoginBonusInfo();
                info.bonusCategory = LoginBonusCategory.Cannon;
                // Int32.Parse throws on a value that is not an integer, such as "2.5". That stops
                // the refresh before stale rows are trimmed.
                info.num = Int32.Parse(kvp.Value.ToString());
                info.hash = kvp.Key;
                tempBonus.Add(info);
            }
        }

        // Existing rows are rebound in place. With 5 old rows and 3 bonuses, rows 0 to 2 are
        // rebound and rows 3 and 4 are removed below.
        int itemIdx = 0;
        for (int i = 0; i < tempBonus.Count; i++)
        {
            UILoginBonusItem item = GetOrCreateItem(itemIdx);
            item.BindLoginBonusInfo(tempBonus[i]);
            itemIdx++;
        }

        // itemIdx stays fixed here, so the loop ends only because each Remove lowers Count.
        while (itemIdx < this.Bonus.Count)
        {
            this.Bonus.Remove(itemIdx);
        }
    }

    public override void OnCreate(PageData param)
    {
    }

    private UILoginBonusItem GetOrCreateItem(int idx)
    {
        if (this.Bonus.Count > idx)
        {
            return this.Bonus.GetItem(idx);
        }
        else
        {
            UILoginBonusItem item = new UILoginBonusItem();
            this.Bonus.Add(item);
            return item;
        }
    }

    /// <summary>
    /// The page hides even when no handler was supplied.
    /// </summary>
    public void ClickReceive()
    {
        this.Hide();
        if (receiveBtnEvtHandle != null)
        {
            receiveBtnEvtHandle();
        }
    }

    public void ClickClose()
    {
        this.Hide();
    }

}
