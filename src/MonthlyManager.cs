/*
 * Keeps the player's monthly-card records by card id and answers whether each card is owned,
 * claimable today or buyable, and how many daily claims remain. Init must run first: it replaces
 * all records from a JSON object whose values hold "expire" and "last" date strings, kept both as
 * text and as Unix seconds. The checks compare those seconds with the TimeManager server time and
 * put the day boundary at UTC+8 midnight. The Get methods walk the IAPProductManager monthly
 * product list in order and return the first product that passes the matching check, or null.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System;

public class MonthlyManager : Singleton<MonthlyManager>
{
    private class MonthlyData
    {
        public string expireDate;
        public double expireTime;
        public string lastDate;
        public double lastTime;

        public override string ToString()
        {
            return string.Format("[MonthlyData] : expireDate : {0}, expireTime : {1}, lastDate : {2}, lastTime : {3}",
                expireDate, expireTime, lastDate, lastTime);
        }
    }

    /// <summary>
    /// One record per card id, replaced wholesale by each Init.
    /// </summary>
    private Dictionary<string, MonthlyData> data = new Dictionary<string, MonthlyData>(2);

    public void Init(string json)
    {
        // Clearing first means null or non-object JSON leaves no cards at all.
        data.Clear();

        Dictionary<string, object> _dic = Json.Deserialize(json) as Dictionary<string, object>;

        if (_dic != null)
        {
            foreach (var p in _dic)
            {
                // Entries whose value is not an object are skipped; a missing "expire" or "last"
                // key, or an unparsable date, throws out of Init.
                Dictionary<string, object> d = p.Value as Dictionary<string, object>;

                if (d != null)
                {
                    MonthlyData _data = new MonthlyData();
                    _data.expireDate = d["expire"].ToString();
                    // The parsed date is moved back eight hours before conversion, the same UTC+8
                    // offset that the day comparisons add back.
                    _data.expireTime = TimeManager.GetUnixTimeStamp(DateTime.Parse(_data.expireDate).AddHours(-8));

                    _data.lastDate = d["last"].ToString();
                    _data.lastTime = TimeManager.GetUnixTimeStamp(DateTime.Parse(_data.lastDate).AddHours(-8));

                    data.Add(p.Key, _data);
                }
            }
        }
    }

    /// <summary>
    /// 能领取月卡
    /// </summary>
    /// <param name="id">月卡</param>
    public bool IsMontlyCanReceive(string id)
    {
        if (data.ContainsKey(id))
        {   // 已获得月卡

            if (MonoBehaviourSingleton<TimeManager>.inst.ServerTime < data[id].expireTime)
            {   // 月卡未过期

                DateTime startTime = TimeManager.UNIX_START;
                DateTime lastTime = startTime.AddSeconds(data[id].lastTime);

                //  北京时间 +8小时
                bool isSame = TimeManager.IsSameDay((MonoBehaviourSingleton<TimeManager>.inst.Now).AddHours(8), lastTime.AddHours(8));
                // Claimable only when the last claim fell on an earlier UTC+8 calendar day than
                // now.
                if (!isSame)
                {   // 未领取每日

                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 月卡已购买
    /// </summary>
    public bool IsMonthlyBought(string id)
    {
        if (data.ContainsKey(id))
        {   // 已获得月卡

            if (MonoBehaviourSingleton<TimeManager>.inst.ServerTime < data[id].expireTime)
            {   // 月卡未过期

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 可以购买月卡
    /// </summary>
    public bool IsMonthlyCanBuy(string id)
    {
        if (!data.ContainsKey(id))
        {   // 没有持有月卡

            return true;
        }

        // An owned card becomes buyable again once its expireTime is behind server time.
        if (data.ContainsKey(id) && data[id].expireTime < MonoBehaviourSingleton<TimeManager>.inst.ServerTime)
        {   // 月卡已过期

            return true;
        }

        return false;
    }

    /// <summary>
    /// 月卡有效
    /// </summary>
    public bool IsMonthlyValid(string id)
    {
        // Any owned, unexpired card yields at least 0, so only -1 counts as invalid.
        return GetLeftReceiveDays(id) >= 0;
    }

    /// <summary>
    /// 剩余月卡领取天数
    /// </summary>
    public int GetLeftReceiveDays(string id)
    {

        if (data.ContainsKey(id) && MonoBehaviourSingleton<TimeManager>.inst.ServerTime < data[id].expireTime)
        {

            DateTime startTime = TimeManager.UNIX_START;
            DateTime lastTime = startTime.AddSeconds(data[id].lastTime);
            DateTime expireTime = startTime.AddSeconds(data[id].expireTime);

            TimeSpan span = expireTime - MonoBehaviourSingleton<TimeManager>.inst.Now;

            int days = 0;

            // Example: 3 days 5 hours until expiry gives span.Days 3 and days 2, and 3 if today's
            // claim is still open. With under a day left, days stays 0 and becomes 1 only if today
            // is unclaimed.
            if (span.Days > 0)
            {
                days = span.Days - 1;
            }

            bool isSame = TimeManager.IsSameDay((MonoBehaviourSingleton<TimeManager>.inst.Now).AddHours(8), lastTime.AddHours(8));

            if (!isSame)
            {
                days += 1;
            }

            days = Mathf.Clamp(days, 0, Int32.MaxValue);

            return days;
        }

        // -1 means no record for this id or the card has expired.
        return -1;
    }

    /// <summary>
    /// 是否有可领取的月卡数据
    /// </summary>
    public IAPProduct GetValidMonthlyData()
    {
        // The first product in the monthly list that is still valid wins.
        for (int i = 0; i < DataMgrSingleton<IAPProductManager>.Inst.productOfMonthly.Count; i++)
        {
            IAPProduct p = DataMgrSingleton<IAPProductManager>.Inst.productOfMonthly[i];

            if (IsMonthlyValid(p.id))
            {   // 月卡有效

                return p;
            }
        }

        return null;
    }

    public IAPProduct GetCanReceviceMonthlyData()
    {
        for (int i = 0; i < DataMgrSingleton<IAPProductManager>.Inst.productOfMonthly.Count; i++)
        {
            IAPProduct p = DataMgrSingleton<IAPProductManager>.Inst.productOfMonthly[i];

            if (IsMontlyCanReceive(p.id))
            {   // 能领取月卡

                return p;
            }
        }

        return null;
    }

    public IAPProduct GetCanBuyMonthlyData()
    {
        for (int i = 0; i < DataMgrSingleton<IAPProductManager>.Inst.productOfMonthly.Count; i++)
        {
            IAPProduct p = DataMgrSingleton<IAPProductManager>.Inst.productOfMonthly[i];

            if (IsMonthlyCanBuy(p.id))
            {   // 能购买月卡

                return p;
            }
        }

        return null;
    }

    public bool CanReceiveOrBuyMonthly()
    {
        // Claimability is checked first, so a claimable card skips the buy scan.
        return GetCanReceviceMonthlyData() != null || GetCanBuyMonthlyData() != null;
    }

    public bool CanReceiveMonthly()
    {
        return GetCanReceviceMonthlyData() != null;
    }
}
