/*
 * Shows a package of plane blueprint rewards. OnBringIn reads a title, a hint and a
 * plane-code-to-amount dictionary from PageData, sizes the background and grid by reward count,
 * and builds one UIBonusBpItem per plane. Each item shows upgrade progress as the owned blueprints
 * plus the reward, measured against the next-level requirement or, at full level, a maximum. Every
 * item calls OnTapBpEvt when tapped, which counts restBonusCnt down. Once that count reaches zero,
 * the close button turns green and ClickClose hides the page. A missing or empty dictionary hides
 * the page at once.
 */
using System.Collections.Generic;
using UnityEngine;
using EZData;

public class RewardBlueprintPackgePage : BasePage
{
    public Property<string> TitleProperty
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
    public Property<string> HintProperty
    {
        get
        {
            return _privateHintProperty;
        }
    }

    public string Hint
    {
        get
        {
            return HintProperty.GetValue();
        }
        set
        {
            HintProperty.SetValue(value);
        }
    }
    public UIBasicSprite sprite_background;
    public UIGrid bonusGrid;
    /// <summary>
    /// This collection is bound to the grid; every entry added here becomes one reward card.
    /// </summary>
    public Collection<UIBonusBpItem> Blueprint
    {
        get
        {
            return _privateBlueprint;
        }
    }

    /// <summary>
    /// restBonusCnt is the number of taps still needed before ClickClose will hide the page.
    /// OnBringIn sets it to the reward count, and OnTapBpEvt lowers it.
    /// </summary>
    private int restBonusCnt = 0;

    public override void OnCreate(PageData data)
    {

    }

    public override void OnBringIn(PageData data)
    {
        // Clearing first keeps cards from an earlier bring-in from piling up on top of the new
        // ones.
        if(Blueprint.Count > 0)
        {
            Blueprint.Clear();
        }
        Title = data.TryGetString("Title", string.Empty);
        Hint = data.TryGetString("Hint", string.Empty);
        Dictionary<string, int> blueprintContent = null;
        if (data.ContainsKey("BlueprintContent"))
        {
            // The value under "BlueprintContent" must be a Dictionary<string, int>; any other type
            // makes this explicit cast throw InvalidCastException.
            blueprintContent = (Dictionary<string, int>)data["BlueprintContent"];
        }
        else
        {
            // With no content key the page logs an error and falls through with an empty
            // dictionary, which leads to the hide just below.
            MyDebug.Debug.LogError("未指定蓝图内容.");
            blueprintContent = new Dictionary<string, int>();
        }

        int rwdItemNum = blueprintContent.Count;
        if (rwdItemNum <= 0)
        {
            // Returning here skips SetLayout and leaves restBonusCnt at its value from any earlier
            // bring-in.
            Hide();
            return;
        }
        // SetLayout reads Hint to place the grid, so Hint must be assigned before this call, as it
        // is above.
        SetLayout(rwdItemNum);
        restBonusCnt = rwdItemNum;

        // Keys are copied into a list so the loop can index them. Each amount is then read back
        // from the dictionary by its key.
        List<string> planeList = new List<string>();
        foreach (KeyValuePair<string, int> _kv in blueprintContent)
        {
            planeList.Add(_kv.Key);
        }
        for (int i = 0; i < planeList.Count; ++i)
        {
            string planeType = planeList[i];
            UIBonusBpItem item = new UIBonusBpItem();
            int amount = blueprintContent[planeType];

            Blueprint.Add(item);

            PlaneCategory planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeType);
            item.CatIcon = UIDataUtils.GetBlueprintCategoryIcon(planeCategory);
            item.IconColor = UIDataUtils.GetBlueprintCategoryIconColor(planeCategory);
            item.PlaneName1 = LocalizeUtils.GetPlaneName(planeType);
            item.PlaneName2 = LocalizeUtils.GetPlaneShortName(planeType);
            item.Amount = amount;
            item.OnTapBpEvt = OnTapBpEvt;
            item.PlaneTexturePath = UIDataUtils.GetBlueprintPlaneTexturePath(planeType);

            int planeLevel = Singleton<PlaneLevelRecordMgr>.inst.GetPlaneLevel(planeType);

            int requireAmount = 0;
            // currentAmount is the count after the reward: owning 30 and receiving 10 gives 40.
            int currentAmount = Singleton<BlueprintRecordMgr>.inst.GetOwnBlueprint(planeType) + amount;

            bool isOwn = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeType);
            int stat = 1; //1:Locked 2:unlocked 3:unlockable
            string rgbNumber = "ffffff";
            // Stat is chosen as follows. At full level it is always 2. Below full level, an
            // unowned plane gets 1; an owned plane gets 2 while under the requirement and 3 once
            // it reaches or exceeds it.
            if(Singleton<PlaneLevelRecordMgr>.inst.IsLevelFull(planeType))
            {
                requireAmount = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetMaxBlueprint(planeCategory, planeLevel);
                // At full level the count is capped so the hint cannot exceed the maximum. Owning
                // 40 and receiving 20 against a maximum of 50 shows "50/50" with progress 1.
                if (currentAmount > requireAmount)
                    currentAmount = requireAmount;
                item.DisplayUpgradeArrow = false;
                // The zero check keeps a float division by zero from producing Infinity or NaN. 30
                // of 60 gives 0.5.
                item.UpgradeBlueprintProgress = (requireAmount == 0) ? 0 : Mathf.Clamp((float)currentAmount / (float)requireAmount, 0, 1);
                stat = 2;
            }
            else
            {
                requireAmount = DataMgrSingleton<PlaneUpgradeDataMgr>.Inst.GetUpgradeBlueprint(planeType, planeLevel);
                item.DisplayUpgradeArrow = true;
                // This branch does not cap currentAmount, so the hint can read "80/60" while the
                // bar stays clamped at 1.
                item.UpgradeBlueprintProgress = (requireAmount == 0) ? 0 : Mathf.Clamp((float)currentAmount / (float)requireAmount, 0, 1);
                if (isOwn == false)
                    stat = 1;
                else
                {
                    if (currentAmount < requireAmount)
                        stat = 2;
                    else
                        stat = 3;
                }
            }
            // Every card starts with its bonus hidden; UIBonusBpItem.OnTapBp reveals it.
            item.IsShowBonus = false;
            if(stat == 1)
            {
                item.ProgressBarSprite = "Progress_Bar_Gray";
                item.UpgradeArrowIcon = "Arrow_Up_Gray";
                rgbNumber = "b0b0b0";
            }
            else if (stat == 2)
            {
                item.ProgressBarSprite = "Progress_Bar_Blue";
                item.UpgradeArrowIcon = "Arrow_Up_Blue";
                rgbNumber = "8cd2e0";
            }
            else
            {
                item.ProgressBarSprite = "Progress_Bar_Green";
                item.UpgradeArrowIcon = "Arrow_Up_Green";
                rgbNumber = "ffffff";
            }
            // The count is wrapped in NGUI color markup, for example "[8cd2e0]30/60[-]" for stat
            // 2.
            item.UpgradeBlueprintProgressHint = string.Format("[{0}]{1}[-]", rgbNumber, currentAmount + "/" + requireAmount);
        }
        // The close button starts gray and turns green in OnTapBpEvt once restBonusCnt reaches
        // zero.
        ButtonSprite = "H_BTN_Gray_S";
    }

    /// <summary>
    /// Reward counts 1 to 4 look up the table sizes; any other count uses the defaults. Two rewards
    /// give a 1200x750 background with 450x368 cells, and five use 1520x750 with 360x368.
    /// </summary>
    private void SetLayout(int rwdItemNum)
    {
        Vector2 dfltBGSize = new Vector2(1520, 750);
        Dictionary<int, Vector2> BGSizeMap = new Dictionary<int, Vector2>()
        {
            {1, new Vector2(888, 750)},
            {2, new Vector2(1200, 750)},
            {3, new Vector2(1200, 750)},
            {4, dfltBGSize},
        };
        Vector2 bgSize = Vector2.zero;
        if (!BGSizeMap.TryGetValue(rwdItemNum, out bgSize))
        {
            bgSize = dfltBGSize;
        }
        sprite_background.width = (int)bgSize.x;
        sprite_background.height = (int)bgSize.y;

        Vector2 defaultCellSize = new Vector2(360, 368);
        Dictionary<int, Vector2> cellSizeMap = new Dictionary<int, Vector2>()
        {
            {1, new Vector2(360, 368)},
            {2, new Vector2(450, 368)},
            {3, new Vector2(360, 368)},
            {4, defaultCellSize},
        };
        Vector2 cellSize = Vector2.zero;
        if (!cellSizeMap.TryGetValue(rwdItemNum, out cellSize))
        {
            cellSize = defaultCellSize;
        }
        bonusGrid.cellWidth = cellSize.x;
        bonusGrid.cellHeight = cellSize.y;

        // Without a hint the grid sits at y 55; with a hint it drops to y 25.
        if (string.IsNullOrEmpty(Hint))
        {
            bonusGrid.transform.localPosition = new Vector3(0, 55, 0);
        }
        else
        {
            bonusGrid.transform.localPosition = new Vector3(0, 25, 0);
        }
    }

    /// <summary>
    /// Taps on close are ignored until the cards have been tapped as many times as there are
    /// rewards.
    /// </summary>
    public void ClickClose()
    {
        if (restBonusCnt <= 0)
        {
            Hide();
        }
    }

    #region Private
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateHintProperty = new Property<string>();

    private readonly Collection<UIBonusBpItem> _privateBlueprint = new Collection<UIBonusBpItem>(false);
    
    public Property<string> ButtonSpriteProperty
    {
        get
        {
            return _privateButtonSpriteProperty;
        }
    }

    public string ButtonSprite
    {
        get
        {
            return ButtonSpriteProperty.GetValue();
        }
        set
        {
            ButtonSpriteProperty.SetValue(value);
        }
    }
    private readonly Property<string> _privateButtonSpriteProperty = new Property<string>();

    /// <summary>
    /// Each call lowers the count by one and plays the "CheckoutBlueprint" clip. Repeated taps on
    /// the same card also count.
    /// </summary>
    private void OnTapBpEvt()
    {
        restBonusCnt--;
        UnitsAudioHelper.PlayeUIClip("CheckoutBlueprint");
        if (restBonusCnt <= 0)
        {
            ButtonSprite = "H_BTN_Green_S";
        }
    }
    #endregion
}
