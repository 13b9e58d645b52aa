/*
 * LoadRecord rebuilds the chest and current score from a JSON object, and uses an empty dictionary
 * when parsing yields no object. ReceiveScoreChest deducts the target locally, sends the request
 * and credits the rewards without waiting for a reply.
 */
using System.Collections.Generic;
using MiniJSON;

// 积分宝箱记录: 任务积分达到当前宝箱的目标即可领取
public class ScoreChestProfile
{
    public ScoreChest Chest = new ScoreChest();
    public int CurrentScore;

    // {id, score, cur, rwd}
    public void LoadRecord(string json)
    {
        var rec = Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
        Chest = new ScoreChest { id = DataUtil.TryGetInt(rec, "id"), score = DataUtil.TryGetInt(rec, "score"), rewards = DataUtil.ParseCostList(DataUtil.TryGetString(rec, "rwd")) };
        CurrentScore = DataUtil.TryGetInt(rec, "cur");
    }

    public int TargetScore
    {
        get { return Chest.score; }
    }

    public bool CanReceive
    {
        // A zero target is never receivable, so an empty record cannot be claimed. Example: score
        // 100 and cur 130 can be received, and claiming leaves 30.
        get { return Chest.score > 0 && CurrentScore >= Chest.score; }
    }

    public void ReceiveScoreChest()
    {
        CurrentScore -= Chest.score;
        MonoSingleton<Client>.inst.Request("ReceiveScoreChest", Chest.id);
        CostHelper.IncreaseMoney(Chest.rewards);
    }
}
