/*
 * Tracks a daily login bonus. LoadRecord restores the seed and the last claim time from JSON.
 * TryGenerateLoginBonus fills the pending list from the active configuration, unless a claim
 * already happened on the same day. TryReceiveLoginBonus grants that list locally, reports it to
 * the server and clears it. All three share the seed, claim time, pending list and configuration,
 * so generation should follow LoadRecord and precede a claim; HasBonus says whether a claim would
 * do anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 登录奖励相关
/// </summary>
public class LoginBonusRecordMgr
{
    //单例
    private static LoginBonusRecordMgr _inst = null;
    //随机种子
    private int randomSeed;
    //上次领取时间
    private double lastReceiveTime;
    //当前活动产生的奖励
    private List<LoginBonusInfo> activeBonus = new List<LoginBonusInfo>();
    //当前活动的配置
    private LoginBonusCfgItem activeBonusCfgItem = null;
    //构造函数
    private LoginBonusRecordMgr()
    { }
    //获取单例
    public static LoginBonusRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new LoginBonusRecordMgr();
            }
            return _inst;
        }
    }
    //获取当前活动的奖励
    public List<LoginBonusInfo> ActiveBonus
    {
        get { return activeBonus; }
    }
    //获取当前活动的配置
    public LoginBonusCfgItem ActiveBonusCfgItem
    {
        get { return activeBonusCfgItem; }
    }
    //根据JSON构建记录
    public void LoadRecord(string json)
    {
        //解析JSON
        var jsonData = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
        // Input that is not a JSON object leaves the seed and claim time unchanged; missing keys
        // fall back to 0.
        if (jsonData == null)
            return;

        //随机种子
        this.randomSeed = DataUtil.TryGetInt(jsonData, "seed", 0);
        //上次领取时间
        this.lastReceiveTime = DataUtil.TryGetDouble(jsonData, "time", 0);
    }
    //是否有可领取的奖励
    public bool HasBonus
    {
        get
        {
            return activeBonusCfgItem != null && activeBonus.Count > 0;
        }
    }

    //尝试产生登录奖励
    public void TryGenerateLoginBonus()
    {
        //清空数据
        activeBonus.Clear();
        activeBonusCfgItem = null;
        //查找当前活动配置
        activeBonusCfgItem = DataMgrSingleton<LoginBonusDataMgr>.Inst.GetActiveLoginBonusCfgItem(MonoBehaviourSingleton<TimeManager>.inst.ServerTimeAtServerTimeZoom);
        // With no active configuration the pending list stays empty, so HasBonus is false.
        if (activeBonusCfgItem == null)
            return;
        //是否已经领取
        double now = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
        // The configuration is looked up with the server-time-zone clock, but the same-day check
        // uses plain ServerTime, the clock later stored as the claim time.
        bool isSameDay = TimeManager.IsSameDay(this.lastReceiveTime, now);
        // Already claimed today: the configuration stays set but the list stays empty, so HasBonus
        // is still false.
        if (isSameDay)
            return;
        //产生随机数
        var temp = activeBonusCfgItem.GetRandomBonus(randomSeed);
        foreach (var bonus in temp)
        {
            activeBonus.Add(bonus);
        }
    }

    //尝试领取登录奖励
    public void TryReceiveLoginBonus()
    {
        if (activeBonusCfgItem != null && activeBonus.Count > 0)
        {
            //这里选择客户端自己更新数据，不等待服务器返回

            //更新客户端数据
            foreach (var bonus in activeBonus)
            {
                // Money, Parts and Chip become a currency cost through the bonus hash; Cannon and
                // Missile raise the weapon's left amount; other categories get no local grant but
                // are still sent below.
                switch (bonus.bonusCategory)
                {
                    case LoginBonusCategory.Money:
                    case LoginBonusCategory.Parts:
                    case LoginBonusCategory.Chip:
                        {
                            CostHelper.IncreaseMoney(new List<Cost>()
                            {
                                new Cost(CostHelper.ConvertCostType(bonus.hash),bonus.num)
                            });
                        }
                        break;
                    case LoginBonusCategory.Cannon:
                        {
                            CannonRecordMgr.Inst.AddWeaponLeftAmount(bonus.hash, bonus.num);
                        }
                        break;
                    case LoginBonusCategory.Missile:
                        {
                            MissileRecordMgr.Inst.AddWeaponLeftAmount(bonus.hash, bonus.num);
                        }
                        break;
                }
            }

            //向服务器发送请求
            List<System.Object> jsonData = new List<object>();
            // Each bonus becomes one object, for example category Cannon, hash 5 and num 3 yields
            // {"bc":"Cannon","hash":"5","num":3}.
            foreach (var bonus in activeBonus)
            {
                Dictionary<string, System.Object> params2 = new Dictionary<string, System.Object>();
                params2.Add("bc", bonus.bonusCategory.ToString());
                params2.Add("hash", bonus.hash.ToString());
                params2.Add("num", bonus.num);
                jsonData.Add(params2);
            }
            string jsonStr = MiniJSON.Json.Serialize(jsonData);
            MyDebug.Debug.Log("id:" + activeBonusCfgItem.id + "  params:" + jsonStr);
            MonoSingleton<Client>.inst.RequestWithoutMask("ReceiveLoginBonus", MonoBehaviourSingleton<TimeManager>.inst.ServerTime,
                activeBonusCfgItem.id, jsonStr);

            //记录领取时间
            this.lastReceiveTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;

            //清空数据
            activeBonus.Clear();
            activeBonusCfgItem = null;
        }
    }
}
