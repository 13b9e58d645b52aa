/*
 * Builds the achievement list page: one row per unlock type, each showing the first tier the
 * player has not finished or has not yet claimed, plus a star count of completed tiers. Awake
 * binds a model to the view, and the list is rebuilt through UpdatePage when the page is brought
 * in and whenever a "UserProfileUpdate" message arrives while the page is enabled. MakeList walks
 * the tier lists from the achievement data manager, and GetUserCondition turns each tier into a
 * progress ratio, a progress text and a localized description taken from the player's records.
 * After filling the rows it waits for frame ends to reposition the grid and initialise the list
 * content, then centres the table on a claimable row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementPageLogic : ItemListPage
{
    /// <summary>
    /// Holds the title, message and row table the view displays; created in Awake and reused by
    /// every rebuild.
    /// </summary>
    private AchievementModel model;

    private void Awake()
    {
        model = new AchievementModel(this);
        View.SetContext(model);
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Rebuilds the list when the profile changes; the listener is removed in OnDisable so a
        // disabled page is not rebuilt.
        Messenger.AddListener("UserProfileUpdate", UpdatePage);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Messenger.RemoveListener("UserProfileUpdate", UpdatePage);
    }

    System.Collections.IEnumerator MakeList()
    {
        Dictionary<AchievementUnlockType, List<Achievement>> achievementData = DataMgrSingleton<AchievementDataMgr>.Inst.GetAchievementData();
        // i counts the rows written so far; c remembers the last row whose reward can be claimed
        // and stays -1 if there is none.
        int i = 0, c = -1;
        for (int j = 0; j < System.Enum.GetNames(typeof(AchievementUnlockType)).Length; j++)
        {
            // Casting j and adding 1 maps the loop steps to enum values 1..N, so the enum's values
            // must run from 1 with no gaps. Every key except S2 must also be present in the data,
            // since the dictionary indexer below throws on a missing key.
            AchievementUnlockType key = (AchievementUnlockType)j + 1;
            // S2 gets no row; skipping it before i is used keeps the row indexes contiguous.
            if (key == AchievementUnlockType.S2) continue;
            AchievementModelItem item;
            // Existing rows are reused by position and only missing ones are appended, so a
            // rebuild updates the table in place.
            if (model.Table.Count > i)
                item = (AchievementModelItem)model.Table.GetItem(i);
            else
            {
                item = new AchievementModelItem();
                model.Table.Add(item);
            }
            int completeDetailConditionCnt = 0;
            List<Achievement> value = achievementData[key];
            // Tiers are walked in list order and each one overwrites the row's fields, so the row
            // ends up showing the tier where the loop stops: the first claimable tier, the first
            // unfinished tier, or the last tier when all are claimed.
            for (int n = 0; n < value.Count; n++)
            {
                string id = value[n].id;
                string desc = string.Empty;
                float progress = 0;
                string progressText = string.Empty;
                GetUserCondition(value[n], out progress, out progressText, out desc);
                item.AchievementId = id;
                item.Desc = desc;
                item.ProgressText = progressText;
                item.ItemName = LocalizeUtils.GetAchievementName(value[n].type);
                item.Reward = value[n].reward;
                if (Singleton<AchievementManager>.inst.IsAchievementCompleted(id))
                {
                    item.Progress = 1;

                    completeDetailConditionCnt++;

                    // A tier that is finished but not yet claimed stops the walk, marks the row
                    // claimable and hides its progress.
                    if (!Singleton<AchievementManager>.inst.IsAchievementReceived(id))
                    {
                        c = i;
                        item.BKGSprite = "Tab_Bg_1";
                        item.CanReceiveReward = true;
                        item.AchievementCompleted = false;
                        item.ProgressVisible = false;
                        break;
                    }
                    else
                    {
                        // Only when the last tier is already claimed does the row get the
                        // completed text and style; earlier claimed tiers just fall through to the
                        // next tier.
                        if (n == value.Count - 1)
                        {
                            item.ProgressText = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AchievementCompleted");
                            item.BKGSprite = "Tab_Bg_3";
                            item.AchievementCompleted = true;
                            item.CanReceiveReward = false;
                            item.ProgressVisible = false;
                        }
                    }
                }
                else
                {
                    // An unfinished tier stops the walk and shows its live progress.
                    item.BKGSprite = "Tab_Bg_1";
                    item.Progress = progress;
                    item.CanReceiveReward = false;
                    item.AchievementCompleted = false;
                    item.ProgressVisible = true;
                    break;
                }
            }
            // The count becomes the star number. For example, three tiers with two claimed and the
            // third unfinished gives 2; when every tier is completed, including a one-tier list,
            // the count is forced to 3.
            if (completeDetailConditionCnt == value.Count)
                completeDetailConditionCnt = 3;
            item.StartNum = completeDetailConditionCnt;
            i++;
        }

        if (this.grid != null)
        {
            // Waits until the end of the frame before asking the grid to reposition, and again
            // before initialising the list content.
            yield return Yielders.EndOfFrame;
            this.grid.repositionNow = true;
        }
        if (this.listItemContent != null)
        {
            yield return Yielders.EndOfFrame;
            // i is the row count, so i - 1 is the index of the last row.
            this.listItemContent.Init(i - 1);
        }
        // Centres on the last claimable row found; c is still -1 when no row can be claimed.
        model.Table.Center(c, 0.4f);
    }

    public override void OnCreate(PageData data)
    {
        model.Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AchievementTitle");
        model.Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AchievementMsg");
    }

    public override void OnBringIn(PageData data)
    {
        UpdatePage();
    }

    void UpdatePage()
    {
        // Unity cannot start a coroutine on an inactive object, so updates that arrive while the
        // page is hidden are skipped until the next bring-in.
        if (gameObject.activeInHierarchy)
            StartCoroutine(MakeList());
    }

    /// <summary>
    /// Reads the player's current value for the tier's unlock type and derives the progress as
    /// value / condition, the progress text as "value/condition", and a description with the
    /// condition filled in. Team and unlisted types leave value at 0.
    /// </summary>
    void GetUserCondition(Achievement achievement, out float progress, out string progressText, out string desc)
    {
        float value = 0;
        float condition = achievement.condition;
        string condi = condition.ToString();
        AchievementUnlockType type = achievement.type;
        switch (type)
        {
            case AchievementUnlockType.GenKillCnt:
                value = Singleton<BattleRecordMgr>.inst.GenKillCnt;
                break;
            case AchievementUnlockType.Team:
                value = 0;
                break;
            case AchievementUnlockType.FreeBonusPkgCnt:
                value = Singleton<BattleRecordMgr>.inst.FreeBonusPkgCnt;
                break;
            case AchievementUnlockType.PvpBonusPkgCnt:
                value = Singleton<BattleRecordMgr>.inst.PvpBonusPkgCnt;
                break;
            case AchievementUnlockType.BossKill:
                value = MapBuildingRecordMgr.Inst.KilledBossNum;
                break;
            case AchievementUnlockType.PVP1KillCnt:
                value = Singleton<BattleRecordMgr>.inst.PVP1KillCnt;
                break;
            case AchievementUnlockType.PVP2KillCnt:
                value = Singleton<BattleRecordMgr>.inst.PVP2KillCnt;
                break;
            case AchievementUnlockType.PVP1WinCount:
                value = Singleton<BattleRecordMgr>.inst.PVP1WinCount;
                break;
            case AchievementUnlockType.PVP2WinCount:
                value = Singleton<BattleRecordMgr>.inst.PVP2WinCount;
                break;
            case AchievementUnlockType.Medal:
                value = Singleton<MedalRecordMgr>.inst.GetCurrentSeasonMaxMedal();
                break;
            case AchievementUnlockType.CritCnt:
                value = Singleton<BattleRecordMgr>.inst.CritCnt;
                break;
            case AchievementUnlockType.TotalTime:
                // Time is recorded in seconds but shown in whole hours. With TotalTime 9000 and a
                // condition of 36000, value is floor(2.5) = 2 and condition becomes 10, giving
                // progress 0.2, the text "2/10" and "10" in the description.
                value = Mathf.FloorToInt(Singleton<BattleRecordMgr>.inst.TotalTime / 3600f);
                condition = condition / 3600f;
                condi = condition.ToString("F0");
                break;
            case AchievementUnlockType.Level:
                value = UserProfile.inst.Level;
                break;
            case AchievementUnlockType.Tech:
                value = Singleton<AchievementManager>.inst.GetFullTechCount();
                break;
            case AchievementUnlockType.A:
                value = Singleton<AchievementManager>.inst.GetPlaneCount(PlaneCategory.A);
                break;
            case AchievementUnlockType.S:
                value = Singleton<AchievementManager>.inst.GetPlaneCount(PlaneCategory.S);
                break;
            case AchievementUnlockType.S2:
                value = Singleton<AchievementManager>.inst.GetPlaneCount(PlaneCategory.S2);
                break;
            case AchievementUnlockType.ReclEpicCnt:
                value = Singleton<BattleRecordMgr>.inst.ReclEpicCnt;
                break;
            case AchievementUnlockType.SpendAXCnt:
                value = Singleton<BattleRecordMgr>.inst.SpendAXCnt;
                break;
            case AchievementUnlockType.SpendPxCnt:
                value = Singleton<BattleRecordMgr>.inst.SpendPxCnt;
                break;
            case AchievementUnlockType.TeamBattleCnt:
                value = Singleton<BattleRecordMgr>.inst.TeamBattleCnt;
                break;
            case AchievementUnlockType.NormalLevWinCnt:
                value = Singleton<BattleRecordMgr>.inst.NormalLevWinCnt;
                break;
            default:
                break;
        }
        progress = value / condition;
        progressText = value + "/" + condition;
        desc = LocalizeUtils.GetAchievementDesc(type, condi);
    }
}
