/*
 * Shows the unlocked PVP supply package: a title, the player's military rank and one bound row per
 * bonus cost held by the PVP bonus record manager. The page hands itself to its model and to each
 * row so their buttons can hide it. InitPage runs on both create and bring-in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpBonusPackgePage : BasePage
{
    private PvpBonusPackgePageModel model;

    private void Awake()
    {
        model = new PvpBonusPackgePageModel();
        View.SetContext(model);
    }

    private void OnEnable()
    {
        this.AddListener();
    }

    private void OnDisable()
    {
        this.RemoveListener();
    }

    public override void OnBringIn(PageData data)
    {
        InitPage();
    }

    public override void OnCreate(PageData data)
    {
        InitPage();
    }

    private void InitPage()
    {
        model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PvpSupplyPkgUnlocked");
        // The rank id is turned into a localized rank name before being inserted into the message.
        string miliRank=LocalizeUtils.GetMilitaryRank(Singleton<MedalRecordMgr>.inst.GetMilitaryRank());
        model.Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("YourMilitaryRankIs",miliRank);
        model.page = this;
        DisplayBonus();
    }

    

    void DisplayBonus()
    {
        List<Cost> costList= Singleton<PvpBonusPkgRecordMgr>.inst.Bonus;
        int bonusIdx = 0;
        // Reuses existing rows by index and appends new ones only when the list is shorter than
        // the cost list.
        foreach (Cost cost in costList)
        {
            UIPvpBonusPackageItem bonus = null;
            if (model.BonusList.Count > bonusIdx)
            {
                bonus = model.BonusList.GetItem(bonusIdx);
            }
            else
            {
                bonus = new UIPvpBonusPackageItem();
                model.BonusList.Add(bonus);
            }

            bonus.BonusAmount = "x " + cost.CostValue;
            // Gold uses a fixed large icon name; other cost types take their sprite name from
            // UIDataUtils.
            bonus.BonusIcon = cost.CostType == CostType.gold ? "Icon_Gold_Big" : UIDataUtils.GetCostSprite(cost.CostType);
            bonus.BonusName = LocalizeUtils.GetCostTypeName(cost.CostType);
            bonus.Bonus = cost;
            bonus.page = this;
            ++bonusIdx;
        }

        // Drops leftover rows from the end. For example, with 5 rows and 3 costs, index 3 is
        // removed twice, because each removal shifts the next row down into that slot.
        while (bonusIdx < model.BonusList.Count)
        {
            model.BonusList.Remove(bonusIdx);
        }
    }

    #region 监听

    private void AddListener()
    {
        Messenger.AddListener("PvpBonusPackageReceived", OnPvpBonusPackageReceived);
    }

    private void RemoveListener()
    {
        Messenger.RemoveListener("PvpBonusPackageReceived", OnPvpBonusPackageReceived);
    }

    private void OnPvpBonusPackageReceived()
    {
        
    }

    #endregion



   
}
