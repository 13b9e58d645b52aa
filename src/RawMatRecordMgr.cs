/*
 * Holds the player's raw-material counts per CostType in a lazily created singleton. LoadRecord
 * replaces every count from a JSON object mapping enum names to integers, then broadcasts
 * "LoadRecord_RawMat". The get, set, add and subtract methods change only the in-memory dictionary
 * and send no message.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class RawMatRecordMgr
{
    private Dictionary<CostType, int> dataDic = new Dictionary<CostType, int>();
    private static RawMatRecordMgr _inst;


    private RawMatRecordMgr() { }

    public static RawMatRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new RawMatRecordMgr();
            }
            return _inst;
        }
    }

    public void LoadRecord(string txtRecord)
    {
        // Cleared first, so an empty or null record leaves all counts at zero, and the broadcast
        // still fires.
        dataDic.Clear();
        if (!String.IsNullOrEmpty(txtRecord))
        {
            var dic = Json.Deserialize(txtRecord) as Dictionary<string, object>;
            if (dic != null)
            {
                foreach (var item in dic)
                {
                    // Enum.Parse throws on a name that is not a CostType member; nothing catches
                    // it, so the broadcast is skipped and only entries before it stay loaded.
                    CostType _type = (CostType)Enum.Parse(typeof(CostType), item.Key);
                    int _num = int.Parse(item.Value.ToString());
                    dataDic[_type] = _num;
                }
            }
        }
        Messenger.Broadcast("LoadRecord_RawMat");
    }

    /// <summary>
    /// 获取指定原材料的数量（第一次取的时候会初始化）
    /// </summary>
    /// <param name="costType"></param>
    /// <returns></returns>
    public int GetRawMatNum(CostType costType)
    {
        int oldNum = 0;
        if (dataDic.TryGetValue(costType, out oldNum))
        {
            return oldNum;
        }
        // Reading a missing type stores a 0 entry as a side effect.
        dataDic[costType] = 0;
        return 0;
    }

    /// <summary>
    /// 设置指定原材料的数量（不发送消息）
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="num"></param>
    public void SetRawMatNum(CostType costType, int num)
    {
        dataDic[costType] = num;
    }


    /// <summary>
    /// 增加指定原材料的数量（不发送消息）
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="addNum"></param>
    public void AddRawMatNum(CostType costType, int addNum)
    {
        // Negative additions are treated as 0; there is no overflow check on oldNum + addNum.
        if (addNum < 0)
        {
            addNum = 0;
        }
        int oldNum = GetRawMatNum(costType);
        SetRawMatNum(costType, oldNum + addNum);
    }

    /// <summary>
    /// 减少原材料数量（数量够的话才减少,不发送消息）
    /// </summary>
    /// <param name="costType"></param>
    /// <param name="subNum"></param>
    public bool SubRawNum(CostType costType, int subNum)
    {
        // Example: with 5 held, subtracting 7 returns false and leaves 5; subtracting 5 leaves 0
        // and returns true. A negative amount is always refused.
        if (subNum < 0)
        {
            return false;
        }
        int oldNum = GetRawMatNum(costType);
        if (oldNum < subNum)
        {
            return false;
        }
        else
        {
            SetRawMatNum(costType, oldNum - subNum);
            return true;
        }
    }

    /// <summary>
    /// Unlike SubRawNum, a negative subNum is not refused; the result is just whether the stored
    /// count is at least subNum.
    /// </summary>
    public bool IsEnough(CostType costType, int subNum)
    {
        int oldNum = GetRawMatNum(costType);
        if (oldNum < subNum)
        {
            return false;
        }
        else {
            return true;
        }
    }
}
