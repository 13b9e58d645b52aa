/*
 * Holds how many times the player has changed their alias, loaded from a JSON record's changed
 * field and incremented locally on each change.
 */
using System.Collections.Generic;
using CYBEVIO;

/// <summary>
/// 玩家昵称改名限制管理器
/// </summary>
public class UserAliasRecordMgr : Singleton<UserAliasRecordMgr>
{
    private int changeTime = 0;

    public bool CanUserAliasChange
    {
        get
        {
            return true;
        }
    }

    public int ChangeTime
    {
        get
        {
            return changeTime;
        }

        set
        {
            changeTime = value;
        }
    }

    public void LoadRecord(string jsonRecord)
    {
        var dict = MiniJSON.Json.Deserialize(jsonRecord) as Dictionary<string, object>;
        // A record that is not an object, or that lacks changed, leaves the count as it was.
        if(dict != null && dict.ContainsKey("changed"))
        {
            changeTime = int.Parse(dict["changed"].ToString());
        }
    }

    public void SetUserAliasChanged()
    {
        changeTime++;
    }
}
