using System.Collections.Generic;
using System.Linq;

// 日常任务记录: 各槽位 (s1..s3) 的任务; 每天可手动更换一次
public class CommonTaskProfile
{
    public readonly Dictionary<string, CommonTaskRecordDetail> slots = new Dictionary<string, CommonTaskRecordDetail>();
    public string lastReplaceDay = string.Empty;

    public CommonTaskRecordDetail GetCommonTaskRecordDetail(string slot)
    {
        CommonTaskRecordDetail detail;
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
        lastReplaceDay = ProfileMgr.Today;
        GetCommonTaskRecordDetail(slot).requesting = true;
        MonoSingleton<Client>.inst.Request("ManualReplaceCommonTask", slot);
    }

    public void ReceiveCommonTaskReward(string slot)
    {
        var detail = GetCommonTaskRecordDetail(slot);
        ProfileMgr.ScoreChestProfile.CurrentScore += CfgDataCollection.GetCommonTaskCfgData(true).GetCommonTaskCfgDetail(detail.taskId).score;
        detail.taskId = 0;
        MonoSingleton<Client>.inst.Request("ReceiveCommonTaskReward", slot);
        CostHelper.IncreaseMoney(detail.rewards);
    }
}
