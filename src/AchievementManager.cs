/*
 * Tracks achievements. An id present in received is completed, and its value says whether its
 * reward was collected. LoadRecord replaces the record from server JSON and recounts the badge of
 * uncollected ones. Unlock reads the current stat for each unlock type, marks each newly met
 * achievement as completed but uncollected, raises the badge and pops them up. Collecting a reward
 * leaves the badge as it is; ReduceAchievementBadge lowers it separately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

// 成就: 已完成成就及是否已领取 (服务器记录 {"<id>":0|1}), 按玩家数据解锁新成就并弹出
public class AchievementManager : Singleton<AchievementManager>
{
    readonly Dictionary<string, bool> received = new Dictionary<string, bool>();

    // 已完成未领取的数目
    public int AchievementBadge { get; private set; }

    public void LoadRecord(string json)
    {
        // The record is cleared first, so JSON that is not an object leaves an empty record and a
        // badge of 0. For example, {"a":0,"b":1} makes a uncollected and b collected, with a badge
        // of 1.
        received.Clear();
        var dict = Json.Deserialize(json) as Dictionary<string, object>;
        if (dict != null)
        {
            foreach (var item in dict)
                received[item.Key] = Convert.ToInt32(item.Value) != 0;
        }
        AchievementBadge = received.Values.Count(r => !r);
    }

    public bool IsAchievementCompleted(string id)
    {
        return received.ContainsKey(id);
    }

    public bool IsAchievementReceived(string id)
    {
        bool r;
        return received.TryGetValue(id, out r) && r;
    }

    public bool ReceiveAchievmentReward(string id)
    {
        // Returns false for an unfinished or already collected id, so a reward cannot be taken
        // twice.
        if (!IsAchievementCompleted(id) || IsAchievementReceived(id))
            return false;
        received[id] = true;
        return true;
    }

    public void ReduceAchievementBadge()
    {
        // The badge never goes below zero.
        if (AchievementBadge > 0)
            AchievementBadge--;
    }

    public void UnlockAchievement(AchievementUnlockType type)
    {
        Unlock(new[] { type });
    }

    public void UnlockAllAchievements()
    {
        // Every type in the data is checked, but each achievement still needs its stat to meet its
        // condition.
        Unlock(DataMgrSingleton<AchievementDataMgr>.Inst.GetAchievementData().Keys.ToList());
    }

    void Unlock(IEnumerable<AchievementUnlockType> types)
    {
        var data = DataMgrSingleton<AchievementDataMgr>.Inst.GetAchievementData();
        var unlocked = new Queue<string>();
        foreach (var type in types)
        {
            List<Achievement> list;
            if (!data.TryGetValue(type, out list))
                continue;
            // The stat is read once per type and compared against each achievement of that type.
            float value = GetValue(type);
            foreach (var achievement in list)
            {
                // Example: 120 kills against conditions 50, 100 and 200 unlock the first two
                // unless they are already recorded; a recorded id never pops up again.
                if (!received.ContainsKey(achievement.id) && value >= achievement.condition)
                {
                    received[achievement.id] = false;
                    unlocked.Enqueue(achievement.id);
                }
            }
        }
        // Nothing new means no popup and no change to the badge.
        if (unlocked.Count == 0)
            return;
        AchievementBadge += unlocked.Count;
        AchievementPopPage.PopNewUnlockedAchievements(unlocked);
    }

    public int GetFullTechCount()
    {
        return Singleton<PlaneRecordMgr>.inst.GetOwnedPlanes().Count(TechRecordMgr.Inst.IsFullTech);
    }

    public int GetPlaneCount(PlaneCategory category)
    {
        return Singleton<PlaneRecordMgr>.inst.GetOwnedPlanes().Count(p => DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(p) == category);
    }

    float GetValue(AchievementUnlockType type)
    {
        var r = Singleton<BattleRecordMgr>.inst;
        switch (type)
        {
            case AchievementUnlockType.GenKillCnt: return r.GenKillCnt;
            case AchievementUnlockType.FreeBonusPkgCnt: return r.FreeBonusPkgCnt;
            case AchievementUnlockType.PvpBonusPkgCnt: return r.PvpBonusPkgCnt;
            case AchievementUnlockType.BossKill: return MapBuildingRecordMgr.Inst.KilledBossNum;
            case AchievementUnlockType.PVP1KillCnt: return r.PVP1KillCnt;
            case AchievementUnlockType.PVP2KillCnt: return r.PVP2KillCnt;
            case AchievementUnlockType.PVP1WinCount: return r.PVP1WinCount;
            case AchievementUnlockType.PVP2WinCount: return r.PVP2WinCount;
            case AchievementUnlockType.Medal: return Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMaxMedal();
            case AchievementUnlockType.CritCnt: return r.CritCnt;
            case AchievementUnlockType.TotalTime: return r.TotalTime;
            case AchievementUnlockType.Level: return UserProfile.inst.Level;
            case AchievementUnlockType.Tech: return GetFullTechCount();
            case AchievementUnlockType.A: return GetPlaneCount(PlaneCategory.A);
            case AchievementUnlockType.S: return GetPlaneCount(PlaneCategory.S);
            case AchievementUnlockType.S2: return GetPlaneCount(PlaneCategory.S2);
            case AchievementUnlockType.ReclEpicCnt: return r.ReclEpicCnt;
            case AchievementUnlockType.SpendAXCnt: return r.SpendAXCnt;
            case AchievementUnlockType.SpendPxCnt: return r.SpendPxCnt;
            case AchievementUnlockType.TeamBattleCnt: return r.TeamBattleCnt;
            case AchievementUnlockType.NormalLevWinCnt: return r.NormalLevWinCnt;
            // Unknown types read 0, so they unlock only when the condition is 0 or below.
            default: return 0;
        }
    }
}
