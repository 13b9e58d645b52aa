/*
 * Loads the weapon discount activity from the weaponDiscount config and looks up discount entries
 * by discount type and weapon code. LoadConfig reads the activity's open and close times, the
 * on/off flag and the purchase limit. It then walks the "discount" object, whose "t1" and "t2"
 * children map weapon codes to amount, cost and display values. Each entry becomes a
 * WeaponDiscountInfo stored under the key type_weaponCode, which FindWeaponDiscountInfo rebuilds
 * from its two arguments.
 */
using System.Collections.Generic;
using MiniJSON;

public class WeaponDiscountDataMgr : DataMgrSingleton<WeaponDiscountDataMgr>
{
    /// <summary>
    /// 折扣活动开始时间
    /// </summary>
    int openOffset = 0;
    /// <summary>
    /// 折扣活动结束时间
    /// </summary>
    int closeOffset = 0;
    /// <summary>
    /// 是否开启了战机折扣活动
    /// </summary>
    bool isOpen = false;
    Dictionary<string, WeaponDiscountInfo> infoDic = new Dictionary<string, WeaponDiscountInfo>();

    int purchaseLimitTimes = 0;
    public int PurchaseLimitTimes
    {
        get
        {
            return purchaseLimitTimes;
        }
    }

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

    public int OpenOffset
    {
        get
        {
            return openOffset;
        }
    }

    public int CloseOffset
    {
        get
        {
            return closeOffset;
        }
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    protected override void LoadConfig()
    {
        string txt = ConfigDataHelper.ReadFileContent("weaponDiscount");
        Dictionary<string, object> dic = Json.Deserialize(txt) as Dictionary<string, object>;

        // "date" and "discount" are read with the indexer, so a config without either key throws
        // KeyNotFoundException; a null dic from unparsable text also throws.
        Dictionary<string, object> timeDic = dic["date"] as Dictionary<string, object>;

        openOffset = ActivityModeLimitDataMgr.ReadTime("open", timeDic);
        closeOffset = ActivityModeLimitDataMgr.ReadTime("close", timeDic);
        // The activity counts as open only when "open" equals 1; an absent or non-numeric flag
        // reads as 0, meaning closed.
        isOpen = DataUtil.TryGetInt(dic, "open",0) == 1;
        purchaseLimitTimes = DataUtil.TryGetInt(dic, "times", 0);
        Dictionary<string, object> discountDic = dic["discount"] as Dictionary<string, object>;
        foreach(var item in discountDic)
        {
            string typeStr = item.Key;
            WeaponDiscountType type = WeaponDiscountType.none;
            // Keys other than "t1" and "t2" stay none, and their contents are ignored.
            if(typeStr == "t1")
            {
                type = WeaponDiscountType.t1;
            }
            else if(typeStr == "t2")
            {
                type = WeaponDiscountType.t2;
            }
            if (type != WeaponDiscountType.none)
            {
                Dictionary<string, object> discountInfoDic = item.Value as Dictionary<string, object>;
                foreach (var discountInfoItem in discountInfoDic)
                {
                    WeaponDiscountInfo info = new WeaponDiscountInfo();
                    Dictionary<string, object> weaponInfo= discountInfoItem.Value as Dictionary<string, object>;
                    info.weaponCode = discountInfoItem.Key;
                    info.amount = DataUtil.TryGetInt(weaponInfo, "amt");
                    info.costValue = DataUtil.TryGetInt(weaponInfo, "cst");
                    info.display = DataUtil.TryGetFloat(weaponInfo, "dis");
                    info.discountType = type;
                    // E.g. type "t2" and weapon code "X" give "t2_X". A repeated key overwrites
                    // the earlier entry.
                    string key = typeStr + "_" + info.weaponCode;
                    infoDic[key] = info;
                }
            }
        }
    }

    public WeaponDiscountInfo FindWeaponDiscountInfo(string weaponDiscountTypeStr, string weaponCode)
    {
        // Null or empty arguments return null before the key is built; an unknown combination also
        // returns null through TryGetValue.
        if(string.IsNullOrEmpty(weaponDiscountTypeStr))
        {
            return null;
        }
        if(string.IsNullOrEmpty(weaponCode))
        {
            return null;
        }
        WeaponDiscountInfo info = null;
        string key = weaponDiscountTypeStr + "_" + weaponCode;
        infoDic.TryGetValue(key, out info);
        return info;
    }
}

/// <summary>
/// Plain data record filled by LoadConfig, one per type and weapon pair.
/// </summary>
public class WeaponDiscountInfo
{
    /// <summary>
    /// 战机代号
    /// </summary>
    public string weaponCode = string.Empty;
    public WeaponDiscountType discountType;
    /// <summary>
    /// 购买所需数量
    /// </summary>
    public int amount;
    /// <summary>
    /// --钻石数量
    /// </summary>
    public int costValue;
    /// <summary>
    /// 折扣显示
    /// </summary>
    public float display;

    public override string ToString()
    {
        return string.Format("[WeaponDiscountInfo: weaponCode={0}, discountType={1}, amount={2}, costValue={3}, display={4}]", weaponCode, discountType, amount, costValue, display);
    }

}
