/*
 * Holds the player's daily-task slots, keyed by slot name and parsed from a JSON record, together
 * with the day of the last manual replacement. Each action marks its slot as requesting and sends
 * a request through Client. Claiming a reward also applies it locally at once: it adds the task's
 * score and rewards, then clears the slot's task id.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

// 日常任务记录: 各槽位 (s1..s3) 的任务; 每天可手动更换一次
public class CommonTaskProfile
{
    public readonly Dictionary<string, CommonTaskRecordDetail> slots = new Dictionary<string, CommonTaskRecordDetail>();
    public string lastReplaceDay = string.Empty;

    // {"rep": day of the last replacement, "<slot>": {id, cur, tgt, next, rwd}}
    public void LoadRecord(string json)
    {
        var rec = Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
        slots.Clear();
        lastReplaceDay = DataUtil.TryGetString(rec, "rep");
        foreach (var kv in rec)
        {
            var slot = kv.Value as Dictionary<string, object>;
            if (slot != null)
                slots[kv.Key] = new CommonTaskRecordDetail
                {
                    taskId = DataUtil.TryGetInt(slot, "id"),
                    current = DataUtil.TryGetInt(slot, "cur"),
                    target = DataUtil.TryGetInt(slot, "tgt"),
                    nextTime = DataUtil.TryGetDouble(slot, "next"),
                    rewards = DataUtil.ParseCostList(DataUtil.TryGetString(slot, "rwd")),
                };
        }
    }

    public CommonTaskRecordDetail GetCommonTaskRecordDetail(string slot)
    {
        CommonTaskRecordDetail detail;
        // An unknown slot name creates and stores an empty detail, so later calls share that same
        // object.
        if (!slots.TryGetValue(slot, out detail))
            slots[slot] = detail = new CommonTaskRecordDetail();
        return detail;
    }

    public int GetCanReceiveTaskCount()
    {
        return slots.Values.Count(d => d.GetCommonTaskState() == CommonTaskState.WaitReceive);
    }

    public bool CanReplaceToday()
    {
        return lastReplaceDay != ProfileMgr.Today;
    }

    public void RequestRefreshCommonTask(string slot)
    {
        GetCommonTaskRecordDetail(slot).requesting = true;
        MonoSingleton<Client>.inst.RequestWithoutMask("RefreshCommonTask", slot);
    }

    public void ManualReplaceCommonTask(string slot)
    {
        // The day is recorded before the request is sent, so CanReplaceToday turns false
        // immediately, whatever the server answers.
        lastReplaceDay = ProfileMgr.Today;
        GetCommonTaskRecordDetail(slot).requesting = true;
        MonoSingleton<Client>.inst.Request("ManualReplaceCommonTask", slot);
    }

    public void ReceiveCommonTaskReward(string slot)
    {
        var detail = GetCommonTaskRecordDetail(slot);
        // The score is looked up while taskId still holds the finished task; clearing the id first
        // would read the empty id-0 config and add 0.
        ProfileMgr.ScoreChestProfile.CurrentScore += CfgDataCollection.GetCommonTaskCfgData(true).GetCommonTaskCfgDetail(detail.taskId).score;
        detail.taskId = 0;
        MonoSingleton<Client>.inst.Request("ReceiveCommonTaskReward", slot);
        // Rewards are credited locally after the request is sent; the rewards list itself is left
        // as it was.
        CostHelper.IncreaseMoney(detail.rewards);
    }
}
