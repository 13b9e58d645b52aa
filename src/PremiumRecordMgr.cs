/*
 * Keeps the player's premium buff timers per PremiumType in a lazily created singleton.
 * LoadPremiumRecord replaces both timer tables from a JSON object whose values read
 * "seconds@startServerTime". GetTimeLeft subtracts the server time elapsed since the start from
 * the stored seconds. PurchasePremium either extends a running timer or restarts it from the
 * current server time, and then sends a "PurchasePremium" request. IsActive, IsAnyActive and
 * TakeSnapshoot all read through GetTimeLeft. The cached PremiumSnapshot holds seven flags, is
 * refreshed only by TakeSnapshoot, and converts to and from a list of type names.
 */
using System;
using System.Collections.Generic;
using MyDebug;
using MiniJSON;

/// <summary>
/// 玩家身上的Premium记录。
/// </summary>
public class PremiumRecordMgr
{
    /// <summary>
    /// key=PremiumType，值是剩余秒数。
    /// </summary>
    Dictionary<PremiumType, double> timeLeft = new Dictionary<PremiumType, double>();
    /// <summary>
    /// key=PremiumType，记录当前premium开始计时时的服务器时间。
    /// </summary>
    Dictionary<PremiumType, double> startedTime = new Dictionary<PremiumType, double>();
    static PremiumRecordMgr _inst = null;
    /// <summary>
    /// Built on first read of Snapshot and refreshed only by TakeSnapshoot, so it can show expired
    /// buffs as active until the next refresh.
    /// </summary>
    private PremiumSnapshot snapshot;
    public string jsonStr;

    private PremiumRecordMgr() { }

    public static PremiumRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new PremiumRecordMgr();
            }
            return _inst;
        }
    }

    public PremiumSnapshot Snapshot
    {
        get
        {
            if (snapshot == null)
            {
                TakeSnapshoot();
            }
            return snapshot;
        }
    }

    public void LoadPremiumRecord(string json)
    {

        // The raw string is stored before parsing, so jsonStr keeps the input even when it fails
        // to deserialize or throws part-way.
        this.jsonStr = json;
        Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;
        // Both tables are cleared before the null check, so JSON that is not an object leaves
        // every premium inactive.
        startedTime.Clear();
        timeLeft.Clear();
        if (dict == null)
        {
            return;
        }
        // One malformed entry stops the loop; entries parsed before it stay loaded, and the rest
        // are dropped after the error is logged.
        try
        {
            foreach (KeyValuePair<string, object> kv in dict)
            {
                int idAsKey = int.Parse(kv.Key);
                // A value of "3600@1000" gives 3600 seconds started at server time 1000. A value
                // of "3600" alone, or one with more than one '@', stores a start time of 0.
                var array = kv.Value.ToString().Split('@');

                // Ids that map to the same PremiumType overwrite each other, and the last one
                // enumerated wins.
                PremiumType key = DataMgrSingleton<PremiumDataMgr>.Inst.GetPremiumType(idAsKey);
                timeLeft[key] = double.Parse(array[0]);
                if (array.Length == 2)
                {
                    startedTime[key] = double.Parse(array[1]);
                }
                else
                {
                    startedTime[key] = 0;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }

    }

    //获取premium类型的计时
    public float GetTimeLeft(PremiumType _pType)
    {
        double result = 0;
        if (timeLeft.ContainsKey(_pType)) result = timeLeft[_pType];
        if (result > 0)
        {
            double _startedTime = 0;
            if (startedTime.ContainsKey(_pType))
            {
                _startedTime = startedTime[_pType];
            }
            // Example: 3600 stored, start 1000, ServerTime 1600 gives 3600 - 600 = 3000 seconds
            // left. A start of 0 subtracts the whole server time.
            result = result - (MonoBehaviourSingleton<TimeManager>.inst.ServerTime - _startedTime);
        }

        // Expired timers clamp to 0 rather than going negative, which is what IsActive relies on.
        if (result < 0) result = 0;
        return (float)result;
    }

    //传入premium的ID获取计时
    public float GetTimeLeft(int _premiumID)
    {
        PremiumType _type = DataMgrSingleton<PremiumDataMgr>.Inst.GetPremiumType(_premiumID);
        return GetTimeLeft(_type);
    }

    /// <summary>
    /// Premium 类型的加成是否激活。
    /// </summary>
    /// <returns><c>true</c> if this instance is active the specified _pType; otherwise, <c>false</c>.</returns>
    /// <param name="_pType">P type.</param>
    public bool IsActive(PremiumType _pType)
    {
        return GetTimeLeft(_pType) > 0;
    }

    //购买premium
    public void PurchasePremium(int _premiumID)
    {
        var premium = DataMgrSingleton<PremiumDataMgr>.Inst.GetPremium(_premiumID);
        if (premium == null)
        {
            return;
        }
        PremiumType _type = premium.type;
        // A positive remaining time means the buff is still running and gets extended; otherwise
        // it is restarted from now.
        float _curTime = GetTimeLeft(_type);
        int _addTime = premium.time;
        if (_curTime > 0)
        {
            if (timeLeft.ContainsKey(_type))
            {
                // The start time is left unchanged, so the added seconds extend the original
                // window. Example: 3600 stored, start 1000, now 1600, adding 1800 stores 5400,
                // leaving 4800 seconds.
                timeLeft[_type] = timeLeft[_type] + _addTime;
            }
            else
            {
                timeLeft[_type] = _addTime;
                startedTime[_type] = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
            }
        }
        else
        {
            // An expired or never-bought premium restarts with only the purchased seconds, counted
            // from the current server time.
            timeLeft[_type] = _addTime;
            startedTime[_type] = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
        }

        // The request is sent after the local tables change; nothing here waits for or checks a
        // reply.
        MonoSingleton<Client>.inst.Request("PurchasePremium", new object[] { _premiumID });
    }

    /// <summary>
    /// Reuses the existing snapshot object, so callers holding it see the new flags.
    /// </summary>
    public void TakeSnapshoot()
    {
        if (snapshot == null)
        {
            snapshot = new PremiumSnapshot();
        }
        snapshot.Exp = IsActive(PremiumType.Exp);
        snapshot.Gold = IsActive(PremiumType.Gold);
        snapshot.Attack = IsActive(PremiumType.Attack);
        snapshot.Armor = IsActive(PremiumType.Armor);
        snapshot.MissileReload = IsActive(PremiumType.MissileReload);
        snapshot.EnergyRecover = IsActive(PremiumType.EnergyRecover);
        snapshot.DamageReduce = IsActive(PremiumType.DamageReduce);
    }

    public bool IsAnyActive()
    {
        bool result = false;
        // Load and purchase always set startedTime alongside timeLeft, so its keys list every
        // known type. The loop stops at the first active one and returns false when there are
        // none.
        foreach (PremiumType pt in startedTime.Keys)
        {
            result = IsActive(pt);
            if (result)
            {
                break;
            }
        }
        return result;
    }
}

public class PremiumSnapshot
{
    public bool Exp;
    public bool Gold;
    public bool Attack;
    public bool Armor;
    public bool MissileReload;
    public bool EnergyRecover;
    public bool DamageReduce;

    public List<string> ToList()
    {
        List<string> values = new List<string>();
        // results and names must stay in the same order, since names[i] is reported for
        // results[i].
        bool[] results = new bool[] { Exp, Gold, Attack, Armor, MissileReload, EnergyRecover, DamageReduce };
        string[] names = new string[] { "Exp", "Gold", "Attack", "Armor", "MissileReload", "EnergyRecover", "DamageReduce" };
        for(int i=0;i<results.Length;i++)
        {
            if(results[i])
            {
                values.Add(names[i]);
            }
        }
        return values;
    }

    /// <summary>
    /// Only sets flags to true, never clears any already set; unknown names are ignored, and a null
    /// list changes nothing.
    /// </summary>
    public void FromList(List<string> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (string item in list)
        {
            switch (item)
            {
                case "Exp":
                    Exp = true;
                    break;
                case "Gold":
                    Gold = true;
                    break;
                case "Attack":
                    Attack = true;
                    break;
                case "Armor":
                    Armor = true;
                    break;
                case "MissileReload":
                    MissileReload = true;
                    break;
                case "EnergyRecover":
                    EnergyRecover = true;
                    break;
                case "DamageReduce":
                    DamageReduce = true;
                    break;
            }
        }
    }
}
