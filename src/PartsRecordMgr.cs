/*
 * Keeps the player's part counts and storage level in one lazily created instance, filled from a
 * saved JSON record. Capacity comes from PartsDataMgr by level. The add and subtract methods check
 * capacity and available stock before changing any count. SellPart removes parts, credits the
 * configured sell price to the player profile and reports the sale to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;

/// <summary>
/// 道具配件管理
/// </summary>
public class PartsRecordMgr
{
    private static PartsRecordMgr _inst;
    private int repositoryLevel;
    private Dictionary<CostType, int> partsDic;

    private PartsRecordMgr()
    {
        partsDic = new Dictionary<CostType, int>();
    }
    public static PartsRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new PartsRecordMgr();
            }
            return _inst;
        }
    }

    public void LoadParts(string json)
    {
        // State is reset before parsing, so input that is not a JSON object leaves an empty record
        // at level 0, and the broadcast below still fires.
        partsDic.Clear();
        repositoryLevel = 0;
        Dictionary<string, object> rawJson = Json.Deserialize(json) as Dictionary<string, object>;
        if (rawJson != null)
        {
            int level = 0;
            if (rawJson.ContainsKey("Level"))
            {
                level = int.Parse(rawJson["Level"].ToString());
            }
            // A saved level above PartsDataMgr's highest configured level is lowered to that
            // level, and a negative one is raised to 0.
            level = Mathf.Clamp(level, 0, DataMgrSingleton<PartsDataMgr>.Inst.MaxRepositoryLevel);
            repositoryLevel = level;

            foreach (var pair in rawJson)
            {
                // Any key that exactly names a CostType member (case-sensitive here, unlike in
                // PartsDataMgr) is read as a count. Other keys are ignored, and a value that is
                // not an integer stores 0.
                if (Enum.IsDefined(typeof(CostType), pair.Key))
                {
                    CostType type = (CostType)Enum.Parse(typeof(CostType), pair.Key);
                    int num = 0;
                    if (!int.TryParse(pair.Value.ToString(), out num))
                    {
                        num = 0;
                    }
                    partsDic[type] = num;
                }
            }
        }
        Messenger.Broadcast("LoadRecord_Parts");
    }

    public int GetRepositoryMaxVolume()
    {
        int volume = DataMgrSingleton<PartsDataMgr>.Inst.GetRepositoryVolume(repositoryLevel);
        return volume;
    }

    public int GetRepositoryCurrentVolume()
    {
        int total = 0;
        foreach (var pair in partsDic)
        {
            total += pair.Value;
        }
        return total;
    }

    public int GetPartNum(CostType costType)
    {
        int num = 0;
        if(partsDic.TryGetValue(costType, out num))
        {
            return num;
        }
        return 0;
    }

    public void SetPartNum(CostType costType, int num)
    {
        partsDic[costType] = num;
    }

    /// <summary>
    /// Fails for a negative amount, or when the total across all part types would exceed capacity:
    /// with capacity 20 and 18 held, adding 2 succeeds but adding 3 fails.
    /// </summary>
    public bool AddPartNum(CostType costType, int num)
    {
        if (num < 0)
        {
            return false;
        }
        int old = GetPartNum(costType);
        int total = GetRepositoryCurrentVolume();
        int maxVolume = GetRepositoryMaxVolume();
        if (total + num <= maxVolume)
        {
            SetPartNum(costType, old + num);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Fails for a negative amount or when fewer than num are held, so counts never go below zero
    /// through this path.
    /// </summary>
    public bool SubPartNum(CostType costType, int num)
    {
        if (num < 0)
        {
            return false;
        }
        int old = GetPartNum(costType);
        if (old >= num)
        {
            SetPartNum(costType, old - num);
            return true;
        }
        return false;
    }

    public bool SellPart(CostType partType, int num)
    {
        bool rst = SubPartNum(partType, num);
        if (rst)
        {
            Cost price = DataMgrSingleton<PartsDataMgr>.Inst.GetSellPartPrice(partType);
            // The reward is the unit sell price times the count, in the price's currency: 10 gold
            // each for 3 parts gives 30 gold. Nothing is credited or sent if the removal failed.
            Cost reward = new Cost(price.CostType, price.CostValue * num);
            UserProfile.inst.IncreaseMoney(reward);
            MonoSingleton<Client>.inst.Request("SellPart", new object[] { partType.ToString(), num });
        }
        return rst;
    }
}
