using System.Collections.Generic;
using UnityEngine;

using Umeng;

public class GameAnalytics : Singleton<GameAnalytics>
{
    /// <summary>
    /// Last level sent to GA.SetUserLevel. It starts at 0, so a first call with level 0 is never
    /// forwarded.
    /// </summary>
    private int cachedLevel;

    public void ProfileSignIn(string id)
    {
        GA.ProfileSignIn(id);
    }

    public void SetUserLevel(int level)
    {
        // Forwards only on change. For example, calls with 3, 3 and 5 reach GA twice.
        if (level != cachedLevel)
        {
            GA.SetUserLevel(level);
            cachedLevel = level;
        }
    }

    public void ProfileSignOff()
    {
    }

    public void StartLevel(string level)
    {
        GA.StartLevel(level);
    }

    public void FinishLevel(string level)
    {
        GA.FinishLevel(level);
    }

    public void FailLevel(string level)
    {
        GA.FailLevel(level);
    }

    public void Pay(string id)
    {
        IAPProduct product = IAPProductManager.Inst.GetProduct(id);
        // Picks the price by channel: price_CN on a China channel, price_GA otherwise.
        float cash = ChannelManager.inst.IsChinaChannel() ? product.price_CN : product.price_GA;
        Dictionary<string, string> payDict = new Dictionary<string, string>()
        {
            {"IAP_1","小堆钻石"},
            {"IAP_2","小袋钻石"},
            {"IAP_3","旅行箱钻石"},
            {"IAP_4","大箱钻石"},
            {"IAP_5","保险箱钻石"},
            {"IAP_6","集装箱钻石"},
            {"IAP_7","新手包"},
            {"IAP_8","钻石月卡"},
        };


        // The key is "IAP_" plus the product id, so id 3 gives "IAP_3". An id outside 1 to 8 has
        // no entry, and the indexer throws KeyNotFoundException.
        string itemName = payDict["IAP_" + product.id];


        // Maps the current channel name to a numeric pay source. AppStore_China and 应用宝 share 38.
        Dictionary<string, int> payFuncDict = new Dictionary<string, int>()
        {
            {"AppStore",1},
            {"AppStore_China",38},
            {"GooglePlay",21},
            {"Amazon",22},
            {"Official",23},
            {"UC",24},
            {"小米应用商店",25},
            {"360手机助手",26},
            {"华为应用商店",27},
            {"oppo应用商店",28},
            {"联想应用商店",29},
            {"当乐",30},
            {"安智市场",31},
            {"应用汇",32},
            {"金立应用商店",33},
            {"搜狗市场",34},
            {"百度",35},
            {"魅族应用商店",36},
            {"步步高应用商店",37},
            {"应用宝",38}
        };

        // A channel missing from the map records no payment and shows a prompt popup for 4 seconds
        // instead.
        if (payFuncDict.ContainsKey(ChannelManager.inst.GetChannelName()))
        {
            int paySource = payFuncDict[ChannelManager.inst.GetChannelName()];
            Debug.Log(string.Format("Pay  cash : {0}, paySource : {1}, itemName : {2}", cash, paySource, itemName));
            Pay(cash, paySource, itemName);
        }
        else
            PageController.inst.ShowPopPage("PromptMsgPage", PageData.Hash("text", "支付源未设置", "sustain", 4f));
    }

    /// <summary>
    /// Reached only from the public Pay, once the channel has a pay source.
    /// </summary>
    void Pay(float cash, int paySource, string itemName)
    {
        GA.Pay(cash, paySource, itemName, 1, cash);
    }
}
