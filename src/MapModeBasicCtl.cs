/*
 * Base for map-mode fights: Update fails the mission once FightTimeMgr reports a timeout, and kill
 * handlers call RewardAfterAiDestroy to add scaled gold and drops. MissionCompleted grants
 * experience and level rewards before notifying battleMgr and posting the result through Finish;
 * MissionFailed discards collected drops instead. Finish clears isFighting, so any later end or
 * reward call is ignored.
 */
using MyDebug;
using UnityEngine;
using UnityEngine.UI;

public abstract class MapModeBasicCtl : BaseMissionController
{
    /// <summary>
    /// May be null; rewards then use a scale of 1 and no completion rewards are added.
    /// </summary>
    protected Map_BasicLevelData basicLevelData;

    protected abstract void InitLevelData();

    protected override void MissionStart()
    {
        base.MissionStart();
    }

    protected virtual void Update()
    {
        // Unlike the EF5 base, this timeout check has no flag, so it runs every frame while the
        // component is enabled.
        if (FightTimeMgr.Inst.IsTimeOut())
        {
            Timeout();
        }
    }

    /// <summary>
    /// Subclasses override this to change what a timeout does; by default the mission fails.
    /// </summary>
    protected virtual void Timeout()
    {
        MissionFailed();
    }

    protected void RewardAfterAiDestroy(UnitManager unitManager)
    {
        if (unitManager == null)
        {
            return;
        }
        if (isFighting == false)
        {
            return;
        }

        // Grade selects the reward row, for AI planes and pilotless units alike through
        // AIPlaneAttrMgr.
        int grade = unitManager.unitAction.GetGrade();

        float rewardScale = basicLevelData == null ? 1.0f : basicLevelData.rewardScale;

        // 奖励
        int gold = 0;
        if (unitManager.unitAction.unitType == UnitType.AIPlane)
        {
            AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(grade);
            if (attr != null)
            {
                gold = attr.Gold;
            }
        }
        else
        {
            SpecificType specificType = unitManager.unitAction.specificType;
            if (specificType == SpecificType.RadarUnit || specificType == SpecificType.BalloonBomb || specificType == SpecificType.AAGun || specificType == SpecificType.AAMissile)
            {
                gold = DataMgrSingleton<EtcUnitAttrMgr>.Inst.GetKillEtcUnitRewardGold(specificType, grade);
            }
            else if (specificType == SpecificType.Pilotless)
            {
                AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetAttr(grade);
                if (attr != null)
                {
                    gold = attr.Gold;
                }
            }
        }
        if (gold > 0)
        {
            // Scaling truncates: gold 15 with rewardScale 1.5 gives 22.5, stored as 22.
            gold = (int)(rewardScale * gold);
            MonoSingleton<FightStatusDataMgr>.inst.AddRewardGold(gold);
        }

        // Drops are added for every kill that passes the guards, even when no gold applies.
        fightStatus.AddDropRes(this.gameMode, this.missionID, false);
    }

    private void RewardExp()
    {
        int missionLevel = 0;
        // Boss missions take the experience level from the boss config's display level; other
        // modes use the mission ID itself as the level.
        if (gameMode == GameModes.Map_Boss)
        {
            Map_BossData bossCfg = DataMgrSingleton<Map_BossDataMgr>.Inst.GetBossData(missionID);
            missionLevel = bossCfg.displayLev;
        }
        else
        {
            missionLevel = missionID;
        }

        int exp = DataMgrSingleton<ExpDataMgr>.Inst.GetRewardExp(gameMode, missionLevel);
        fightStatus.AddRewardExp(exp);
    }

    private void GetCompleteReward()
    {
        if (basicLevelData != null)
        {
            foreach (Cost cost in basicLevelData.reward)
            {
                MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(cost.CostType, cost.CostValue);
            }
            // A boss fight adds the boss reward list; any other case, including a boss mode whose
            // data is not Map_BossData, gets a terrain-based random reward instead.
            if (gameMode == GameModes.Map_Boss && basicLevelData is Map_BossData)
            {
                Map_BossData bossData = (Map_BossData)basicLevelData;
                foreach (Cost cost in bossData.bossReward)
                {
                    MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(cost.CostType, cost.CostValue);
                }
            }
            else
            {
                AddTerrainReward();
            }
            AddBlueprintReward();
        }
    }

    private void AddTerrainReward()
    {
        TerrainNames mapTerrainName = MonoSingleton<BeforeGameInfo>.inst.TerrainName;
        Cost reward = DataMgrSingleton<EtcRewardDataMgr>.Inst.GetTerrainRandomReward(mapTerrainName, gameMode, missionID);
        if (reward != null)
        {
            MonoSingleton<FightStatusDataMgr>.inst.AddRewardRes(reward.CostType, reward.CostValue);
        }
    }

    void AddBlueprintReward()
    {
        if (gameMode == GameModes.Map_Boss)
        {
            var amount = DataMgrSingleton<BlueprintBonusPgkMgr>.Inst.GetBlueprintAmount(gameMode, missionID);
            MonoSingleton<FightStatusDataMgr>.inst.AddBlueprint(amount);
        }
        else
        {
            // Outside boss mode, a blueprint is granted only when IsCom reports true, and the
            // occurrence counter is raised before the amount is looked up.
            if (Singleton<BlueprintBonusPkgRecordMgr>.inst.IsCom())
            {
                Singleton<BlueprintBonusPkgRecordMgr>.inst.AddComOccurTimes();
                var amount = DataMgrSingleton<BlueprintBonusPgkMgr>.Inst.GetBlueprintAmount(gameMode, missionID);
                MonoSingleton<FightStatusDataMgr>.inst.AddBlueprint(amount);
            }
        }
    }


    protected void MissionCompleted()
    {
        if (isFighting == false)
        {
            return;
        }

        // Rewards are added before PostGameResult runs inside Finish, so the posted result
        // includes them.
        RewardExp();
        GetCompleteReward();

        battleMgr.MissionComplete();
        Finish();
    }

    protected void MissionFailed()
    {
        if (isFighting == false)
        {
            return;
        }

        // Clearing drops means a failed fight keeps none of the drops collected by
        // RewardAfterAiDestroy.
        fightStatus.ClearDropRes();
        battleMgr.GameFailed();
        Finish();
    }

    private void Finish()
    {
        // Same shutdown as the EF5 base: the guards then reject further end calls, pending Invoke
        // calls and coroutines stop, and Update no longer runs.
        isFighting = false;
        CancelInvoke();
        StopAllCoroutines();
        battleMgr.PostGameResult();
        enabled = false;
    }
}
