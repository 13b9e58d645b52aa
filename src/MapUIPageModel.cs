/*
 * Backs the map page's bindings. It guards and performs leaving the map, closes open map dialogs
 * before the market page opens, and holds the chest counter text that MapUIPageLogic writes. It
 * also builds the chest info popup from the player's military rank and the day's blueprint count.
 */
using UnityEngine;

public class MapUIPageModel : BasePageModel
{
    /// <summary>
    /// Back is ignored while either the mission-complete collect animation or the resource building
    /// appear tween is still running, so the map is not left mid-animation.
    /// </summary>
    public override void ClickBack()
    {
        if (!CollectResAnimMgr.IsMissionCompleteAnimFinished)
        {
            return;
        }

        if (!UIMapBuilding_Resource.IsAppearTweenFinished)
        {
            return;
        }

        ExitMapUIPage();
    }

    private void ExitMapUIPage()
    {
        // Returns to MainPage, tells listeners the map page is no longer entered, closes map
        // dialogs without their closing tween, and restores the main menu music volume.
        MonoSingleton<PageController>.inst.ShowBasePage("MainPage", null);
        Messenger<bool>.Broadcast("EnterMapUIPage", false);
        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);
        MonoSingleton<BGMController>.inst.RecoverMainMenuVolume();
    }

    public override void ShowMarketPage()
    {
        // Map dialogs that listen for this message, such as PvpBonusMsgDialog, hide at once on
        // DontNeed before the market page opens.
        Messenger<UIMapCloseDialogPlayAni>.Broadcast("CloseMapDialogMsg", UIMapCloseDialogPlayAni.DontNeed);
        base.ShowMarketPage();
    }


    private readonly EZData.Property<string> _privateChestStatusProperty = new EZData.Property<string>();

    public EZData.Property<string> ChestStatusProperty
    {
        get { return _privateChestStatusProperty; }
    }

    public string ChestStatus
    {
        get { return ChestStatusProperty.GetValue(); }
        set { ChestStatusProperty.SetValue(value); }
    }

    /// <summary>
    /// 点击宝箱
    /// </summary>
    public void ClickChest()
    {
        int rankId = Singleton<MedalRecordMgr>.inst.GetMilitaryRank();
        RankDataCfgItem rankData = DataMgrSingleton<RankDataMgr>.Inst.GetRankDataCfgItem(rankId);
        int avaiableTimes = Singleton<BlueprintBonusPkgRecordMgr>.inst.GetComOccurTimesThisDay();
        int totalTimes = rankData.comBp;
        // For example, with comBp 5 and a day's count of 2, occurredTimes is 3; the message is
        // given the total, and the TodayLeft sub-message is given occurredTimes.
        avaiableTimes = Mathf.Clamp(avaiableTimes, 0, totalTimes);
        int occurredTimes = totalTimes - avaiableTimes;
        PageData pageData = new PageData();
        pageData["title"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ComBpChestTitle");
        pageData["message"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ComBpChestHint", totalTimes);
        pageData["subMessage"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("TodayLeft", occurredTimes);
        pageData["centerBtnTxt"] = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Ok");
        pageData["centerBtnEvtHandle"] = null;
        pageData["layout"] = ConfirmDialogPage.Layout.Layout2;
        MonoSingleton<PageController>.inst.ShowPopPage("ConfirmPage", pageData);
    }
}
