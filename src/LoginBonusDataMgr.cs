/*
 * Loads login bonus events from the loginBonus config into LoginBonusCfgItem objects and finds the
 * one running at a given time. Each event's amounts are read as "min~max" strings from its fixed
 * and random sections, with "0~0" used for absent keys. ConvertValue turns these strings into
 * Vector2 ranges.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class LoginBonusDataMgr : DataMgrSingleton<LoginBonusDataMgr>
{
    private List<LoginBonusCfgItem> loginBonusCfgList = new List<LoginBonusCfgItem>();

    protected override void LoadConfig()
    {
        // Any failure is logged here. Because LoadLoginBonus clears the list first, the events
        // loaded before the failing entry stay in it.
        try
        {
            LoadLoginBonus();
        }
        catch (Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }
    //加载登陆奖励配置表数据
    private void LoadLoginBonus()
    {
        loginBonusCfgList.Clear();
		string configJson = ConfigDataHelper.ReadFileContent("loginBonus");
		var configDict = MiniJSON.Json.Deserialize(configJson) as Dictionary<string, object>;

		foreach (var entry in configDict) {
			//配置表中的key为Id
			var id = int.Parse (entry.Key);
			//取出property
			var property = entry.Value as Dictionary<string,object>;

			var activeStName = DataUtil.TryGetString(property, "tag", string.Empty);
			string startSt = DataUtil.TryGetString(property, "start", string.Empty);
			string endSt = DataUtil.TryGetString(property, "end", string.Empty);
			// The fixed and random sections are read by direct indexing, so an entry lacking
			// either throws and ends the load.
			var fixedDict = property["fixed"] as Dictionary<string,object>;
			var goldSt = DataUtil.TryGetString(fixedDict, "gold", "0~0") ;
			var diamondSt = DataUtil.TryGetString(fixedDict, "diamond", "0~0") ;
			//随机性内容配置
			var randomDict = property["random"] as Dictionary<string,object>;
			var missileSt = DataUtil.TryGetString(randomDict, "missile", "0~0") ;
			var cannonSt = DataUtil.TryGetString(randomDict, "cannon", "0~0") ;
			//配件
			var partsSt = DataUtil.TryGetString(randomDict, "parts", "0~0") ;
			var ChipSt = DataUtil.TryGetString(randomDict, "chip", "0~0") ;

			var loginBonusCfgItem = new LoginBonusCfgItem();
			loginBonusCfgItem.id = id;
			loginBonusCfgItem.tag = activeStName;
			loginBonusCfgItem.startTime = TimeFormatter.DateTimeStrToSeconds(startSt);
			loginBonusCfgItem.endTime = TimeFormatter.DateTimeStrToSeconds(endSt);
			loginBonusCfgItem.gold = ConvertValue(goldSt);
			loginBonusCfgItem.diamond = ConvertValue(diamondSt);
			loginBonusCfgItem.missileNum = ConvertValue(missileSt);
			loginBonusCfgItem.cannonNum = ConvertValue(cannonSt);
			loginBonusCfgItem.chipNum = ConvertValue(ChipSt);
			loginBonusCfgItem.partsNum = ConvertValue(partsSt);

			loginBonusCfgList.Add(loginBonusCfgItem);
		}
    }
    private Vector2 ConvertValue(string str){
        string[] arry = str.Split('~');
        // Parsing with the invariant culture reads "1.5" the same on any device locale. "100~200"
        // becomes (100, 200), and a string without "~" throws.
        Vector2 value =      new Vector2(float.Parse(arry[0], System.Globalization.CultureInfo.InvariantCulture),float.Parse(arry[1], System.Globalization.CultureInfo.InvariantCulture));
        return value;
    }
	/// <summary>
	/// Returns the first active event in load order, or null when none is active at timeNow.
	/// </summary>
	public LoginBonusCfgItem GetActiveLoginBonusCfgItem(double timeNow)
    {
        foreach (LoginBonusCfgItem item in this.loginBonusCfgList)
        {
            if (item.IsActive(timeNow) == true)
            {
                return item;
            }
        }
        return null;
    }
}
