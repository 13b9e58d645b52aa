/*
 * Keeps the player's daily-bonus and purchase-bonus record in a singleton that survives scene
 * loads, and turns config-driven rolls into granted rewards. LoadDailyRecordData restores the last
 * claim time, the claim count and the purchase flag from JSON. GenerateDailyBonus and
 * GenerateIapBonus then fill their lists with clones from DailyBonusDataMgr and IapBonusDataMgr.
 * The matching Receive method grants each item through HandleBonusData, reports an id-to-etc map
 * to the server, clears the list and deletes the data manager's stored seed. A Receive call with
 * an empty list grants nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using MiniJSON;
using callback = System.Action;

public class BonusRecordMgr : MonoBehaviour
{
    private static BonusRecordMgr _inst = null;

    /// <summary>
    /// Creates a host GameObject on first access. AddComponent runs Awake immediately, and Awake
    /// also assigns _inst.
    /// </summary>
    public static BonusRecordMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                GameObject obj = new GameObject("BonusRecordMgr");
                _inst = obj.AddComponent<BonusRecordMgr>();
            }
            return _inst;
        }
    }

	private void Awake()
	{
        // A scene-placed instance registers itself here, so later Inst calls return it instead of
        // creating another. DontDestroyOnLoad keeps the record across scene loads.
        _inst = this;
        DontDestroyOnLoad(this.gameObject);
	}
    public List<BonusItem> DailyBonusList { get { return dailyBonusList; } }
    public bool IsFixedBonus { get { return isFixedBonus; } }
    public int ReceiveCnt { get { return recieveCnt; } }

    public List<BonusItem> IapBonusList { get { return iapBonusList; } }
    public int IapBonusLevel { get { return iapBonusLevel; } }

    public int IapFlag { get { return iapFlag; } }

    #region daily bonus

    /// <summary>
    /// Seconds since TimeManager.UNIX_START of the last daily claim. 0 means no claim is recorded,
    /// and GenerateDailyBonus treats it as a different day.
    /// </summary>
    private double lastRecieveTime;
    /// <summary>
    /// Number of daily claims so far. Claim n+1 uses fixed day n+1 while n is below MaxFixedDay.
    /// </summary>
    private int recieveCnt;
    private List<BonusItem> dailyBonusList = new List<BonusItem>();
    private bool isFixedBonus;

    /// <summary>
    /// GenerateIapBonus rolls only while this is above 0, and ReceiveIapBonus resets it to 0.
    /// </summary>
    private int iapFlag;
    /// <summary>
    /// Written through the ref parameter of IapBonusDataMgr.GetRandomBonus with the level that was
    /// rolled.
    /// </summary>
    private int iapBonusLevel;
    private List<BonusItem> iapBonusList = new List<BonusItem>();


    /// <summary>
    /// Keys missing from the JSON keep their current values, while null, empty or non-object input
    /// resets all three to 0. Values go through ToString and Parse, so a non-numeric value throws.
    /// </summary>
    public void LoadDailyRecordData(string _jsonData)
    {
        Dictionary<string, object> json = null;
        if (!string.IsNullOrEmpty(_jsonData))
        {
            json = Json.Deserialize(_jsonData) as Dictionary<string, object>;
        }

        if (json != null)
        {
            if (json.ContainsKey("time"))
            {
                lastRecieveTime = double.Parse(json["time"].ToString());
            }
            if (json.ContainsKey("cnt"))
            {
                recieveCnt = int.Parse(json["cnt"].ToString());
            }
            if (json.ContainsKey("iapFlag"))
            {
                iapFlag = int.Parse(json["iapFlag"].ToString());
            }
        }
        else
        {
            lastRecieveTime = 0;
            recieveCnt = 0;
            iapFlag = 0;
        }

    }

    /// <summary>
    /// Returns true and fills dailyBonusList only when the last claim fell on a different day.
    /// Otherwise the list stays empty, because it is cleared first.
    /// </summary>
    public bool GenerateDailyBonus()
    {
        dailyBonusList.Clear();
        bool need = false;

        DateTime lastDate = TimeManager.UNIX_START.AddSeconds(this.lastRecieveTime);
        // Both timestamps are shifted by the same 8 hours before IsSameDay compares them.
        bool bSameDay = TimeManager.IsSameDay(MonoBehaviourSingleton<TimeManager>.inst.Now.AddHours(8), lastDate.AddHours(8));
        if (!bSameDay)
        {
            List<BonusItem> tempList = new List<BonusItem>();
            // Example: with MaxFixedDay 7, a count of 6 gives fixed day 7, and a count of 7 or
            // more switches to two random types.
            if (this.recieveCnt < DataMgrSingleton<DailyBonusDataMgr>.Inst.MaxFixedDay)
            {
                tempList = DataMgrSingleton<DailyBonusDataMgr>.Inst.GetFixedDailyBonus(this.recieveCnt + 1);
                isFixedBonus = true;
            }
            else
            {
                bool ignoreCrystal = false;

                tempList = DataMgrSingleton<DailyBonusDataMgr>.Inst.GetRandomDailyBonus(2, ignoreCrystal);
                isFixedBonus = false;
            }

            // Cloning keeps later changes to this list away from the config lists, which
            // GetFixedDailyBonus hands out directly.
            dailyBonusList = CloneAndCheckBonus(tempList);
            need = true;
        }

        return need;
    }

    public void ReceiveDailyBonus()
    {
        if (dailyBonusList.Count > 0)
        {
            HandleBonusData(dailyBonusList);

            // Items with the same id collapse to one entry with the later etc, while each item is
            // still granted above.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (BonusItem bouns in dailyBonusList)
            {
                dic[bouns.id] = bouns.etc;
            }
            
            MonoSingleton<Client>.inst.Request("ReceiveDailyBonusAmt", Json.Serialize(dic));

            // State changes come after the grant and the request. Clearing the list makes a repeat
            // call log an error instead of granting twice, and dropping the seed lets the next
            // random roll differ.
            this.recieveCnt++;
            this.lastRecieveTime = MonoBehaviourSingleton<TimeManager>.inst.ServerTime;
            dailyBonusList.Clear();

            DataMgrSingleton<DailyBonusDataMgr>.Inst.RemoveRandomDailyBonusRecord();
        }
        else
        {
            MyDebug.Debug.LogError("No bonus can be recieve!!!");
        }
    }

    #endregion

    #region iap bonus

    public bool GenerateIapBonus()
    {
        iapBonusList.Clear();

        if (iapFlag > 0)
        {
            bool ignoreCrystal = false;
            List<BonusItem> tempList = DataMgrSingleton<IapBonusDataMgr>.Inst.GetRandomBonus(2, ignoreCrystal, ref iapBonusLevel);
            iapBonusList = CloneAndCheckBonus(tempList);
        }

        return iapBonusList.Count > 0;
    }

    public void ReceiveIapBonus()
    {
        if (iapBonusList.Count > 0)
        {
            HandleBonusData(iapBonusList);

            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (BonusItem bouns in iapBonusList)
            {
                dic[bouns.id] = bouns.etc;
            }

            MonoSingleton<Client>.inst.Request("ReceiveIapBonusAmt", Json.Serialize(dic));

            iapBonusList.Clear();

            // With the flag at 0, GenerateIapBonus returns false until LoadDailyRecordData sets it
            // again.
            this.iapFlag = 0;

            DataMgrSingleton<IapBonusDataMgr>.Inst.RemoveRandomIapBonusRecord();
        }
    }

    #endregion

    #region get bonus

    /// <summary>
    /// Currency types go to UserProfile as Cost values. For missile and cannon, etc is parsed as
    /// the weapon level to find the weapon code whose remaining amount grows. Any other BonusType
    /// is ignored, and a null or non-numeric etc on a weapon item throws.
    /// </summary>
    private void HandleBonusData(List<BonusItem> bonusList)
    {
        for (int i = 0; i < bonusList.Count; i++)
        {
            BonusItem _bonus = bonusList[i];
            switch (_bonus.dbType)
            {
                case BonusType.diamond:
                    UserProfile.inst.IncreaseMoney(new Cost(CostType.diamond, _bonus.amount));
                    break;
                case BonusType.gold:
                    UserProfile.inst.IncreaseMoney(new Cost(CostType.gold, _bonus.amount));
                    break;
                case BonusType.powerFragment:
                    UserProfile.inst.IncreaseMoney(new Cost(CostType.powerFragment, _bonus.amount));
                    break;
                case BonusType.powerShard:
                    UserProfile.inst.IncreaseMoney(new Cost(CostType.powerShard, _bonus.amount));
                    break;
                case BonusType.powerCrystal:
                    UserProfile.inst.IncreaseMoney(new Cost(CostType.powerCrystal, _bonus.amount));
                    break;
                case BonusType.missile:
                    {
                        int level = int.Parse(_bonus.etc);
                        WeaponProperty prop = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(WeaponType.Missile, level);
                        MissileRecordMgr.Inst.AddWeaponLeftAmount(prop.code, _bonus.amount);
                    }
                    break;
                case BonusType.cannon:
                    {
                        int level = int.Parse(_bonus.etc);
                        WeaponProperty prop = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(WeaponType.Cannon, level);
                        CannonRecordMgr.Inst.AddWeaponLeftAmount(prop.code, _bonus.amount);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Returns new items copied field by field, so the caller's list and its items are left
    /// untouched.
    /// </summary>
    private List<BonusItem> CloneAndCheckBonus(List<BonusItem> tempBonus)
    {
        List<BonusItem> newList = new List<BonusItem>();

        for (int i = 0; i < tempBonus.Count; i++)
        {
            newList.Add(tempBonus[i].Clone());
        }

        return newList;
    }

    #endregion

}
