/*
 * Builds a random blueprint reward: it picks how many blueprints each plane tier gets, splits each
 * tier's total into parts, and gives each part to a weighted pick of planes. LoadConfig fills
 * three stores from one JSON file: per-mode configs, tier and tuning weights, and per-level
 * probability lists. GetBlueprintAmount chains the steps. It picks the config by mode and
 * argument, draws tier totals, decides part counts, and splits amounts. CalcPlaneBpAmount then
 * maps the parts onto eligible planes. The result is a dictionary from plane ID to blueprint
 * amount. It is empty when no config matches.
 */
using MiniJSON;
using MyDebug;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = MyDebug.Debug;

/// <summary>
/// 蓝图奖励包
/// </summary>
public class BlueprintBonusPgkMgr : DataMgrSingleton<BlueprintBonusPgkMgr>
{
    /// <summary>
    /// One candidate count for a tier, with its relative weight in the draw done by
    /// CalcBpAmountUnderCategroy.
    /// </summary>
    public class AmountAndProbPair
    {
        public int amount;
        public int prob;
    }
    /// <summary>
    /// 单份蓝图配置
    /// </summary>
    public class BonusItemCfg
    {
        public int argMin;//参数
        public int argMax;//参数
        public int totalBpAmount;//一共可以分到的 蓝图 总量
        public int totalCategoryAmount;//一共可以分到的 分类 总量

        /// <summary>
        /// Holds "pvp", "com" or "boss", set by LoadModeValDic, and matched against GetModeFlag's
        /// result.
        /// </summary>
        public string modeFlag = string.Empty;

        public List<AmountAndProbPair> apList_S = new List<AmountAndProbPair>();
        public List<AmountAndProbPair> apList_A = new List<AmountAndProbPair>();
        public List<AmountAndProbPair> apList_B = new List<AmountAndProbPair>();

        /// <summary>
        /// Both bounds are inclusive. A key "3-5" matches 3, 4 and 5, and a single key "7" matches
        /// only 7.
        /// </summary>
        public bool IsMatchArg(int arg)
        {
            if (arg >= argMin && arg <= argMax)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Holds configs from all modes together, and GetBonusItemCfg filters them by modeFlag.
    /// </summary>
    private List<BonusItemCfg> dataList = new List<BonusItemCfg>();

    //子分类 蓝图数量 上下限浮动权重
    private Dictionary<string, float> weightDic = new Dictionary<string, float>();

    //概率额外参数
    private Dictionary<string, List<float>> probEtcParam = new Dictionary<string, List<float>>();

    //重写加载，避免一些数据出错导致异常 
    protected override void LoadConfig()
    {
        // Any exception stops the remaining steps and is only logged. Stores filled before the
        // failing step keep their new contents, and later ones keep their old contents.
        try
        {
            string _content = ConfigDataHelper.ReadFileContent("blueprintBonusPkg");
            // LoadModeValDic only appends, so this clear is what keeps a reload from doubling the
            // configs.
            dataList.Clear();
            Dictionary<string, object> dic = Json.Deserialize(_content) as Dictionary<string, object>;
            //每个模式，每个子dic表示一份
            LoadModeValDic("pvp", dic["pvp"] as Dictionary<string, object>);
            LoadModeValDic("com", dic["com"] as Dictionary<string, object>);
            LoadModeValDic("boss", dic["boss"] as Dictionary<string, object>);

            // GetBlueprintAmount indexes "S", "A", "B", "C", "min" and "max" in this table
            // directly, so each must be present or that call throws. "p1" and "p2" are optional
            // and default to 1.
            LoadWeightData(dic["weight"] as Dictionary<string, object>);
            LoadProbEtcParam(dic["probEtc"] as Dictionary<string, object>);
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning(ex);
        }
    }

    private void LoadProbEtcParam(Dictionary<string, object> dic)
    {
        probEtcParam.Clear();
        foreach (var item in dic)
        {
            // Each value is a comma list indexed by plane level minus one in GetProbEtcVal.
            probEtcParam[item.Key] = DataUtil.ParseFloatList(item.Value.ToString(), ',');
        }
    }

    private void LoadWeightData(Dictionary<string, object> dic)
    {
        weightDic.Clear();
        foreach (var item in dic)
        {
            weightDic[item.Key] = float.Parse(item.Value.ToString());
        }
    }

    private void LoadModeValDic(string modeFlag, Dictionary<string, object> dic)
    {
        foreach (var item in dic)
        {
            BonusItemCfg _Item = new BonusItemCfg();
            string key = item.Key;
            string[] arr = key.Split('-');
            // A key "2-4" gives argMin 2 and argMax 4. A key without a dash sets both to the same
            // value.
            if (arr.Length > 1)
            {
                _Item.argMin = int.Parse(arr[0]);
                _Item.argMax = int.Parse(arr[1]);
            }
            else
            {
                _Item.argMin = _Item.argMax = int.Parse(arr[0]);
            }
            Dictionary<string, object> v = item.Value as Dictionary<string, object>;
            _Item.totalBpAmount = DataUtil.TryGetInt(v, "amt");
            _Item.totalCategoryAmount = DataUtil.TryGetInt(v, "cat");
            _Item.modeFlag = modeFlag;

            // Tier C is never parsed. CalcBpAmountUnderCategroy gives C whatever is left of
            // totalBpAmount.
            ParseAmountAndProbPair(_Item.apList_A, DataUtil.TryGetString(v, "A"));
            ParseAmountAndProbPair(_Item.apList_B, DataUtil.TryGetString(v, "B"));
            ParseAmountAndProbPair(_Item.apList_S, DataUtil.TryGetString(v, "S"));

            dataList.Add(_Item);
        }
    }

    private void ParseAmountAndProbPair(List<AmountAndProbPair> list, string str)
    {
        list.Clear();
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogWarning("数据错误:" + str);
            return;
        }
        // The format is "amounts#weights", each comma separated. For example, "1,2,3#50,30,20"
        // gives pairs (1,50), (2,30) and (3,20).
        var arr = str.Split('#');
        var ls_amount = DataUtil.ParseIntList(arr[0], ',');
        var ls_prob = DataUtil.ParseIntList(arr[1], ',');
        // A length mismatch leaves the list empty. That tier then always draws amount 0.
        if (ls_amount.Count != ls_prob.Count)
        {
            Debug.LogWarning("数据错误:" + str);
            return;
        }

        for (int i = 0; i < ls_amount.Count; i++)
        {
            var item = new AmountAndProbPair();
            item.amount = ls_amount[i];
            item.prob = ls_prob[i];
            list.Add(item);
        }
    }

    //获取对应的项
    private BonusItemCfg GetBonusItemCfg(string modeFlag, int arg)
    {
        BonusItemCfg _Item = null;
        // The loop does not stop at the first hit. When ranges overlap, the last matching entry in
        // dataList wins.
        for (int i = 0; i < dataList.Count; i++)
        {
            BonusItemCfg item = dataList[i];
            if (item.modeFlag == modeFlag && item.IsMatchArg(arg))
            {
                _Item = item;
            }
        }
        return _Item;
    }


    private string GetModeFlag(GameModes gameMode)
    {
        if (gameMode == GameModes.PHOTON_VER_1V1 || gameMode == GameModes.PHOTON_VER_2V2)
        {
            return "pvp";
        }
        else if (gameMode == GameModes.Map_Boss)
        {
            return "boss";
        }
        else
        {
            return "com";//默认归类在这里 除了新增模式需要注意
        }
    }

    //返回子分类 
    private string GetPlaneCategoryFlag(PlaneCategory cat)
    {
        // An unlisted category yields the empty string. That matches no tier key, so those planes
        // are never candidates.
        string result = string.Empty;
        if (cat == PlaneCategory.S || cat == PlaneCategory.S2)
        {
            result = "S";
        }
        else if (cat == PlaneCategory.A)
        {
            result = "A";
        }
        else if (cat == PlaneCategory.B)
        {
            result = "B";
        }
        else if (cat == PlaneCategory.C)
        {
            result = "C";
        }
        else
        {
            Debug.LogError(cat + " undifine");
        }
        return result;
    }

    private float GetProbEtcVal(string catFlag, int level)
    {
        // A missing or empty list returns 0. That multiplies the plane's drop weight down to 0 in
        // ModifyBpProb.
        List<float> l;
        if (!probEtcParam.TryGetValue(catFlag, out l))
        {
            return 0;
        }
        if (l == null || l.Count == 0)
        {
            return 0;
        }
        // Level 1 reads index 0. Levels past the list end reuse the last value, so with [1, 0.8,
        // 0.5] level 5 gives 0.5. Levels of 0 or below read index 0.
        int i = Mathf.Clamp(level - 1, 0, l.Count - 1);
        return l[i];
    }

    public Dictionary<string, int> GetBlueprintAmount(GameModes gameMode, int arg)
    {
        string modeFlag = GetModeFlag(gameMode);
        BonusItemCfg itemCfg = GetBonusItemCfg(modeFlag, arg);
        if (itemCfg == null)
        {
            return new Dictionary<string, int>();
        }

        //表中的总数
        Dictionary<string, int> amtUnderCategory = CalcBpAmountUnderCategroy(itemCfg);

        List<string> categroyKeys = new List<string>() { "S", "A", "B", "C" };
        float zh = 0;
        int planeTypeAmount = 0;
        // zh is the weighted sum of tier totals, and planeTypeAmount counts tiers with a nonzero
        // total.
        for (int i = 0; i < categroyKeys.Count; i++)
        {
            var key = categroyKeys[i];
            int amt = amtUnderCategory[key];
            zh += amt * weightDic[key];
            if (amt > 0)
            {
                planeTypeAmount++;
            }
        }

        //机型数 小到大排序
        categroyKeys.Sort((x, y) =>
        {
            int s = amtUnderCategory[x];
            int e = amtUnderCategory[y];
            return s - e;
        });

        //加权平均值
        float jzpjz = zh / itemCfg.totalCategoryAmount;

        float min = weightDic["min"];
        float max = weightDic["max"];

        Dictionary<string, List<int>> sutKeyList = new Dictionary<string, List<int>>();

        //排列组合
        int bp_rest = itemCfg.totalCategoryAmount;
        int ty_rest = itemCfg.totalBpAmount;

        int part_rest = bp_rest;
        float tempRest = 0;
        for (int i = 0; i < categroyKeys.Count; i++)
        {
            var key = categroyKeys[i];
            int bp_amt = amtUnderCategory[key]; //蓝图总量

            // Skipped tiers do not decrement part_rest or planeTypeAmount.
            if (bp_amt == 0) { continue; }
            float bp_weigth = weightDic[key] * bp_amt; //蓝图总量权重

            int bp_min = bp_amt;
            //该类型蓝图 分的份数 最多不能超过机型
            int bp_max = Mathf.Max(Mathf.Min(bp_amt, 1), bp_rest - ty_rest + bp_min);
            // This is the upper bound on parts. part_rest and planeTypeAmount fall together, so
            // the first term stays totalCategoryAmount minus the nonzero tier count plus 1, which
            // is 3 in the example.
            int bp_max2 = Mathf.Min(part_rest - planeTypeAmount + 1, bp_amt);

            // The share of parts this tier's weight earns, plus the carry spread over the tiers
            // still left. In the example, B gets round(1.8 - 0.2/2) = 2.
            int bp_plan = Mathf.RoundToInt(bp_weigth / jzpjz + tempRest / planeTypeAmount);
            //在上下限中取整
            int bp_parts = Mathf.Max(Mathf.Min(bp_plan, bp_max2), bp_max);
            //还没分完的
            tempRest = tempRest + bp_weigth / jzpjz - bp_parts;

            //剩余的可以分配的蓝图数量
            int rest_bp_amt = bp_amt;
            List<int> values = new List<int>();
            for (int amt = bp_parts; amt > 0; amt--)
            {
                int curPart = 0;//根据权重 随机 卡片的数量
                if (amt == 1)
                {
                    // The last piece takes the remainder, so the pieces always sum to the tier
                    // total.
                    curPart = rest_bp_amt;
                }
                else
                {
                    // Each piece is the even share scaled by a random factor from weightDic min
                    // and max. It is capped by b so every later piece can still get at least 1.
                    // For C=4 in 2 parts with factor 1.2, a=ceil(2.4)=3 and b=3, giving pieces 3
                    // and 1.
                    int a = Mathf.CeilToInt(((float)rest_bp_amt) / amt * Random.Range(min, max));
                    int b = rest_bp_amt - amt + 1;
                    curPart = Mathf.Min(a, b);
                    rest_bp_amt -= curPart;
                }
                values.Add(curPart);
                sutKeyList[key] = values;
            }

            part_rest--;
            planeTypeAmount--;
        }
        Dictionary<string, int> result = CalcPlaneBpAmount(sutKeyList);
        return result;
    }

    //获取对应类型
    private Dictionary<string, int> CalcBpAmountUnderCategroy(BonusItemCfg cfgItem)
    {
        // For a null config this returns an empty dictionary. Callers here pass a checked config.
        Dictionary<string, int> itemDic = new Dictionary<string, int>();
        if (cfgItem == null)
        {
            return itemDic;
        }
        CalcBpAmountUnderCategroy(cfgItem.apList_A, itemDic, "A");
        CalcBpAmountUnderCategroy(cfgItem.apList_B, itemDic, "B");
        CalcBpAmountUnderCategroy(cfgItem.apList_S, itemDic, "S");
        //剩余的算在C上
        int _n = 0;
        foreach (var item in itemDic)
        {
            _n += item.Value;
        }
        // C receives what S, A and B leave of totalBpAmount, with 0 as the floor when they
        // overshoot.
        int rest = cfgItem.totalBpAmount - _n;
        itemDic["C"] = (rest > 0 ? rest : 0);
        return itemDic;
    }

    private void CalcBpAmountUnderCategroy(List<AmountAndProbPair> tempList, Dictionary<string, int> resultContainer, string key)
    {
        int amount = 0; //默认值
        //随机取
        int totalWeigth = 0;
        for (int i = 0; i < tempList.Count; i++)
        {
            totalWeigth += tempList[i].prob;
        }

        // This is a roulette pick. With weights 30 and 70 and r=50, the first check fails, r
        // becomes 20, and the second entry is chosen. An empty list leaves amount at 0.
        float r = UnityEngine.Random.Range(0f, (float)totalWeigth);//随机数
        for (int i = 0; i < tempList.Count; i++)
        {
            int p = tempList[i].prob;
            if (r <= p)
            {
                amount = tempList[i].amount;
                break;
            }
            else
            {
                r -= p;
            }
        }

        resultContainer[key] = amount;
    }

    private Dictionary<string, int> CalcPlaneBpAmount(Dictionary<string, List<int>> catListDic)
    {
        Dictionary<string, int> allResult = new Dictionary<string, int>();
        List<PlaneEtcInfo> itemList = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneEtcInfoList();

        foreach (var item in catListDic)
        {
            string cat = item.Key;
            List<int> blueprintAmounts = item.Value;
            // Never true for lists built by GetBlueprintAmount, because every stored tier has at
            // least one part.
            if (blueprintAmounts.Count <= 0)
            {
                continue;
            }

            List<string> matchUpgradable = new List<string>();
            List<float> matchWeight = new List<float>();
            foreach (var itemInfo in itemList)
            {
                if (!itemInfo.IsOpen)//没有上架
                {
                    continue;
                }
                string monsterID = itemInfo.ID;//飞机ID
                bool isMatch = false;
                var _cat = GetPlaneCategoryFlag(itemInfo.Category);
                isMatch = _cat == cat;
                if (!isMatch)
                {
                    continue;
                }
                //拥有
                if (Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(monsterID)
                    || itemInfo.AvailableLimt != PlaneAvailableLimit.push)
                {
                    matchUpgradable.Add(monsterID);//有owned 蓝图 
                    float dropWeight = ModifyBpProb(monsterID, _cat, itemInfo.BpDropProb);
                    matchWeight.Add(dropWeight);
                }
            }
            // When candidates are fewer than parts, the whole tier is dropped from the result and
            // nothing is paid for it.
            if (matchUpgradable.Count < blueprintAmounts.Count)//判断飞机数量是否足够
            {
                Debug.LogError("数据错误");
            }
            else
            {
                // The i-th chosen plane receives the i-th split amount.
                var planes = RandomUtils.RandomChoose(matchUpgradable, matchWeight, blueprintAmounts.Count, false);
                for (int i = 0; i < planes.Count; i++)
                {
                    var plane = planes[i];
                    var amt = blueprintAmounts[i];
                    allResult[plane] = amt;
                }
            }
        }
        return allResult;
    }

    private float ModifyBpProb(string planeCode, string planeCategoryFlag, float sourceProb)
    {
        // An owned plane is scaled by "p1". An unowned but unlocked plane is scaled by "p2". Any
        // other plane keeps 1. The level factor from probEtc then multiplies on top.
        float lastRate = 1;
        bool owned = Singleton<PlaneRecordMgr>.inst.IsPlaneOwned(planeCode);
        if (owned)
        {

            lastRate *= GetWeightVal("p1", 1f);
        }
        else
        {
            bool unlocked = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.IsPlaneUnlocked(planeCode);
            if (unlocked)//解锁
            {
                lastRate *= GetWeightVal("p2", 1f);
            }
        }
        //飞机等级计算概率
        int level = Singleton<PlaneLevelRecordMgr>.inst.GetPlaneUpgradeToLevelWithOwnedBp(planeCode);
        float probLevelRate = GetProbEtcVal(planeCategoryFlag, level);
        lastRate *= probLevelRate;
        return sourceProb * lastRate;
    }

    public float GetCategoryWeight(PlaneCategory cat)
    {
        // An unlisted category maps to the empty string, so this returns 0.
        return GetWeightVal(GetPlaneCategoryFlag(cat));
    }

    private float GetWeightVal(string planeCategoryFlag, float defaultVal = 0)
    {
        if (weightDic.ContainsKey(planeCategoryFlag))
        {
            return weightDic[planeCategoryFlag];
        }
        return defaultVal;
    }
}
