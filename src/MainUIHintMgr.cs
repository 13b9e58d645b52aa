/*
 * Decides whether main UI entries such as store, chat, settings, leaderboard and lab should show a
 * hint, by querying other managers and the local user profile each time it is asked. Nothing is
 * cached: each getter or Check method recomputes from current state, and the out-parameter checks
 * also supply the badge text. Clearing works by writing back to the sources, as ClearStoreHint,
 * ClearChatRoomHint and the IAPPackHint and MonthlyHint setters do, so the next query sees the
 * change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using XLua;

[Hotfix]
public class MainUIHintMgr : Singleton<MainUIHintMgr>
{
    private bool monthlyHint = false;  

    public bool StoreHintShow
    {
        // Sources are tried in this order: market refresh, push plane, then monthly card. Each
        // later check runs only while show is still false. When the shop is not opened, the result
        // is false.
        get
        {
            bool show = false;
            if (GameFuncMgr.IsShopOpened())
            {
                if (Singleton<MarketRecordMgr>.inst.MarketFreshed)
                {
                    show = true;
                }
                if (!show && Singleton<PushPlaneManager>.inst.ShowPushPlaneHint())
                {
                    show = true;
                }
                //月卡提示
                if (!show)
                {
                    IAPProduct validMonthly = Singleton<MonthlyManager>.inst.GetValidMonthlyData();
                    if (validMonthly != null)
                    {
                        // The monthly card counts only when a valid product exists and its reward
                        // can be received now.
                        show = Singleton<MonthlyManager>.inst.IsMontlyCanReceive(validMonthly.id);
                    }
                }
                // Reading this property has a side effect. While the shop is open, it asks for a
                // push plane refresh until IsFreshPushPlaneOnce reports one, whatever the hint
                // result.
                if (!Singleton<PushPlaneManager>.inst.IsFreshPushPlaneOnce)
                {
                    Singleton<PushPlaneManager>.inst.TryFreshPushPlane();
                }
            }
            return show;
        }
    }

    public void ClearStoreHint()
    {
        // Only sources that are currently showing get reset. The monthly card is not touched, so
        // StoreHintShow can still be true afterwards.
        if (Singleton<MarketRecordMgr>.inst.MarketFreshed)
        {
            Singleton<MarketRecordMgr>.inst.UpdateMarketLastID();
        }
        if (Singleton<PushPlaneManager>.inst.ShowPushPlaneHint())
        {
            Singleton<PushPlaneManager>.inst.UpdatePushPlaneRecord();
        }
    }

    public int AchievementBadge
    {
        get { return Singleton<AchievementManager>.inst.AchievementBadge; }
    }

    /// <summary>
    /// 检查当前飞机是否可升级, 加上 name 参数，是考虑到 UIMgr.backScene 可能还未刷新，从而仍然判断以前的 ActivePlane 
    /// </summary>
    public bool CurPlaneTechCanUpdate(string planeName)
    {
        // An unowned plane never reports an upgrade, and its tech is not queried.
        if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeName))
        {
            return TechRecordMgr.Inst.HasTechToUpgradeDirect(planeName);
        }
        return false;
    }

    public void UpdateCategoryLockedPlaneCount(ref int CCategoryCount, ref int BCategoryCount, ref int ACategoryCount, ref int SCategoryCount)
    {
        // The ref counters are zeroed first, so their incoming values don't matter. Each unlocked,
        // unowned plane whose ID is not in the seen list adds one to its category; null entries
        // and other categories are skipped. For example, planes C, C and S with one C seen give
        // C=1, S=1 and 0 for the others.
        CCategoryCount = 0;
        BCategoryCount = 0;
        ACategoryCount = 0;
        SCategoryCount = 0;
        List<PlaneEtcInfo> planeTypes = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetCurrentUnlockedAndDontOwnedPlane();
        List<string> seen = MonoSingleton<Han>.inst.GetSeenUnlockPlanes();
        for (int i = 0, len = planeTypes.Count; i < len; i++)
        {
            PlaneEtcInfo plane = planeTypes[i];
            if (plane == null) continue;
            if (!seen.Contains(plane.ID))
            {
                switch (plane.Category)
                {
                    case PlaneCategory.C:
                        CCategoryCount++;
                        break;
                    case PlaneCategory.B:
                        BCategoryCount++;
                        break;
                    case PlaneCategory.A:
                        ACategoryCount++;
                        break;
                    case PlaneCategory.S:
                        SCategoryCount++;
                        break;
                }
            }
        }
    }

    public bool CheckChatRoomHint(out string hintValue)
    {
        var unreadMessageCount = MonoBehaviourSingleton<AVChatMessageHandler>.inst.UnreadMessageCount;
        // Unread messages take priority over every other source and give a count: 3 shows "3", 10
        // shows "10", 11 shows "10+".
        if (unreadMessageCount > 0)
        {
            hintValue = unreadMessageCount > 10 ? "10+" : unreadMessageCount.ToString();
            return true;
        }
        
        // The remaining sources only flag a hint, so each one reports "1".
        if (GameFuncMgr.IsTeamOpened() && !MonoSingleton<LocalUserProfileManager>.inst.IsCheckedTeamChatPage)
        {
            hintValue = "1";
            return true;
        }

        var hinted = Singleton<TeamPvpBonusRecordMgr>.inst.IsPlayerCanReceive();
        if (hinted)
        {
            hintValue = "1";
            return true;
        }

        if (false == MonoSingleton<LocalUserProfileManager>.inst.CheckedTeamChatPageThisWeek
            && DataMgrSingleton<TeamPvpBonusDataMgr>.Inst.IsOpening() 
            && Singleton<TeamPvpBonusRecordMgr>.inst.IsPlayerCanParticipate())
        {
            hintValue = "1";
            return true;
        }
        hintValue = string.Empty;
        return false;
    }
    
    public void ClearChatRoomHint()
    {
        // The key is deleted and the profile saved only when the key exists, so no save happens
        // when there is nothing to clear.
        if (MonoSingleton<LocalUserProfileManager>.inst.HasKey("LastChatRoomHint"))
        {
            MonoSingleton<LocalUserProfileManager>.inst.DeleteKey("LastChatRoomHint");
            MonoSingleton<LocalUserProfileManager>.inst.Save();
        }
    }
    
    public bool AvatarHint()
    {
        return Singleton<MedalRecordMgr>.inst.IsGeneralMedalOpen() && !MonoSingleton<LocalUserProfileManager>.inst.GeneralMedalOpen;
    }

    public int GetMapBuildingNewFreshNum()
    {
        return MapBuildingRecordMgr.Inst.GetNotAttackedBuildingNum();
    }

    public bool TeamLeaderboardBonusHint()
    {
        return MonoSingleton<TeamManager>.inst.HasSeasonReward;
    }

    public bool LeaderboardHint()
    {
        // A season reset shows the hint first. Otherwise, a player who has not entered the league
        // sees it only during a season, and one who has entered sees nothing.
        if (MonoSingleton<LocalUserProfileManager>.inst.IsSeasonReset) {
            return true;
        }

        if (!MonoSingleton<LocalUserProfileManager>.inst.IsEnterLeague) {
            return Singleton<MedalRecordMgr>.inst.IsInSeason();
        }
        return false;
    }

    public bool LabHint(string planeCode)
    {
        bool ret = false;
        // Any equipment type other than none means resources suffice to create something. Only
        // when nothing can be created is unused equipment for planeCode checked.
        EquipmentType equipmentType = EquipRecordMgr.Inst.EnoughResToCreateEquipment();
        if (equipmentType != EquipmentType.none) {
            ret = true;
        }

        if (!ret)
        {
            //装备的未使用
            ret = EquipRecordMgr.Inst.HasUnusedEquipmentForPlane(planeCode);
        }
        return ret;
    }

    public bool UnlockLabHint()
    {
        return MonoSingleton<LocalUserProfileManager>.inst.IsNewUnlockLab;
    }

    public int GetPvpHintNum()
    {
        // Counts the opened 1v1 and 2v2 modes the player has not checked yet, so the result is 0,
        // 1 or 2.
        int ret = 0;        
        if (GameFuncMgr.IsPvp1Opened() && !MonoSingleton<LocalUserProfileManager>.inst.IsChecked1v1)
        {
            ret++;
        }
        if (GameFuncMgr.IsPvp2Opened() && !MonoSingleton<LocalUserProfileManager>.inst.IsChecked2v2)
        {
            ret++;
        }
        return ret;
    }

    public int GetBpHintNum()
    {
        return Singleton<PlaneLevelRecordMgr>.inst.GetCanUpgradePlaneNum();
    }

    public bool CheckSettingHint(out string hintValue)
    {
        // Unclaimed inbox bonuses are checked first. After that, any of four flags gives the same
        // text "1", including this class's own questionnaire and weapon sale hints reached through
        // the singleton.
        int unreceivedBonusCount = Singleton<InboxManager>.inst.GetUnreceivedInboxCount();
        if (unreceivedBonusCount > 0)
        {
            hintValue = "1";
            return true;
        }

        if (Singleton<InboxManager>.inst.InboxBadge > 0 
            || DataMgrSingleton<FestivalGiftDataMgr>.Inst.hasFestivalGiftToReceive
            || Singleton<MainUIHintMgr>.inst.QuestionnaireHint
            || Singleton<MainUIHintMgr>.inst.HasNewWeaponOnSaleMsg)
        {
            hintValue = "1";
            return true;
        }
        
        hintValue = string.Empty;
        return false;
    }
    
    public bool IAPPackHint
    {
        get { return MonoSingleton<LocalUserProfileManager>.inst.IsIAPPackHintShown; }
        set
        {
            MonoSingleton<LocalUserProfileManager>.inst.IsIAPPackHintShown = value;
        }
    }

    public bool MonthlyHint
    {
        get
        {
            // While the monthly reward can be received, the getter returns true and the setter
            // drops writes, so the hint can't be dismissed until the reward is claimed. After
            // that, both go through IsMonthlyHintShown.
            if (Singleton<MonthlyManager>.inst.CanReceiveMonthly())
            {
                return true;
            }
            else
            {
                return MonoSingleton<LocalUserProfileManager>.inst.IsMonthlyHintShown;
            }
        }
        set
        {
            if (!Singleton<MonthlyManager>.inst.CanReceiveMonthly())
            {
                MonoSingleton<LocalUserProfileManager>.inst.IsMonthlyHintShown = value;
            }
        }
    }

    public bool QuestionnaireHint
    {
        get
        {
            // Shows only when three conditions hold: the questionnaire is visible, the user level
            // is at least the configured level, and the profile has no QuestionnaireHint key. The
            // key's presence alone suppresses the hint.
            if (DataMgrSingleton<GameEtcCfgMgr>.Inst.QuestionnaireVisible
                && UserProfile.inst.Level >= DataMgrSingleton<GameEtcCfgMgr>.Inst.QuestionnaireLevel
                && !MonoSingleton<LocalUserProfileManager>.inst.HasKey("QuestionnaireHint"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public bool HasNewWeaponOnSaleMsg
    {
        get
        {
            // Needs both an unchecked sale message and at least one discounted weapon.
            if (!MonoSingleton<LocalUserProfileManager>.inst.CheckedWeaponOnSaleMsg
                && Singleton<WeaponDiscountRecordMgr>.inst.HasDiscountWeapon())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
