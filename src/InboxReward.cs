using System;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// To ensure that player has reveiced inbox gift.
/// </summary>
[Serializable]
public class InboxReward
{
    public enum InboxRewardType
    {
        ThatDay = 0, // get gift once
        EveryDay = 1, // get gift at this day every week.
    }

    public int gold;
    public int diamond;
    public string customRule;
    public Dictionary<string, object> weapons;

    public bool received;

    /// <summary>
    /// Every key is optional, and missing amounts stay 0. received is never read from dict or
    /// written by ToJson. InboxManager sets it from the received-record list, so it is not kept in
    /// the local file.
    /// </summary>
    public InboxReward(Dictionary<string, object> dict)
    {
        if (dict != null )
        {
            if(dict.ContainsKey("gold"))
            {
                gold = int.Parse(dict["gold"].ToString());
            }
            if(dict.ContainsKey("diamond"))
            {
                diamond = int.Parse(dict["diamond"].ToString());
            }
            if(dict.ContainsKey("weapons"))
            {
                // weapons stays null when the value is not a JSON object.
                weapons  = dict["weapons"] as Dictionary<string, object>;
            }
            if (dict.ContainsKey("customRule"))
            {
                customRule = dict["customRule"].ToString();
            }
        }
    }

    public Dictionary<string, object> ToJson()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["gold"] = gold;
        data["diamond"] = diamond;
        if (!string.IsNullOrEmpty(customRule))
        {
            data["customRule"] = customRule;
        }
        if (weapons != null)
        {
            data["weapons"] = weapons;
        }
        return data;
    }
}
