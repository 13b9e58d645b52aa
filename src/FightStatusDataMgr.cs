/*
 * Collects one battle's running totals (kills, crits, experience, per-resource rewards, drops and
 * blueprints) and turns them into settlement data. Counters and reward amounts are stored through
 * CYBEVIO.Utils.EncodeInt and read back through DecodeInt. StartBattle should run first, because
 * the reward-scale entry it caches changes how experience is totalled and how gold is shown.
 * GetAllRewardRes merges rewards and drops for export as JSON. Static members compare the
 * unlocked-and-owned plane list taken before the battle with the list after it.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

// 存放战斗中积累的数据，结算/加经验/加物品/战斗统计
public class FightStatusDataMgr : MonoSingleton<FightStatusDataMgr> {
    int playerKilledCnt = 0;

    /// <summary>
    /// 奖励信息
    /// </summary>
    Dictionary<CostType, int> rewardRes = new Dictionary<CostType, int>();

    /// <summary>
    /// Drops are kept apart from rewardRes and only added to them in GetAllRewardRes;
    /// ResDropDataMgr.TryDropRes fills this dictionary, and its values are passed through DecodeInt
    /// when read.
    /// </summary>
    Dictionary<CostType, int> dropRes = new Dictionary<CostType, int>();
    Dictionary<string, int> blueprint = new Dictionary<string, int>();
    bool isLevelUp = false;

    /// <summary>
    /// 击杀单位数量
    /// </summary>
    int __kills = -1;
    /// <summary>
    /// 击杀boss的数量
    /// </summary>
    int __killsBoss = -1;
    /// <summary>
    /// 战斗得到的经验值
    /// </summary>
    int __rewardExp = -1;
    /// <summary>
    /// 战斗得到的经验值
    /// </summary>
    int __rewardExpIgnoreInbox = -1;
    /// <summary>
    /// 暴击数量
    /// </summary>
    int __criCnt = -1;
    /// <summary>
    /// 越位点积分
    /// </summary>
    int __vsPoint = -1;
    /// <summary>
    /// 最大连杀数
    /// </summary>
    int __maxWave = -1;
    /// <summary>
    /// 击杀飞机数量；包括人类和BOSS
    /// </summary>
    int __killsPlanes = -1;

    /// <summary>
    /// Cached by StartBattle; while it is null, experience and the gold popup are left unscaled.
    /// </summary>
    BattleRewardScaleCfgItem brsCfgItem;
    int teammateScore;
    int opponentScore;
    PvpResult pvpResult;
    bool isComplete;

    public int PlayerKilledCnt { get => playerKilledCnt; set => playerKilledCnt = value; }
    public bool IsLevelUp => isLevelUp;
    /// <summary>
    /// Each counter keeps only its encoded value in the backing field, so a compound update such as
    /// kills += num decodes, adds and re-encodes.
    /// </summary>
    public int kills { get { return CYBEVIO.Utils.DecodeInt(__kills); } private set { __kills = CYBEVIO.Utils.EncodeInt(value); } }
    public int killsPlanes { get { return CYBEVIO.Utils.DecodeInt(__killsPlanes); } private set { __killsPlanes = CYBEVIO.Utils.EncodeInt(value); } }

    public int killsBoss { get { return CYBEVIO.Utils.DecodeInt(__killsBoss); } set { __killsBoss = CYBEVIO.Utils.EncodeInt(value); } }
    int rewardExp { get { return CYBEVIO.Utils.DecodeInt(__rewardExp); } set { __rewardExp = CYBEVIO.Utils.EncodeInt(value); } }
    int rewardExpIgnoreInbox { get { return CYBEVIO.Utils.DecodeInt(__rewardExpIgnoreInbox); } set { __rewardExpIgnoreInbox = CYBEVIO.Utils.EncodeInt(value); } }
    int rewardGold {
        get { return GetRewardRes(CostType.gold); }
        set { SetRewardRes(CostType.gold, value); }
    }
    int rewardDiamond {
        get { return GetRewardRes(CostType.diamond); }
        set { SetRewardRes(CostType.diamond, value); }
    }
    int criCnt { get { return CYBEVIO.Utils.DecodeInt(__criCnt); } set { __criCnt = CYBEVIO.Utils.EncodeInt(value); } }
    int maxWave { get { return CYBEVIO.Utils.DecodeInt(__maxWave); } set { __maxWave = CYBEVIO.Utils.EncodeInt(value); } }
    public int MaxWave { get => maxWave; set => maxWave = value; }
    public int VsPoint { get { return CYBEVIO.Utils.DecodeInt(__vsPoint); } set { __vsPoint = CYBEVIO.Utils.EncodeInt(value); } }
    public int RewardExp => rewardExp;
    public int RewardExpIgnoreInbox => rewardExpIgnoreInbox;
    public int RewardGold => rewardGold;
    public int RewardDiamond => rewardDiamond;
    public int CriCnt { get => criCnt; set => criCnt = value; }
    public int TeammateScore { get => teammateScore; set => teammateScore = value; }
    public int OpponentScore { get => opponentScore; set => opponentScore = value; }
    public PvpResult PvpResult { get => pvpResult; set => pvpResult = value; }
    public bool IsComplete { get => isComplete; set => isComplete = value; }

    public int NextLevel {
        get {
            return DataMgrSingleton<ExpDataMgr>.Inst.GetLevel(UserProfile.inst.Exp + rewardExp);
        }
    }

    public Dictionary<string, int> Blueprint => blueprint;
    public BattleRewardScaleCfgItem BrsCfgItem => brsCfgItem;

    /// <summary>
    /// Backing fields start from a raw -1 rather than an encoded value; getters still pass it
    /// through DecodeInt.
    /// </summary>
    public FightStatusDataMgr() {
        __kills = -1;
        __killsBoss = -1;
        __rewardExp = -1;
        __rewardExpIgnoreInbox = -1;
        __criCnt = -1;
        __vsPoint = -1;
        __maxWave = -1;
        __killsPlanes = -1;
    }

    /// <summary>
    /// Every kill counts toward kills; only the listed plane-like types also count toward
    /// killsPlanes.
    /// </summary>
    public void AddUnitKills(SpecificType specType, int num) {
        kills += num;
        switch (specType) {
            case SpecificType.Planes:
            case SpecificType.Player:
            case SpecificType.RobotPlanes:
            case SpecificType.BossPlanes:
            case SpecificType.LevelRacePlane:
            case SpecificType.AWEnemyPlane:
            case SpecificType.AWPartnerPlane:
                killsPlanes += num;
                break;
        }
    }

    public void StartBattle() {
        // Picks the scale entry active for the current server time, game mode and plane, so call
        // this before any AddRewardExp or AddRewardGold in the battle.
        brsCfgItem = DataMgrSingleton<BattleRewardScaleDataMgr>.Inst.GetActiveItem(TimeManager.inst.ServerTimeAtServerTimeZoom, BeforeGameInfo.inst.GameMode, Singleton<PlaneRecordMgr>.inst.CurrentPlane);
    }

    public void AddRewardExp(int addValue) {
        // The unscaled amount goes here and the possibly scaled amount goes to rewardExp: with
        // addValue 25 and scale 1.5, this gains 25 and rewardExp gains FloorToInt(37.5) = 37.
        rewardExpIgnoreInbox += addValue;
        if (brsCfgItem != null && brsCfgItem.IsRelativeToExp()) {
            addValue = Mathf.FloorToInt(addValue * brsCfgItem.scale);
        }
        rewardExp += addValue;

        // NextLevel uses the profile's experience plus the accumulated rewardExp, so the flag is
        // set as soon as the total crosses a level boundary and is never cleared here.
        if (UserProfile.inst.Level < NextLevel) {
            isLevelUp = true;
        }
    }

    public void AddRewardGold(int addValue) {
        // The stored gold is always the unscaled amount; the scale only changes the number shown
        // while the battle is still running.
        this.rewardGold += addValue;
        if (!BattleManager.Inst.IsFinished) {
            int showValue = addValue;
            if (brsCfgItem != null && brsCfgItem.IsRelativeReward(CostType.gold)) {
                showValue = Mathf.FloorToInt(addValue * brsCfgItem.scale);
            }
            TextManager.inst.ShowRewardInfo("gold", showValue);
        }
    }

    public void AddRewardDiamond(int addValue) {
        this.rewardDiamond += addValue;
    }

    public void AddDropRes(GameModes gameMode, int dropArg, bool isInvite) {
        DataMgrSingleton<ResDropDataMgr>.Inst.TryDropRes(dropRes, gameMode, dropArg, isInvite);
    }

    public void ClearDropRes() {
        dropRes.Clear();
    }

    /// <summary>
    /// 本场战斗后是否新达到指定等级
    /// </summary>
    public bool IsNewAchievePlayerLevel(int level) {
        // With level 10, a player at level 9 whose NextLevel is 10 or higher gets true; a player
        // already at level 10 gets false.
        int oldPlayerLevel = UserProfile.inst.Level;
        if (oldPlayerLevel < level && NextLevel >= level) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取本场战斗获取的资源
    /// </summary>
    public int GetRewardRes(CostType costType) {
        int retOrigin = -1;
        // A missing key falls back to the raw -1 and is decoded like any stored entry.
        if (!rewardRes.TryGetValue(costType, out retOrigin)) {
            retOrigin = -1;
        }
        return CYBEVIO.Utils.DecodeInt(retOrigin);
    }

    public void AddRewardRes(CostType costType, int addVal) {
        CostCategory costcate = CostHelper.GetCostCategory(costType);
        // Parts are dropped while the lab is closed, and prototype modules are dropped unless the
        // resource base is captured; any other category is always added.
        if (!GameFuncMgr.IsLabOpened() && costcate == CostCategory.Parts) {
            return;
        }
        if (costcate == CostCategory.PrototypeModules && !MapBuildingRecordMgr.Inst.IsCapturedPMResourceBase()) {
            return;
        }

        // This is a read-modify-write through the encoded store, so SetRewardRes replaces the
        // total instead of adding to it.
        int curVal = GetRewardRes(costType);
        curVal += addVal;
        SetRewardRes(costType, curVal);
    }

    public void SetRewardRes(CostType costType, int val) {
        rewardRes[costType] = CYBEVIO.Utils.EncodeInt(val);
    }

    public string ExportRewardResToJson() {
        // The exported JSON includes drops as well as rewards, because it goes through
        // GetAllRewardRes.
        return Json.Serialize(GetAllRewardRes());
    }

    /// <summary>
    /// 添加蓝图
    /// </summary>
    public void AddBlueprint(Dictionary<string, int> bpDic) {
        // Counts for a blueprint key that is already present are summed; new keys are inserted as
        // given.
        foreach (KeyValuePair<string, int> keyValue in bpDic) {
            if (blueprint.ContainsKey(keyValue.Key)) {
                blueprint[keyValue.Key] += keyValue.Value;
            } else {
                blueprint[keyValue.Key] = keyValue.Value;
            }
        }
    }

    public Dictionary<CostType, int> GetAllRewardRes() {
        Dictionary<CostType, int> allReward = new Dictionary<CostType, int>();
        // Returns a fresh decoded copy, so changing the result leaves the encoded store untouched.
        foreach (KeyValuePair<CostType, int> keyValue in rewardRes) {
            int curVal = CYBEVIO.Utils.DecodeInt(keyValue.Value);
            allReward[keyValue.Key] = curVal;
        }
        foreach (KeyValuePair<CostType, int> keyValue in dropRes) {
            CostType costType = keyValue.Key;
            int curVal = CYBEVIO.Utils.DecodeInt(keyValue.Value);
            int origin = 0;
            // Types present in both sources are summed: 100 reward gold plus 20 dropped gold gives
            // 120.
            if (allReward.TryGetValue(costType, out origin)) {
                allReward[costType] = origin + curVal;
            } else {
                allReward[costType] = curVal;
            }
        }
        return allReward;
    }

    public void BroadcastRefeshKills() {
        Messenger<int>.Broadcast("RefeshKills", kills);
    }

    public override void Release() {
    }

    #region  战后获得飞机统计

    /// <summary>
    /// Static, so the snapshot is shared by all instances and outlives any single battle.
    /// </summary>
    private static List<string> lastUnlockedAndOwnedPlane = new List<string>();

    private static List<string> newUnlockedAndOwnedPlane = new List<string>();

    public static List<string> NewUnlockedAndOwnedPlane => newUnlockedAndOwnedPlane;

    // 记录战前的飞机快照
    public static void TakeSnapshot() {
        // Must run before the battle so that StatisticsNewPlane has a baseline to compare against.
        lastUnlockedAndOwnedPlane = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetCurrentUnlockedAndOwnedPlane();
    }

    // 战后对比统计获得的飞机
    public static void StatisticsNewPlane() {
        // The profile's experience is raised by this battle's RewardExp only for the unlock query,
        // then restored, so planes gated by the post-battle level are counted.
        int playerExp = UserProfile.inst.Exp;
        if (MonoSingleton<FightStatusDataMgr>.Exist()) {
            UserProfile.inst.Exp = playerExp + MonoSingleton<FightStatusDataMgr>.inst.RewardExp;
        }
        var currentUnlockedAndOwnedPlane = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetCurrentUnlockedAndOwnedPlane();
        UserProfile.inst.Exp = playerExp;
        // The list is rebuilt on each call: only names absent from the pre-battle snapshot are
        // kept.
        newUnlockedAndOwnedPlane.Clear();
        foreach (var item in currentUnlockedAndOwnedPlane) {
            if (!lastUnlockedAndOwnedPlane.Contains(item)) {
                newUnlockedAndOwnedPlane.Add(item);
            }
        }
        // The newly found planes are handed to the local profile manager after the comparison.
        MonoSingleton<LocalUserProfileManager>.inst.AddNewUnlockPlane(newUnlockedAndOwnedPlane);
    }

    #endregion
}
