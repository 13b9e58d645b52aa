/*
 * Turns the resDropData JSON config into drop entries and rolls random resource and blueprint
 * drops from them. LoadConfig fills dataDic, keyed by the top-level JSON keys. GetResDropItem maps
 * a game mode and invite flag to one of those keys, and both TryDropRes and TryDropBlueprint start
 * from that lookup. Each roll scales an entry's base probability by argVal divided by fac, then
 * compares it with a Unity random value. Counts in the caller's resource dictionary are read
 * through CYBEVIO.Utils.DecodeInt and written through EncodeInt, so values already in it are
 * expected in encoded form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = MyDebug.Debug;

/// <summary>
/// 资源掉落配置
/// </summary>
public class ResDropDataMgr : DataMgrSingleton<ResDropDataMgr>
{
    public enum ResDropArgType
    {
        MatchLevel,
        MilitaryRank,
        PlayerLevel,
    }

    /// <summary>
    /// One parsed config entry. probDic and limitDic end up with the same CostType keys because
    /// LoadConfig fills both in one loop.
    /// </summary>
    public class ResDropItem
    {
        public ResDropArgType argType;
        /// <summary>
        /// Divisor applied to argVal in both drop rolls; it falls back to 0 when the config omits
        /// it.
        /// </summary>
        public int fac;
        public float blueprintProb;
        /// <summary>
        /// Declared float with a default of 1, but LoadConfig assigns it from int.Parse, so
        /// configured limits are whole numbers.
        /// </summary>
        public float blueprintLimit = 1;

        public Dictionary<CostType, float> probDic = new Dictionary<CostType, float>();
        public Dictionary<CostType, int> limitDic = new Dictionary<CostType, int>();

        public override string ToString()
        {
            return string.Format("[ResDropItem: argType={0}, fac={1}, blueprintProb={2}, blueprintLimit={3}, probDic={4}, limitDic={5}]", argType, fac, blueprintProb, blueprintLimit, MiniJSON.Json.Serialize(probDic), MiniJSON.Json.Serialize(limitDic));
        }
    }

    private readonly Dictionary<string, ResDropItem> dataDic = new Dictionary<string, ResDropItem>();

    protected override void LoadConfig()
    {
        try
        {
            // Maps each prob key to the key read from the entry's limit object; keys with the same
            // digit share a limit, e.g. B2 and D2 both read lv_2. A prob key missing here throws
            // KeyNotFoundException, which ends the whole load in the catch below.
            Dictionary<string, string> limitKeyDic = new Dictionary<string, string>()
            {
                { "A1", "lv_1" },
                { "B1", "lv_1" },
                { "C1", "lv_1" },
                { "D1", "lv_1" },
                { "A2", "lv_2" },
                { "B2", "lv_2" },
                { "C2", "lv_2" },
                { "D2", "lv_2" },
                { "A3", "lv_3" },
                { "B3", "lv_3" },
                { "C3", "lv_3" },
                { "D3", "lv_3" },
            };

            // Cleared first so a reload replaces entries instead of merging with them; if parsing
            // fails partway, entries added before the failure stay.
            dataDic.Clear();

            //读取配置
            string jsonString = ConfigDataHelper.ReadFileContent("resDropData");
            Dictionary<string, object> jsonDic = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;

            foreach (var item in jsonDic)
            {
                ResDropItem data = new ResDropItem();
                Dictionary<string, object> detailDic = item.Value as Dictionary<string, object>;

                // argType must name a ResDropArgType member, and probBp, limitBp, prob and limit
                // must all be present or the indexer throws and loading stops.
                ResDropArgType drawArgType = (ResDropArgType)Enum.Parse(typeof(ResDropArgType), detailDic["argType"].ToString());
                int fac = DataUtil.TryGetInt(detailDic, "fac", 0);
                data.argType = drawArgType;
                data.fac = fac;
                data.blueprintProb = float.Parse(detailDic["probBp"].ToString());
                data.blueprintLimit = int.Parse(detailDic["limitBp"].ToString());

                var probDic = detailDic["prob"] as Dictionary<string, object>;
                var limitDic = detailDic["limit"] as Dictionary<string, object>;
                foreach (var probItem in probDic)
                {
                    // Prob keys must also be CostType member names. A missing lv entry in limit
                    // gives a limit of 0, which TryDropRes treats as never dropping that type.
                    CostType type = (CostType)Enum.Parse(typeof(CostType), probItem.Key);
                    float prob = float.Parse(probItem.Value.ToString());
                    string limitKey = limitKeyDic[probItem.Key];
                    int limit = DataUtil.TryGetInt(limitDic, limitKey, 0);

                    data.probDic[type] = prob;
                    data.limitDic[type] = limit;
                }

                dataDic[item.Key] = data;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Returns null for an empty key or a key absent from the config, which callers treat as no
    /// drop table.
    /// </summary>
    private ResDropItem GetResDropItem(string itemKey)
    {
        if (string.IsNullOrEmpty(itemKey))
        {
            return null;
        }

        ResDropItem item = null;
        dataDic.TryGetValue(itemKey, out item);

        return item;
    }

    /// <summary>
    /// Map modes use their enum name as the JSON key, while PvP modes split on isInvite, e.g.
    /// PHOTON_VER_2V2 with isInvite false looks up random_2V2. Map_Boss and any unlisted mode leave
    /// ver empty, so the result is null; only unlisted modes log a warning.
    /// </summary>
    public ResDropItem GetResDropItem(GameModes gameMode, bool isInvite)
    {
        string ver = string.Empty;
        switch (gameMode)
        {
            case GameModes.Map_Survival:
            case GameModes.Map_Defence:
            case GameModes.Map_Duel:
            case GameModes.Map_Sweep:
            case GameModes.Map_Blitz:
            case GameModes.Map_Spy:
            case GameModes.Map_Pilotless:
            case GameModes.Map_AirRaid:
                ver = gameMode.ToString();
                break;
            case GameModes.PHOTON_VER_1V1:
                ver = isInvite ? "invite_1V1" : "random_1V1";
                break;
            case GameModes.PHOTON_VER_2V2:
                ver = isInvite ? "invite_2V2" : "random_2V2";
                break;
            case GameModes.Map_Boss:
                break;
            default:
                Debug.LogWarning(gameMode + " 游戏模式数据未配置.");
                break;
        }

        ResDropItem item = GetResDropItem(ver);
        return item;
    }

    public void TryDropRes(Dictionary<CostType, int> resDic, GameModes gameMode, int argVal, bool isInvite)
    {
        ResDropItem item = GetResDropItem(gameMode, isInvite);
        if (item == null)
        {
            return;
        }

        // Each type rolls independently. While a battle exists and the lab is not open, gear types
        // are skipped entirely.
        foreach (var probItem in item.probDic)
        {
            CostType type = probItem.Key;
            if (BattleManager.Exist() && !GameFuncMgr.IsLabOpened())
            {
                var isGear = GameEnumHelper.IsGear(type);
                if (isGear)
                {
                    continue;
                }
            }

            // Chance grows linearly with argVal: argVal 10, fac 5 and a base of 0.1 give (2 + 1) ×
            // 0.1 = 0.3. Once the product reaches 1, the roll can no longer fail.
            float prob = ((float)argVal / item.fac + 1f) * probItem.Value;
            float rand = UnityEngine.Random.Range(0f, 1f);
            if (rand > prob)
            {
                continue;
            }

            int limit = 0;
            item.limitDic.TryGetValue(type, out limit);
            if (limit < 1)
            {
                continue;
            }

            // An existing type gains one per successful roll up to its limit, e.g. a stored 2 with
            // limit 3 becomes 3 and then stays there.
            if (resDic.ContainsKey(type))
            {
                int oldVal = CYBEVIO.Utils.DecodeInt(resDic[type]);
                if (oldVal < limit)
                {
                    resDic[type] = CYBEVIO.Utils.EncodeInt(oldVal + 1);
                }
            }
            else
            {
                // A new type is added only while the dictionary holds fewer than two types, so
                // which types get in depends on probDic's enumeration order and on earlier rolls.
                if (resDic.Count >= 2)
                {
                    continue;
                }
                resDic[type] = CYBEVIO.Utils.EncodeInt(1);
            }
        }
    }

    /// <summary>
    /// 尝试掉落蓝图，返回掉落数量
    /// </summary>
    public int TryDropBlueprint(int oldcnt, GameModes gameMode, int argVal, bool isInvite)
    {
        int result = 0;
        ResDropItem item = GetResDropItem(gameMode, isInvite);
        if (item == null)
        {
            Debug.LogWarning(gameMode + " ???");
            return result;
        }

        // Unlike TryDropRes, the ratio is rounded up and not offset by one. argVal 7 and fac 5
        // give CeilToInt(1.4) = 2, so twice blueprintProb, while argVal 0 gives a probability of
        // 0.
        float prob = Mathf.CeilToInt((float)argVal / item.fac) * item.blueprintProb;
        float rand = UnityEngine.Random.Range(0f, 1f);
        // Returns at most one blueprint per call, and none once oldcnt has reached blueprintLimit.
        if (rand <= prob && oldcnt < item.blueprintLimit)
        {
            result = 1;
        }

        return result;
    }
}
