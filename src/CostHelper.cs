/*
 * Checks, spends and grants player resources given as lists of Cost entries: gold, diamonds, the
 * raw materials A1–D3, AX and T1, and the parts P1–P6. Each operation works on a scratch
 * dictionary of remaining amounts. That dictionary is seeded from GetOwnVal the first time a type
 * appears, so repeated entries of one type in a list draw on a single running balance.
 * IsMoneyEnough and MissingCost only read. ConsumeCost and IncreaseMoney write every touched
 * balance back through RefreshMoney, which then broadcasts "UserProfileUpdate". When diamonds may
 * cover a shortfall, MissingCost measures it per entry and CalDiamondForMissing prices it with
 * per-type rates from UtilArgs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//金币消耗类型
public class CostHelper {
  
    #region 金钱消耗相关

    /// <summary>
    /// 单个数字消费
    /// </summary>
    public static bool IsMoneyEnough(CostType costyType, int costValue, bool _tryUseDiamondIfNeed = false)
    {
        // Wraps the type and amount into one Cost and defers to the list overload, so single and
        // batched checks follow the same rules.
        return IsMoneyEnough(new Cost(costyType, costValue), _tryUseDiamondIfNeed);
    }
    
    /// <summary>
    /// 根据金额类型判断钱是否足够
    /// </summary>
    public static bool IsMoneyEnough(Cost cost, bool _tryUseDiamondIfNeed = false)
    {
        // A one-element list keeps the running-balance and diamond-fallback logic in one place.
        return IsMoneyEnough( new List<Cost>(){cost}, _tryUseDiamondIfNeed );
    }
    
    
    
    /// <summary>
    /// Entries are checked in list order against a running balance. With 100 gold owned and two
    /// gold entries of 60 and 50, the first passes and leaves 40, and the second fails. An empty
    /// list returns true.
    /// </summary>
    public static bool IsMoneyEnough(List<Cost> costList, bool _tryUseDiamondIfNeed = false)
    {
        bool isEnough = true;
        Dictionary<CostType, int> restValDic = new Dictionary<CostType, int>();
        for (int i = 0; i < costList.Count; i++) {
            Cost item = costList[i];
            // First sight of a type loads the owned amount; later entries of that type see only
            // what earlier entries left.
            int restVal = GetRestVal(restValDic, item.CostType);
            if ( restVal < item.CostValue) {
                isEnough = false;
                // Stops at the first shortfall, so later entries go unchecked here; the diamond
                // fallback below recomputes shortages over the whole list.
                break;
            }

            // Lowers the running balance, clamped at zero, before the next entry is compared.
            ReduceFromRest(restValDic, item.CostType, item.CostValue);
        }
        
        // The fallback runs only when something is short and the caller allowed diamonds.
        // MissingCost gives a signed shortage per entry; covered entries come out zero or negative
        // and are priced at 0, so only real gaps cost diamonds.
        if (!isEnough && _tryUseDiamondIfNeed)
        {
            //计算钻石数量是否足够
            List<Cost> missingCostList = CostHelper.MissingCost(costList);
            
            //获取所有缺失资源需要的钻石
            int diamond4Missing = CostHelper.CalDiamondForMissing( missingCostList );
            
            //自己拥有的钻石数量
            int ownDiamondVal = CostHelper.GetOwnVal(CostType.diamond);
            // The summed diamond price is compared with the owned diamond amount read fresh from
            // GetOwnVal; needing 3 with 5 owned turns the result to true.
            if( diamond4Missing <= ownDiamondVal )
            {
                isEnough = true;
            }
        }
        
        return isEnough;
    }

    /// <summary>
    /// Seeds the balance from GetOwnVal when the type is absent, subtracts the cost and clamps at
    /// zero. With 30 owned and a cost of 50 the balance becomes 0, not -20, and that clamped value
    /// is what RefreshMoney later writes back.
    /// </summary>
    private static void ReduceFromRest(Dictionary<CostType, int> restValDic, CostType costType, int costVal)
    {
        int restVal = 0;
        if ( !restValDic.ContainsKey(costType) ) {
            restValDic[costType] = CostHelper.GetOwnVal(costType);
        }
        
        if (restValDic.TryGetValue(costType, out restVal)) {
            restVal -= costVal;
            if (restVal < 0) {
                restVal = 0;
            }
        }
        else {
            restVal = 0;
        }
        restValDic[costType] = restVal;
    }

    /// <summary>
    /// Adds each entry to the running balance for its type. With 100 gold owned and entries of +20
    /// and +30, 150 is stored, and nothing is written until every entry has been summed.
    /// </summary>
    public static void IncreaseMoney(List<Cost> costList)
    {
        Dictionary<CostType, int> restValDic = new Dictionary<CostType, int>();

        for (int i = 0; i < costList.Count; i++)
        {
            Cost item = costList[i];
            int restVal = GetRestVal(restValDic, item.CostType);
            restValDic[item.CostType] = restVal + item.CostValue;
        }

        // One write-back and one broadcast cover the whole list.
        RefreshMoney(restValDic);
    }

    /// <summary>
    /// Single-entry form of the list overload.
    /// </summary>
    public static void IncreaseMoney(CostType costType, int value)
    {
        Cost cost = new Cost(costType, value);
        List<Cost> costList = new List<Cost>() { cost };
        IncreaseMoney(costList);
    }

    /// <summary>
    /// Deducts the listed amounts without checking affordability. Each shortfall is clamped at zero
    /// per type, and if any entry was short, its diamond price is deducted as well.
    /// </summary>
    public static void ConsumeCost(List<Cost> costList)
    {
        // Shortages must be measured here, before RefreshMoney writes the reduced balances,
        // because MissingCost reads the live owned amounts.
        List<Cost> missingCostList = MissingCost(costList);
        
        Dictionary<CostType, int> restValDic = new Dictionary<CostType, int>();
        for (int i = 0; i < costList.Count; i++) {
            Cost item = costList[i];
            // A zero cost still seeds that type's owned value into the dictionary, so it is
            // rewritten unchanged.
            ReduceFromRest(restValDic, item.CostType, item.CostValue);
        }
        
        //扣除钻石
        bool socondConsume = false;
        // A single entry with a positive shortage triggers the diamond deduction; zero or negative
        // shortages alone do not.
        for (int i = 0; i < missingCostList.Count; i++)
        {
            Cost item = missingCostList[i];
            if( item.CostValue > 0 )
            {
                socondConsume = true;
                break;
            }
        }
        if (socondConsume)
        {
            // Deducted from the same scratch dictionary, so a diamond entry already in the list
            // and the diamond price of the shortfall come out of one balance, again clamped at
            // zero.
            int diamond4Missing = CostHelper.CalDiamondForMissing( missingCostList );
            //数量不做非负判断，应该不会出现负数
            ReduceFromRest(restValDic, CostType.diamond, diamond4Missing);
        }

        RefreshMoney(restValDic);
    }

    /// <summary>
    /// Returns one Cost per input entry, in the same order and of the same length. Each value is
    /// the cost minus what remains of that type at that point. With 100 gold owned and entries of
    /// 60 and 60, the first gives -40 and leaves 40, and the second gives 20. Nothing is written
    /// back.
    /// </summary>
    public static List<Cost> MissingCost(List<Cost> costList)
    {
        Dictionary<CostType, int> restValDic = new Dictionary<CostType, int>();
        List<Cost> missingCostList = new List<Cost>();
        for (int i = 0; i < costList.Count; i++) {
            Cost item = costList[i];
            int restVal = GetRestVal(restValDic, item.CostType);
            int miss = item.CostValue - restVal;
            missingCostList.Add(new Cost(item.CostType, miss));
            ReduceFromRest(restValDic, item.CostType, item.CostValue);
        }

        return missingCostList;
    }

    /// <summary>
    /// 计算缺失金钱的钻石消耗
    /// </summary>
    public static int CalDiamondForMissing( List<Cost> missingCostList )
    {
        // Sums the per-entry diamond prices; non-positive shortages add 0.
        int resultVal = 0;
        for (int i = 0; i < missingCostList.Count; i++)
        {
            Cost missionCost = missingCostList[i];
            resultVal += CalDiamondForMissing(missionCost.CostType, missionCost.CostValue);
        }

        return resultVal;
    }
    
    /// <summary>
    /// The dictionary caches the owned amount on first lookup and afterwards holds whatever
    /// ReduceFromRest or IncreaseMoney left there.
    /// </summary>
    public static int GetRestVal(Dictionary<CostType,int> ownValDic, CostType costType)
    {
        int restVal = 0;
        if ( !ownValDic.TryGetValue(costType, out restVal)) {
            restVal = CostHelper.GetOwnVal(costType);
            ownValDic[costType] = restVal;
        }

        return restVal;
    }

    /// <summary>
    /// Reads the current owned amount by type from UserProfile, the raw-material records or the
    /// part records; any type not listed yields 0.
    /// </summary>
    public static int GetOwnVal(CostType costType)
    {
        UserProfile userProfile = UserProfile.inst;
        int costVal = 0;
        switch (costType)
        {
            case CostType.gold:
                costVal = userProfile.Gold;
                break;
            case CostType.diamond:
                costVal = userProfile.Diamond;
                break;
            case CostType.A1:
            case CostType.A2:
            case CostType.A3:
            case CostType.B1:
            case CostType.B2:
            case CostType.B3:
            case CostType.C1:
            case CostType.C2:
            case CostType.C3:
            case CostType.D1:
            case CostType.D2:
            case CostType.D3:
            case CostType.AX:
            case CostType.T1:
                costVal = RawMatRecordMgr.Inst.GetRawMatNum(costType);
                break;
            case CostType.P1:
            case CostType.P2:
            case CostType.P3:
            case CostType.P4:
            case CostType.P5:
            case CostType.P6:
                costVal = PartsRecordMgr.Inst.GetPartNum(costType);
                break;
            default:
                break;
        }

        return costVal;
    }

    /// <summary>
    /// Prices one shortage in diamonds. Zero or negative shortages cost 0, and diamonds cost one
    /// each. The other listed types divide by their UtilArgs rate and round up: 250 gold missing at
    /// a rate of 100 gives ceil(2.5) = 3.
    /// </summary>
    public static int CalDiamondForMissing( CostType _cType, int _missionVal)
    {
        // Used as the price of a positive shortage of any type without its own case below, such as
        // AX or P1–P6.
        int maxVal = 999999;
        
        int resultVal = 0;
        
        if(_missionVal > 0){ //当缺少资源时
            switch (_cType)
            {
                case CostType.diamond:
                    resultVal = _missionVal;
                    break;
                case CostType.gold:                                                        
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_Gold); 
                    break;
                case CostType.A1:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_A1);  
                    break;
                case CostType.A2:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_A2); 
                    break;
                case CostType.A3:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_A3);
                    break;
                case CostType.B1:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_B1);  
                    break;
                case CostType.B2:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_B2);
                    break;
                case CostType.B3:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_B3);
                    break;
                case CostType.C1:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_C1);   
                    break;
                case CostType.C2:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_C2);  
                    break;
                case CostType.C3:                                                          
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_C3);
                    break;
                case CostType.D1:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_D1);  
                    break;
                case CostType.D2:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_D2);
                    break;
                case CostType.D3:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_D3);
                    break;
                case CostType.T1:
                    resultVal = Mathf.CeilToInt( (float)_missionVal / DataMgrSingleton<UtilArgs>.Inst.DM_T1);
                    break;
                default: //原料+部件拿不到系数的情况下，价值无限高 AX是不允许买的
                    resultVal = maxVal;
                    break;
              
            }
        }

        return resultVal;
    }

    /// <summary>
    /// Writes every balance in the dictionary, including ones seeded but left unchanged, and
    /// broadcasts once after all writes.
    /// </summary>
    private static void RefreshMoney(Dictionary<CostType, int> restValDic)
    {
        foreach (var kvp in restValDic)
        {
            RefreshMoney(kvp.Key, kvp.Value);
        }
        
        Messenger.Broadcast("UserProfileUpdate");
    }

    /// <summary>
    /// Routes a value to the same store that GetOwnVal reads for that type; an unhandled type is
    /// logged and not stored.
    /// </summary>
    private static void RefreshMoney(CostType costType, int costVal)
    {
        UserProfile userProfile = UserProfile.inst;
        switch (costType)
        {
            case CostType.gold:
                userProfile.Gold = costVal;
                break;
            case CostType.diamond:
                userProfile.Diamond = costVal;
                break;
            case CostType.A1:
            case CostType.A2:
            case CostType.A3:
            case CostType.B1:
            case CostType.B2:
            case CostType.B3:
            case CostType.C1:
            case CostType.C2:
            case CostType.C3:
            case CostType.D1:
            case CostType.D2:
            case CostType.D3:
            case CostType.AX:
            case CostType.T1:
                RawMatRecordMgr.Inst.SetRawMatNum(costType, costVal);
                break;
            case CostType.P1:
            case CostType.P2:
            case CostType.P3:
            case CostType.P4:
            case CostType.P5:
            case CostType.P6:
                PartsRecordMgr.Inst.SetPartNum(costType, costVal);
                break;
            default:
                MyDebug.Debug.LogError("资源未定义: " + costType);
                break;
        }
    }

    /// <summary>
    /// Maps a type to its category: A1–D3 count as Parts, AX as MysteriousMat, T1 as Chip and P1–P6
    /// as PrototypeModules. Unknown types log an error and return None.
    /// </summary>
    public static CostCategory GetCostCategory( CostType costType)
    {
        CostCategory result = CostCategory.None;
        switch (costType)
        {
                case CostType.gold:
                    result = CostCategory.Gold;
                    break; 
                case CostType.diamond:                                     
                    result = CostCategory.Diamond;
                    break; 
                case CostType.A1:   
                case CostType.A2:
                case CostType.A3:
                case CostType.B1:
                case CostType.B2:
                case CostType.B3:
                case CostType.C1:
                case CostType.C2:
                case CostType.C3:
                case CostType.D1:
                case CostType.D2:
                case CostType.D3:
                    result = CostCategory.Parts;
                    break;                           
                case CostType.AX:                    
                    result = CostCategory.MysteriousMat;
                    break;                           
                case CostType.T1:                         
                    result = CostCategory.Chip;
                    break;
                case CostType.P1: 
                case CostType.P2:
                case CostType.P3:
                case CostType.P4:
                case CostType.P5:
                case CostType.P6:
                    result = CostCategory.PrototypeModules;
                    break;
                default:
                    MyDebug.Debug.LogError( costType + " not define");
                    result = CostCategory.None;
                    break;                                                   
        }

        return result;
    }
    
    /// <summary>
    /// Accepts only an exact, case-sensitive enum member name. "gold" yields CostType.gold, while
    /// "Gold", an empty string or a numeric string yields CostType.none. A null string makes
    /// Enum.IsDefined throw.
    /// </summary>
    public static CostType ConvertCostType(string str)
    {
        CostType costType = CostType.none;

        if (Enum.IsDefined(typeof(CostType), str))
        {
            costType = (CostType)Enum.Parse(typeof(CostType), str);
        }

        return costType;
    }

    #endregion
}
