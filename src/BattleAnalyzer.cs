/*
 * Collects per-battle combat statistics for the local player and, while event recording is
 * enabled, appends compact text events to one shared sequence. Reset clears every counter, damage
 * list and the sequence and switches recording off. EnterBattlefield then stores the server time
 * from which later event offsets are measured. Each recording method builds one event as a BAEvt
 * code, a colon and '&'-separated fields, and AppendEvt ends it with '#'. Counters and damage
 * totals change whether or not recording is on.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 战场事件碎片。
/// 一条事件碎片包含了目标发生的时刻以及以发生的事件的名称，
/// 主要用于记录客户端发生用户操作的事件和数据库中的异常数据分析
/// </summary>
public class BAEvt
{
    // 用于描述游戏模式
    public const int gmd = 0; 
    // 用于描述进入战场
    public const int ent = 1; 
    // 用于描述创建本地玩家
    public const int ply = 2;
    // 用于描述创建远端玩家
    public const int rPly = 3;
    // 用于描述创建虚拟玩家
    public const int vPly = 4;
    // 用于描述玩家发射导弹
    public const int fMsl = 5;
    // 用于描述玩家发射炮弹
    public const int fCnn = 6;
    // 用于描述玩家受到的伤害
    public const int pAplDmg = 7;
    // 用于描述玩家对世界Boss命中伤害
    public const int pvpAR = 8;
    // 用于描述一次对战结果的发布
    public const int pvpResult = 9;
    // 用于描述机器人被销毁了
    public const int aiDestroy = 10;
}

/// <summary>
/// 战场事件分析器
/// 用于记录玩家用户操作的相关事件以及发生的时间
/// </summary>
public class BattleAnalyzer : Singleton<BattleAnalyzer>
{
    // 开始发射第一枚导弹的时间
    List<float> fireMissileTimeList = new List<float>();
    // 对敌人发射的其中每枚导弹的伤害值
    List<float> fireMissileDamageList = new List<float>();
    // 对敌人发射的其中每发炮弹的伤害值
    List<float> fireCannonDamageList = new List<float>();
    // 玩家总共发射了多少发炮弹
    int playerFireCannonCnt = 0;
    // 玩家总共发射了多少发导弹
    int playerFireMissileCnt = 0;
    // 玩家的炮弹是否命中敌人
    int playerCannonHitOtherCnt = 0;
    // 玩家的导弹是否命中敌人
    int playerMissileHitOtherCnt = 0;
    // 玩家的炮弹对敌人造成的伤害总和
    float playerTotalCannonDamage = 0;
    // 玩家的导弹对敌人造成的伤害总和
    float playerTotalMissileDamage = 0;
    // 玩家被炮弹命中几次
    int playerHitByCannonCnt = 0;
    // 玩家被导弹命中几次
    int playerHitByMissileCnt = 0;
    // 记录玩家被炮弹命中玩家受到的伤害总和
    float totalCannonDmg = 0;
    // 记录玩家被导弹命中玩家受到的伤害总和
    float totalMissileDmg = 0;
    // 用于记录玩家从进入游戏开始的战斗事件序列
    StringBuilder _evtSequence = null;
    // 进入战场的时间
    double enterBattlefieldTime = 0;
    // 记录操作事件使能
    bool enableEvtRecord = false;

    /// <summary>
    /// 相关属性的简化访问
    /// </summary>
    private StringBuilder evtSequence
    {
        get
        {
            // Creates the builder on first use, so AppendEvt works even before Reset has run.
            if (_evtSequence == null)
            {
                _evtSequence = new StringBuilder();
            }
            return _evtSequence;
        }
    }

    /// <summary>
    /// 重置记录数据，当开始新的战斗的时候进行一次记录重置，用以开始新的记录
    /// </summary>
    public void Reset()
    {
        // Only counters, lists and the event sequence are reset. enterBattlefieldTime keeps its
        // old value until EnterBattlefield runs again, so offsets recorded between the two calls
        // are measured from the previous battle's start.
        playerHitByCannonCnt = 0;
        playerHitByMissileCnt = 0;
        totalCannonDmg = 0;
        totalMissileDmg = 0;
        playerFireCannonCnt = 0;
        playerFireMissileCnt = 0;
        playerCannonHitOtherCnt = 0;
        playerMissileHitOtherCnt = 0;
        playerTotalCannonDamage = 0;
        playerTotalMissileDamage = 0;

        fireMissileTimeList.Clear();
        fireMissileDamageList.Clear();
        fireCannonDamageList.Clear();

        // The sequence is cleared before recording is switched off, so no event from the previous
        // battle survives. Events are appended again only once enableEvtRecord is set true after
        // Reset.
        ClearEvtSequence();
        SetEvtRecord();
    }

    /// <summary>
    /// 清楚战场事件序列记录
    /// </summary>
    private void ClearEvtSequence()
    {
        _evtSequence = new StringBuilder();
    }

    /// <summary>
    /// 设置事件记录触发条件
    /// </summary>
    private void SetEvtRecord()
    {
        enableEvtRecord = false;
    }

    /// <summary>
    /// 玩家受到伤害的时候统计相应的信息
    /// </summary>
    public void PlayerApplyDamage(string attackerName, float damage, DamageSource damageSource)
    {
        // Only Cannon and Missile sources are counted. Any other DamageSource still produces an
        // event while recording but changes no totals.
        if (damageSource == DamageSource.Cannon)
        {
            playerHitByCannonCnt++;
            totalCannonDmg += damage;
        }
        else if (damageSource == DamageSource.Missile)
        {
            playerHitByMissileCnt++;
            totalMissileDmg += damage;
        }

        if (enableEvtRecord)
        {
            // Example: attacker "A" dealing damage 12.34 at an offset of 35.6 gives "7:36&A&12.3&"
            // followed by the numeric value of damageSource. F1 keeps one decimal and uses the
            // current culture's separator.
            string evt = $"{BAEvt.pAplDmg}:{GetOffsetTimeStr()}&{attackerName}&{damage.ToString("F1")}&{(int)damageSource}";
            AppendEvt(evt);
        }
    }

    /// <summary>
    /// 玩家投射的导弹击中敌人记录数据
    /// </summary>
    public void PlayerMissileHitOther(float damage)
    {
        // Each hit adds to the missile total and count and keeps the single value in
        // fireMissileDamageList, so the list length equals playerMissileHitOtherCnt between
        // resets.
        playerTotalMissileDamage += damage;
        ++playerMissileHitOtherCnt;
        fireMissileDamageList.Add(damage);
    }

    /// <summary>
    /// 玩家投射的炮弹击中敌人记录数据
    /// </summary>
    public void PlayerCannonHitOther(float damage)
    {
        // Same bookkeeping as the missile path, for cannon hits; neither path records an event.
        playerTotalCannonDamage += damage;
        ++playerCannonHitOtherCnt;
        fireCannonDamageList.Add(damage);
    }

    /// <summary>
    /// 获取战场的时间
    /// </summary>
    private double GetOffsetTime()
    {
        // Offset is ServerTime minus the stored entry time. Before the first EnterBattlefield that
        // time is 0, so the offset equals the raw server time.
        return MonoBehaviourSingleton<TimeManager>.inst.ServerTime - enterBattlefieldTime;
    }

    /// <summary>
    /// 获取战场时间的字符串形式
    /// </summary>
    private string GetOffsetTimeStr()
    {
        // F0 rounds to a whole number, e.g. 35.6 becomes "36".
        return GetOffsetTime().ToString("F0");
    }

    /// <summary>
    /// 用于记录战场参数数据
    /// 记录游戏数据：进入战场时间
    /// </summary>
    public void EnterBattlefield()
    {
        // The entry event stores the absolute server time rather than an offset. It is written
        // directly before the game-mode event, so an ent event is always followed by a gmd event.
        enterBattlefieldTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
        if (enableEvtRecord)
        {
            string gmeEvt = $"{BAEvt.ent}:{enterBattlefieldTime.ToString("F0")}";
            AppendEvt(gmeEvt);
            gmeEvt = $"{BAEvt.gmd}:{(int)BeforeGameInfo.inst.GameMode}";
            AppendEvt(gmeEvt);
        }
    }

    /// <summary>
    /// 创建本地玩家
    /// </summary>
    public void CreateLocalPlayer(string planeCode, string id)
    {
        if (enableEvtRecord)
        {
            string evt = $"{BAEvt.ply}:{GetOffsetTimeStr()}&{planeCode}&{id}";
            AppendEvt(evt);
        }
    }

    /// <summary>
    /// 创建远端玩家
    /// </summary>
    public void CreateRemotePlayer(string planeCode, string id)
    {
        if (enableEvtRecord)
        {
            string evt = $"{BAEvt.rPly}:{GetOffsetTimeStr()}&{planeCode}&{id}";
            AppendEvt(evt);
        }
    }

    /// <summary>
    /// 创建虚拟玩家
    /// </summary>
    public void CreateVirtualPlayer(string planeCode, bool isLocal)
    {
        if (enableEvtRecord)
        {
            // isLocal is encoded as 1 or 0.
            string evt = $"{BAEvt.vPly}:{GetOffsetTimeStr()}&{planeCode}&{(isLocal ? 1 : 0)}";
            AppendEvt(evt);
        }
    }

    /// <summary>
    /// 玩家发射导弹的数据统计
    /// </summary>
    public void PlayerFireMissile(string weaponCode)
    {
        ++playerFireMissileCnt;
        // Fire times use Time.realtimeSinceStartup, a different clock from the ServerTime offsets
        // written into events, so the two cannot be compared directly.
        fireMissileTimeList.Add(Time.realtimeSinceStartup);
        if (enableEvtRecord)
        {
            string evt = $"{BAEvt.fMsl}:{GetOffsetTimeStr()}&{weaponCode}";
            AppendEvt(evt);
        }
    }

    /// <summary>
    /// 玩家发射炮弹的数据统计
    /// </summary>
    public void PlayerFireCannon(string weaponCode)
    {
        // Only the fire count changes; unlike PlayerFireMissile, no time or event is recorded.
        ++playerFireCannonCnt;
    }

    /// <summary>
    /// 当世界对战应用结果的时候调用
    /// </summary>
    public void PvpApplyResult(string attackName, string sufferName)
    {
        if (enableEvtRecord)
        {
            string evt = $"{BAEvt.pvpAR}:{GetOffsetTimeStr()}&{attackName}&{sufferName}";
            AppendEvt(evt);
        }
    }

    /// <summary>
    /// 结束对战时的相关数据统计
    /// </summary>
    public void FinishPvp(List<PlayerInfo> players, PvpResult result, int teammateScore, int opponentScore, int medal, bool isescape)
    {
        if (enableEvtRecord)
        {
            StringBuilder sb = new StringBuilder();
            // Each non-null player becomes id|photonId|killNum|deadNum followed by a comma; null
            // entries are skipped.
            for (int i = 0; i < players.Count; i++)
            {
                var item = players[i];
                if (item == null)
                {
                    continue;
                }
                sb.Append(item.id);
                sb.Append("|");
                sb.Append(item.photonId);
                sb.Append("|");
                sb.Append(item.killNum);
                sb.Append("|");
                sb.Append(item.deadNum);
                sb.Append(',');
            }
            // Drops the trailing comma, e.g. two players give "p1|11|3|2,p2|12|1|4". With no
            // non-null players the builder stays empty and nothing is removed.
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }
            // result is written by its enum name through interpolation, and isescape as True or
            // False.
            string evt = $"{BAEvt.pvpResult}:{GetOffsetTimeStr()}&{result}&{teammateScore}&{opponentScore}&{medal}&{isescape}&{sb.ToString()}";
            AppendEvt(evt);
        }
    }


    public void AIDestroy(UnitManager unitManager)
    {
        if(enableEvtRecord)
        {
            // A null manager or unitAction drops the event silently; this check only runs while
            // recording.
            if (unitManager == null || unitManager.unitAction == null)
            {
                return;
            }
            string evt = $"{BAEvt.aiDestroy}:{GetOffsetTimeStr()}&{unitManager.unitAction.GetGrade()}";
            AppendEvt(evt);
        }
    }

    /// <summary>
    /// 記錄事件
    /// </summary>
    private void AppendEvt(string evt)
    {
        // Every event is terminated by '#', so a reader can split the sequence on that character.
        evtSequence.Append(evt);
        evtSequence.Append('#');
    }

    /// <summary>
    /// 输出战场记录数据
    /// </summary>
    public void Log()
    {
    }
}
