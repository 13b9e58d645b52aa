/*
 * Loads the "goldExchangeData" JSON into GoldExchange records keyed by the JSON object's keys,
 * reading each record's Diamond, Gold and index through ToString and int.Parse, so numbers and
 * numeric strings both work. A record missing any of those keys throws KeyNotFoundException.
 * GetExchangeData returns the stored dictionary itself, not a copy.
 */
using UnityEngine;
using System.Collections.Generic;

using MiniJSON;

public class GoldExchange
{
    public int gold;
    public int diamond;
    public int index;
}

public class GoldExchangeDataMgr : DataMgrSingleton<GoldExchangeDataMgr>
{
    Dictionary<string, GoldExchange> dataDict = new Dictionary<string, GoldExchange>(3);

    protected override void LoadConfig()
    {
        dataDict.Clear();
        string dataStr = ConfigDataHelper.ReadFileContent("goldExchangeData");
        Dictionary<string, object> dataObj = Json.Deserialize(dataStr) as Dictionary<string, object>;
        foreach (var item in dataObj)
        {
            GoldExchange tmpData = new GoldExchange();
            var data = item.Value as Dictionary<string, object>;
            tmpData.diamond = int.Parse(data["Diamond"].ToString());
            tmpData.gold = int.Parse(data["Gold"].ToString());
            tmpData.index = int.Parse(data["index"].ToString());
            dataDict.Add(item.Key, tmpData);
        }
    }

    public Dictionary<string, GoldExchange> GetExchangeData()
    {
        return dataDict;
    }
}
