/*
 * Loads the "giftData" JSON config into a dictionary of gift types. For one type key, it builds a
 * ChannelGift holding diamond and gold amounts and an optional weapons map.
 */
using MiniJSON;
using System.Collections.Generic;

public class ChannelGift
{
    public int diamond;
    public int gold;
    public Dictionary<string, object> weapons;
}

public class ChannelGiftDataManager : DataMgrSingleton<ChannelGiftDataManager>
{
    private Dictionary<string, object> giftData = new Dictionary<string, object>();

    protected override void LoadConfig()
    {
        string data = ConfigDataHelper.ReadFileContent("giftData");
        giftData = Json.Deserialize(data) as Dictionary<string, object>;
    }

    public ChannelGift GetGift(string type)
    {
        // An unknown type returns null. A known entry must contain "Diamond" and "Gold" values
        // whose text parses as an integer, or the indexer or int.Parse throws.
        if (giftData.ContainsKey(type))
        {
            Dictionary<string, object> content = giftData[type] as Dictionary<string, object>;
            ChannelGift gift = new ChannelGift();
            gift.diamond = int.Parse(content["Diamond"].ToString());
            gift.gold = int.Parse(content["Gold"].ToString());
            // weapons is left null when the entry has no "weapons" key, so callers must check it
            // before use.
            if (content.ContainsKey("weapons"))
            {
                gift.weapons = content["weapons"] as Dictionary<string, object>;
            }
            else
            {
                gift.weapons = null;
            }
            return gift;
        }
        else
        {
            return null;
        }
    }
}
