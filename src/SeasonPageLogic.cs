/*
 * Season screen with three tabs, each showing a sub-inner page, and a bound ActiveButtonIndex that
 * tracks the one shown. Each click handler ignores a click on the tab that is already active.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeasonPageLogic : SubPage
{
    /// <summary>
    /// Maps sub-inner page names to tab indices. OnBringIn looks up currentSubInnerPageName here,
    /// so any name missing from this map makes that lookup throw.
    /// </summary>
    Dictionary<string, int> ActiveButtonIndexMaps = new Dictionary<string, int>()
    {
        { "MySeason", 1 },
        { "Rank", 2 },
        { "LeaderboardInfo", 3 }
    };

    private readonly EZData.Property<int> _privateActiveButtonIndexProperty = new EZData.Property<int>();
    public EZData.Property<int> ActiveButtonIndexProperty
    {
        get
        {
            return _privateActiveButtonIndexProperty;
        }
    }
    public int ActiveButtonIndex
    {
        get
        {
            return ActiveButtonIndexProperty.GetValue();
        }
        set
        {
            ActiveButtonIndexProperty.SetValue(value);
        }
    }

    public void ClickMySeason()
    {
        if (ActiveButtonIndex != 1)
        {
            ActiveButtonIndex = 1;
            ShowSubInnerPage("MySeason");
        }
    }

    public void ClickSeasonLevel()
    {
        if (ActiveButtonIndex != 2)
        {
            ActiveButtonIndex = 2;
            ShowSubInnerPage("Rank");
        }
    }

    public void ClickSeasonInfo()
    {
        if (ActiveButtonIndex != 3)
        {
            ActiveButtonIndex = 3;
            ShowSubInnerPage("LeaderboardInfo");
        }
    }

    public override void OnCreate(PageData param)
    {
    }

    public override void OnBringIn(PageData data)
    {
        // Defaults to MySeason when the caller names no sub-inner page, so base.OnBringIn always
        // receives a page name.
        if (!data.ContainsKey(PageData.SubInnerPageKey(subPageName)))
        {
            data[PageData.SubInnerPageKey(subPageName)] = "MySeason";
        }
        base.OnBringIn(data);
        ActiveButtonIndex = ActiveButtonIndexMaps[currentSubInnerPageName];
    }
}
