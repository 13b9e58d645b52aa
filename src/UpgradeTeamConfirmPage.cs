/*
 * Builds and shows a confirmation pop-up for a cost. Show packs the title, message, Cost and
 * right-button callback into a PageData and asks PageController to open the page. OnBringIn later
 * reads the Cost back to fill the three bound cost fields.
 */
using System;
using UnityEngine;
using EZData;

public class UpgradeTeamConfirmPage : DialogPage
{
    public string CostType
    {
        get
        {
            return this.CostTypeProperty.GetValue();
        }
        set
        {
            this.CostTypeProperty.SetValue(value);
        }
    }

    public EZData.Property<string> CostTypeProperty
    {
        get
        {
            return this._privateCostTypeProperty;
        }
    }

    public int CostValue
    {
        get
        {
            return this.CostValueProperty.GetValue();
        }
        set
        {
            this.CostValueProperty.SetValue(value);
        }
    }

    public EZData.Property<int> CostValueProperty
    {
        get
        {
            return this._privateCostValueProperty;
        }
    }

    public Color CostValueColor
    {
        get
        {
            return this.CostValueColorProperty.GetValue();
        }
        set
        {
            this.CostValueColorProperty.SetValue(value);
        }
    }

    public EZData.Property<Color> CostValueColorProperty
    {
        get
        {
            return this._privateCostValueColorProperty;
        }
    }

    /// <summary>
    /// When the caller passes a PageData, Show writes into it and overwrites any existing title,
    /// message, cost or rightBtnEvtHandle entries. A "pageName" entry, if present, replaces the
    /// default page name, so the same data can open a differently named page.
    /// </summary>
    public static void Show(string _title, string _message, Cost cost, Action _btnEvtHandle, PageData pageData = null)
    {
        string pageName = "UpgradeTeamConfirmPage";
        if (pageData == null)
        {
            pageData = new PageData();
        }
        if (pageData.ContainsKey("pageName"))
        {
            pageName = (string)pageData["pageName"];
        }
        pageData["title"] = _title;
        pageData["message"] = _message;
        pageData["cost"] = cost;
        pageData["rightBtnEvtHandle"] = _btnEvtHandle;
        MonoSingleton<PageController>.inst.ShowPopPage(pageName, pageData);
    }

    public override void OnBringIn(PageData param)
    {
        base.OnBringIn(param);
        // Expects param to carry the Cost that Show stored under "cost".
        Cost cost = (Cost)param["cost"];
        this.CostType = UIDataUtils.GetCostSprite(cost.CostType);
        this.CostValue = cost.CostValue;
        // The amount turns red when the player cannot afford the cost and is white otherwise.
        this.CostValueColor = ((!CostHelper.IsMoneyEnough(cost, false)) ? UIDataUtils.RED_TXT_COLOR : Color.white);
    }

    private readonly EZData.Property<string> _privateCostTypeProperty = new EZData.Property<string>();

    private readonly EZData.Property<int> _privateCostValueProperty = new EZData.Property<int>();

    private readonly EZData.Property<Color> _privateCostValueColorProperty = new EZData.Property<Color>();
}
