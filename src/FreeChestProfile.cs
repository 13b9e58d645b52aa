/*
 * Holds the daily free-chest record parsed from JSON: its day, whether chests are open, when the
 * current wait started, and the chest list. Chests are addressed by 1-based id. A chest's state
 * depends on whether it and the one before it were received, and on start plus its wait compared
 * with server time. Claiming one resets start, adds its score, sends the request and credits the
 * reward according to its type.
 */
using System.Collections.Generic;
using MiniJSON;

// 每日免费宝箱记录: 宝箱依次计时, 领取一个后下一个开始计时
public class FreeChestProfile
{
    public class FreeChest
    {
        public int score;
        public string rewardType;
        public int rewardAmount;
        public double wait;
        public bool received;
    }

    public string day = string.Empty;
    public bool open;
    public double start;
    public readonly List<FreeChest> chests = new List<FreeChest>();

    // {day, open, start, chests: [{score, type, amount, wait, rcv}]}
    public void LoadRecord(string json)
    {
        var rec = Json.Deserialize(json) as Dictionary<string, object> ?? new Dictionary<string, object>();
        day = DataUtil.TryGetString(rec, "day");
        // Only a boolean true counts; a missing key, null or the number 1 gives false.
        open = true.Equals(rec.GetValueOrDefault("open"));
        start = DataUtil.TryGetDouble(rec, "start");
        chests.Clear();
        // A missing list reads as empty; each element is cast to a dictionary, so a non-object
        // element throws InvalidCastException.
        foreach (Dictionary<string, object> c in rec.GetValueOrDefault("chests") as List<object> ?? new List<object>())
            chests.Add(new FreeChest { score = DataUtil.TryGetInt(c, "score"), rewardType = DataUtil.TryGetString(c, "type"), rewardAmount = DataUtil.TryGetInt(c, "amount"),
                wait = DataUtil.TryGetDouble(c, "wait"), received = DataUtil.TryGetInt(c, "rcv") == 1 });
    }

    public int MaxChestId
    {
        get { return chests.Count; }
    }

    public bool IsStale
    {
        get { return day != ProfileMgr.Today; }
    }

    public bool IsInFreeChestDay()
    {
        return open;
    }

    public FreeChest GetFreeChest(int id)
    {
        // id is 1-based; 0 or any id above MaxChestId throws ArgumentOutOfRangeException.
        return chests[id - 1];
    }

    public FreeChestState GetFreeChestState(int id, out double leastSec)
    {
        leastSec = 0;
        if (chests[id - 1].received)
            return FreeChestState.Received;
        // A chest whose predecessor is unclaimed stays Idle, so at most the first unclaimed chest
        // counts down.
        if (id > 1 && !chests[id - 2].received)
            return FreeChestState.Idle;
        // Example: start 1000, wait 600, server time 1300 gives 300 and Waiting; from 1600 on the
        // value is at most 0 and the state is WaitReceive.
        leastSec = start + chests[id - 1].wait - MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
        return leastSec > 0 ? FreeChestState.Waiting : FreeChestState.WaitReceive;
    }

    public FreeChestState GetFreeChestStateBrief(int id)
    {
        double leastSec;
        return GetFreeChestState(id, out leastSec);
    }

    public bool AnyChestCanReceive()
    {
        for (int id = 1; id <= MaxChestId; id++)
        {
            if (GetFreeChestStateBrief(id) == FreeChestState.WaitReceive)
                return true;
        }
        return false;
    }

    public void ReceiveFreeChest(int id)
    {
        var chest = GetFreeChest(id);
        chest.received = true;
        // Moving start to now makes the next chest's wait count from this claim.
        start = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
        ProfileMgr.ScoreChestProfile.CurrentScore += chest.score;
        MonoSingleton<Client>.inst.Request("ReceiveFreeChest", id);
        if (chest.rewardType.StartsWith("BP-"))
            return; // the server's record brings them; RewardBlueprintPackgePage shows them as added to those owned
        // Any type other than trunk is parsed as a currency and credited; trunk only broadcasts
        // UserProfileUpdate.
        if (chest.rewardType != "trunk")
        {
            CostHelper.IncreaseMoney(DataUtil.ParseCostType(chest.rewardType), chest.rewardAmount);
            return;
        }
        Messenger.Broadcast("UserProfileUpdate");
    }

    public void RequestRefreshFreeChest()
    {
        MonoSingleton<Client>.inst.RequestWithoutMask("RefreshFreeChest");
    }
}
