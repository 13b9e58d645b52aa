/*
 * Loads premium entries from the premiumData config into a list and looks them up by id or by
 * type. LoadConfig clears and rebuilds the list, and every lookup is a linear scan that stops at
 * the first match.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using MyDebug;
/// <summary>
/// 高级游戏币数据
/// </summary>
public class PremiumDataMgr : DataMgrSingleton<PremiumDataMgr>
{
	List<Premium> premiumList = new List<Premium> ();

    /// <summary>
    /// A fixed set of five types, kept separately from whatever the config loads.
    /// </summary>
    public PremiumType[] displayPremiums = new PremiumType[]
        { PremiumType.Attack, PremiumType.Armor, PremiumType.MissileReload, PremiumType.EnergyRecover, PremiumType.DamageReduce };


    public List<Premium> PremiumList { get { return premiumList; } }

	protected override void LoadConfig ()
	{
		LoadPremiumData ();
	}
    /// <summary>
    /// 加载高级游戏币数据
    /// </summary>
	private void LoadPremiumData ()
	{
		premiumList.Clear ();//先清除
		string strCfg = ConfigDataHelper.ReadFileContent ("premiumData");
		// A config that does not deserialize to an object leaves the list empty instead of
		// throwing.
		Dictionary<string, object> dic = MiniJSON.Json.Deserialize (strCfg) as Dictionary<string, object>;//反序列化
		if(dic != null) {
			foreach (KeyValuePair<string, object> pair in dic) {
				Premium premium = new Premium();
				// Each top-level key is the numeric id; a non-integer key throws, and there is no
				// catch here.
				premium.id = int.Parse(pair.Key);
				
				Dictionary<string, object> innerDic = pair.Value as Dictionary<string, object>;
				premium.type = (PremiumType)Enum.Parse(typeof(PremiumType), innerDic["type"].ToString());
				// The cost is parsed by DataUtil.ParseCostList with ',' and ':' as its separators.
				premium.price = DataUtil.ParseCostList(innerDic["cost"].ToString(),',',':');
				premium.time = int.Parse(innerDic["time"].ToString());
				premium.affect = DataUtil.ParseFloat(innerDic["affect"].ToString());
				premiumList.Add(premium);
			}
		}
	}

    /// <summary>
    /// 根据premiumID，获取高级游戏币类型
    /// </summary>
    /// <returns>高级游戏币类型</returns>
    /// <param name="_premiumID">Premium I.</param>
    public PremiumType GetPremiumType(int _premiumID)
    {
        // None when no entry has this id.
        PremiumType pType = PremiumType.None;
        foreach(Premium p in premiumList)
        {
            if (p.id == _premiumID)
            {
                pType = p.type;
                break;
            }
        }
        return pType;
    }

    public Premium GetPremium(PremiumType _pType)
    {
        // Null when no entry has this type; if several entries share a type, the first in list
        // order wins.
        Premium value = null;
        foreach(Premium p in premiumList)
        {
            if (p.type == _pType)
            {
                value = p;
                break;
            }
        }
        return value;
    }

    public Premium GetPremium(int _pID)
    {
        Premium value = null;
        foreach (Premium p in premiumList)
        {
            if (p.id == _pID)
            {
                value = p;
                break;
            }
        }
        return value;
    }
}
