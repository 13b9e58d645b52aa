/*
 * Resolves localized text for naval battle subtasks and their story lines. LoadConfig reads two
 * JSON tables: line counts per subtask, and a remap from generated text codes to language keys.
 * Lookups build a code from mission, level and task, pass it through the remap (falling back to
 * the code itself) and ask LanguageManager for the text.
 */
using System.Collections.Generic;
using MiniJSON;



public class NavalBattleDramaTxtMgr : DataMgrSingleton<NavalBattleDramaTxtMgr>
{

    #region 字段

    /// <summary>
    /// Line count per subtask, keyed "M1_mission_level_task". A missing key means zero lines.
    /// </summary>
    Dictionary<string, int> subtaskDramaTxtCntDic = new Dictionary<string, int>();

    /// <summary>
    /// 文字索引，用于兼容多语言
    /// </summary>
    Dictionary<string, string> txtKeys = new Dictionary<string, string>();

    #endregion

    #region 方法

    protected override void LoadConfig()
    {
        LoadTxtCnt();

        LoadTextKeys();
    }

    /// <summary>
    /// 加载剧本文字行数
    /// </summary>
    void LoadTxtCnt()
    {
        subtaskDramaTxtCntDic.Clear();
        string json = ConfigDataHelper.ReadFileContent("navalBattleDramaTxt");
        Dictionary<string, object> dic = Json.Deserialize(json) as Dictionary<string, object>;
        foreach (var item in dic)
        {
            string key = item.Key;
            // Values are cast to string before parsing, so counts must be stored as quoted strings
            // like "3"; an unquoted number fails the cast.
            int value = int.Parse(((string)item.Value));
            subtaskDramaTxtCntDic[key] = value;
        }
    }


    /// <summary>
    /// 加载文本索引
    /// </summary>
    void LoadTextKeys()
    {
        txtKeys.Clear();
        string json = ConfigDataHelper.ReadFileContent("nbDramaTxtKeys");
        Dictionary<string, object> txtKeysDic = Json.Deserialize(json) as Dictionary<string, object>;
        foreach (var item in txtKeysDic)
        {
            txtKeys[item.Key] = item.Value.ToString();
        }
    }


    string GetTxtKeys(string combineCode)
    {
        string key = combineCode;
        // TryGetValue sets key to null on a miss, so it is reset to the code. For example,
        // "NBST_2_1_3" with no remap is used unchanged as the language key.
        if (!txtKeys.TryGetValue(combineCode, out key))
        {
            key = combineCode;
        }
        return key;
    }

    /// <summary>
    /// 获取描述战斗总体场景描述的文本
    /// </summary>
    public string GetSubtaskTxt(int missionID, int missionLev, int taskIdx)
    {
        string combineCode = "NBST_" + missionID + "_" + missionLev + "_" + taskIdx;
        string key = GetTxtKeys(combineCode);
        return LanguageManager.inst.GetValue(key);
    }

    /// <summary>
    /// 获取战斗剧本相关文本
    /// </summary>
    public List<string> GetDramaTxt(int missionID, int missionLev, int taskIdx)
    {
        List<string> txtList = new List<string>();
        int txtCnt = GetSubtaskDramaTxtCnt(missionID, missionLev, taskIdx);
        // Lines are numbered from 1. A count of 3 for mission 2, level 1, task 3 produces keys
        // NBDM_2_1_3_1 to NBDM_2_1_3_3. A count of zero returns an empty list.
        for (int i = 1; i <= txtCnt; i++)
        {
            string combineCode = "NBDM_" + missionID + "_" + missionLev + "_" + taskIdx + "_" + i;
            string key = GetTxtKeys(combineCode);
            string content = LanguageManager.inst.GetValue(key);
            txtList.Add(content);
        }
        return txtList;
    }

    /// <summary>
    /// 获取剧本文字行数
    /// </summary>
    int GetSubtaskDramaTxtCnt(int missionID, int missionLev, int taskIdx)
    {
        // Mission 2, level 1, task 3 gives "M1_2_1_3".
        string key = "M1_" + missionID + "_" + missionLev + "_" + taskIdx;
        int cnt = 0;
        if (!subtaskDramaTxtCntDic.TryGetValue(key, out cnt))
        {
            cnt = 0;
        }
        return cnt;
    }

    public void UnitTest()
    {

    }



    #endregion

}
