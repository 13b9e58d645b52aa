/*
 * Pop-up shown when costs cannot be paid, opened through the static Show. If any missing cost is
 * diamonds, it points the player to the store. Otherwise it offers to pay the missing resources
 * with diamonds, showing the price in red when the player owns too few. Show then rebuilds
 * MissingCost, the item list the view displays. OnTapOK sends the player to the store in the first
 * mode. In the second it closes the page and runs the stored callback.
 */
using System.Collections.Generic;
using System;
using MyDebug;
using UnityEngine;
using EZData;
public class NeedMoreMoneyPage : BasePage
{
	/// <summary>
	/// Set by Show and run at most once by OnTapUseDiamond, which then clears it.
	/// </summary>
	private Action callBack;    
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<bool> _privateUseDiamondProperty = new Property<bool>();
	private readonly Property<int> _privateNeedDiamondProperty = new Property<int>();
	private readonly Property<Color> _privateNeedDiamondColorProperty = new Property<Color>();
	private readonly Property<string> _privateWarnProperty = new Property<string>();
	private readonly Property<string> _privateLeftBtnTxtProperty = new Property<string>();
	private readonly Property<string> _privateRightBtnTxtProperty = new Property<string>();
	/// <summary>
	/// Filled only by Show, which clears it first.
	/// </summary>
	private readonly Collection<UICostItemModel> _privateMissingCost = new Collection<UICostItemModel>(false);

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }  
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }
    public Property<bool> UseDiamondProperty { get { return _privateUseDiamondProperty; } }
    public bool UseDiamond
    {
        get { return UseDiamondProperty.GetValue(); }
        set { UseDiamondProperty.SetValue(value); }
    }
    public Property<int> NeedDiamondProperty { get { return _privateNeedDiamondProperty; } }
    public int NeedDiamond
    {
        get { return NeedDiamondProperty.GetValue(); }
        set { NeedDiamondProperty.SetValue(value); }
    }
    public Property<Color> NeedDiamondColorProperty { get { return _privateNeedDiamondColorProperty; } }
    public Color NeedDiamondColor
    {
        get { return NeedDiamondColorProperty.GetValue(); }
        set { NeedDiamondColorProperty.SetValue(value); }
    }
    public Property<string> WarnProperty { get { return _privateWarnProperty; } }
    public string Warn
    {
        get { return WarnProperty.GetValue(); }
        set { WarnProperty.SetValue(value); }
    }
    public Property<string> LeftBtnTxtProperty { get { return _privateLeftBtnTxtProperty; } }
    public string LeftBtnTxt
    {
        get { return LeftBtnTxtProperty.GetValue(); }
        set { LeftBtnTxtProperty.SetValue(value); }
    }
    public Property<string> RightBtnTxtProperty { get { return _privateRightBtnTxtProperty; } }
    public string RightBtnTxt
    {
        get { return RightBtnTxtProperty.GetValue(); }
        set { RightBtnTxtProperty.SetValue(value); }
    }

    public Collection<UICostItemModel> MissingCost { get { return _privateMissingCost; } }
    public static void Show(List<Cost> missingCostList, Action _callBack = null)
    {
        GameObject go = MonoSingleton<PageController>.inst.ShowPopPage("NeedMoreMoneyPage");
        NeedMoreMoneyPage page = go.GetComponent<NeedMoreMoneyPage>();
        page.callBack = _callBack;

        // Becomes true at the first entry of type diamond, and the loop stops there.
        bool retbUnuseDiamond = false;
        for (int i = 0; i < missingCostList.Count; i++)
        {
            if (missingCostList[i].CostType == CostType.diamond)
            {
                retbUnuseDiamond = true;
                break;
            }
        }

        // Any missing diamonds select store mode. An empty list leaves UseDiamond true.
        page.UseDiamond = !retbUnuseDiamond;

        MyDebug.Debug.LogWarning("UseDiamond:" + page.UseDiamond);

        if (!page.UseDiamond)
        {
            page.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NotEnoughDiamond");
            page.Warn = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MoreDiamond");
            page.LeftBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Cancel");
            page.RightBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Store");
        }
        else
        {
            page.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UseDiamond");
            page.Warn = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BuyMissingResources");
            // The price comes from CostHelper for the whole list, including entries the display
            // loop below skips.
            page.NeedDiamond = CostHelper.CalDiamondForMissing(missingCostList);
            // White when owned diamonds are at least the price, e.g. 50 owned for 50 needed. Red
            // when fewer are owned.
            page.NeedDiamondColor = CostHelper.GetOwnVal(CostType.diamond)>= page.NeedDiamond? Color.white:UIDataUtils.RED_TXT_COLOR;
        }

        // Cleared before refilling so entries from an earlier Show do not remain.
        page.MissingCost.Clear();

        for (int i = 0; i < missingCostList.Count; i++)
        {
            Cost missCost = missingCostList[i];
            //折损值 小于0的奖励 不需要计算钻石兑换价值
            if (missCost.CostValue < 0) 
            {
                // Zero-value entries are still listed; only negative ones are dropped.
                continue;
            }
            UICostItemModel missCostItemModel = new UICostItemModel();
            missCostItemModel.CostIcon = UIDataUtils.GetCostSprite(missCost.CostType);
            missCostItemModel.CostValue = missCost.CostValue;
            // Icons draw at full size except T1 at 0.6 and P1 to P6 at 0.4.
            missCostItemModel.CostScale = Vector3.one;
            if (missCost.CostType == CostType.T1)
            {
                missCostItemModel.CostScale = new UnityEngine.Vector3(0.6f, 0.6f, 0.6f);
            }
            else if (missCost.CostType == CostType.P1 || missCost.CostType == CostType.P2 || missCost.CostType == CostType.P3 || missCost.CostType == CostType.P4 || missCost.CostType == CostType.P5 || missCost.CostType == CostType.P6)
            {
                missCostItemModel.CostScale = new UnityEngine.Vector3(0.4f, 0.4f, 0.4f);
            }
            page.MissingCost.Add(missCostItemModel);
        }
    }


    public override void OnCreate(PageData data)
    {
    }

    void OnTapShop()
    {
        // All pop-up pages, this one included, are dismissed before the store or the lock warning
        // opens.
        MonoSingleton<PageController>.inst.DismissAllPopPage();
        if (GameFuncMgr.IsShopOpened())
        {
            GameObject obj = MonoSingleton<PageController>.inst.ShowPopPage("StorePage");
            // The store is opened straight on its diamond section.
            obj.GetComponent<StorePageLogic>().ToDiammondPage();
        }
        else
        {
            GameFuncLockPage.WarnStoreLocked();
        }
    }

    void OnTapUseDiamond()
    {
        // The page is hidden before the callback runs. Clearing callBack afterwards makes later
        // calls do nothing.
        ClickClose();
        if (callBack != null)
            callBack();
        callBack = null;
    }

    public void OnTapOK()
    {
        // UseDiamond false means diamonds themselves are short, so OK leads to the store.
        if (UseDiamond == false)
        {
            OnTapShop();
        }
        else
        {
            OnTapUseDiamond();
        }
    }

    public void ClickClose()
    {
        Hide();
    }
}
