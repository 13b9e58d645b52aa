/*
 * Builds the rank ladder page with one RankItemModel per rank, from 1 to RankDataMgr.MaxRank. Each
 * row gets a localized name, a sprite, a minimum VS point label and an alternating background
 * colour. When a season is active, the player's current season rank gets its own colour and is the
 * row the table centres on after the grid has been told to reposition. The page also shows the
 * chest counts configured for the player's military rank.
 */
using System.Collections;
using UnityEngine;
using EZData;
using System.Collections.Generic;

/// <summary>
/// Row model that adds a VS point range label and a background colour to CommonItemModel, each
/// stored in an EZData property.
/// </summary>
public class RankItemModel : CommonItemModel
{

    private readonly EZData.Property<string> _privateVSPointRangeProperty = new EZData.Property<string>();
    public EZData.Property<string> VSPointRangeProperty
    {
        get
        {
            return _privateVSPointRangeProperty;
        }
    }
    public string VSPointRange
    {
        get
        {
            return VSPointRangeProperty.GetValue();
        }
        set
        {
            VSPointRangeProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<Color> _privateBKGColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> BKGColorProperty
    {
        get
        {
            return _privateBKGColorProperty;
        }
    }
    public Color BKGColor
    {
        get
        {
            return BKGColorProperty.GetValue();
        }
        set
        {
            BKGColorProperty.SetValue(value);
        }
    }
}

public class RankPageLogic : SubInnerPage
{

    /// <summary>
    /// Even and odd rows share RGB and differ only in alpha (255 versus 110), while myColor marks
    /// the player's rank.
    /// </summary>
    public static Color evenColor = new Color32(182, 192, 217, 255);
    public static Color oddColor = new Color32(182, 192, 217, 110);
    public static Color myColor = new Color32(138, 194, 222, 255);
    public UIGrid grid;
    private readonly EZData.Collection<RankItemModel> _privateTable = new EZData.Collection<RankItemModel>(false);
    public EZData.Collection<RankItemModel> Table
    {
        get
        {
            return _privateTable;
        }
    }

    private readonly EZData.Property<string> _privatePvpChestCntProperty = new EZData.Property<string>();
    public EZData.Property<string> PvpChestCntProperty
    {
        get
        {
            return _privatePvpChestCntProperty;
        }
    }
    public string PvpChestCnt
    {
        get
        {
            return PvpChestCntProperty.GetValue();
        }
        set
        {
            PvpChestCntProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateComChestCntProperty = new EZData.Property<string>();
    public EZData.Property<string> ComChestCntProperty
    {
        get
        {
            return _privateComChestCntProperty;
        }
    }
    public string ComChestCnt
    {
        get
        {
            return ComChestCntProperty.GetValue();
        }
        set
        {
            ComChestCntProperty.SetValue(value);
        }
    }


    public override void OnCreate(PageData param)
    {
        StartCoroutine(ListItem());
        RefreshChestCnt();
    }

    IEnumerator ListItem()
    {
        // -1 matches no loop index, so with no active season no row is highlighted and centerIndex
        // stays 0.
        int rank = -1;
        if(Singleton<MedalRecordMgr>.inst.IsInSeason())
            rank = DataMgrSingleton<RankDataMgr>.Inst.GetRank(Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMedal());

        int centerIndex = 0;
        for (int i = 1; i <= DataMgrSingleton<RankDataMgr>.Inst.MaxRank; ++i)
        {
            RankItemModel item = new RankItemModel();
            item.ItemName = LocalizeUtils.GetMilitaryRank(i);
            item.ItemSpriteName = UIDataUtils.GetRankSprite(i);
            item.VSPointRange = DataMgrSingleton<RankDataMgr>.Inst.GetMinVSPoint(i) + "+";
            if (rank == i)
            {
                // The table is zero-based while ranks start at 1, so rank 5 is centred at index 4.
                centerIndex = i - 1;
                item.BKGColor = myColor;
            }
            else
                item.BKGColor = (i % 2 == 0 ? evenColor : oddColor);
            Table.Add(item);
        }

        grid.repositionNow = true;
        // Centering waits until the end of the frame, after repositionNow has been set on the
        // grid.
        yield return Yielders.EndOfFrame;
        Table.Center(centerIndex, 0.4f);

    }

    void RefreshChestCnt()
    {
        int rank = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
        RankDataCfgItem cfg = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(rank);

        // Counts are shown with an x prefix, so a pvpBp of 3 becomes x3.
        PvpChestCnt = "x" + cfg.pvpBp;
        ComChestCnt = "x" + cfg.comBp;
    }

    public void ClickChestHint()
    {
        MonoSingleton<PageController>.inst.ShowPopPage("LeagueBpIntroPage");
    }
}
