/*
 * Keeps the player's weapon discount record: a discount type flag, one discounted cannon code, one
 * discounted missile code and a purchase count per type, all loaded from a server dictionary.
 * IsDiscountWeapon returns discount info only while WeaponDiscountDataMgr is open, the open period
 * is running, the code matches a recorded weapon and that type's count is under
 * PurchaseLimitTimes. RecordPurchaseWeapon raises the count only for such purchases.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class WeaponDiscountRecordMgr : Singleton<WeaponDiscountRecordMgr> 
{
    // 用于判断记录的数据是否在当前折扣类型里
    //表示本地存储的折扣类型
    private string weaponDiscountTypeFlag = string.Empty;                            
    private string discountCannon = string.Empty;
    private string discountMissile = string.Empty;

    private int purchaseCannonTimes;
    private int purchaseMissileTimes;

    /// <summary>
    /// The short keys pct, pmt, dtf, dc and dm fill the counts, the flag and the codes. Missing
    /// keys fall back to 0 or empty, and a null dictionary resets every field.
    /// </summary>
    public void LoadRecord(Dictionary<string, object> dic)
    {
        if (dic == null)
        {
            purchaseCannonTimes = 0;
            purchaseMissileTimes = 0;
            weaponDiscountTypeFlag = string.Empty;
            discountCannon = string.Empty;
            discountMissile = string.Empty;
            return;
        }
        
        purchaseCannonTimes = DataUtil.TryGetInt(dic, "pct", 0);
        purchaseMissileTimes = DataUtil.TryGetInt(dic, "pmt", 0);
        weaponDiscountTypeFlag = DataUtil.TryGetString(dic, "dtf", string.Empty);
        discountCannon = DataUtil.TryGetString(dic, "dc", string.Empty);
        discountMissile = DataUtil.TryGetString(dic, "dm", string.Empty);
    }
    
    public void RecordPurchaseWeapon(string weaponCode)
    {
        // A purchase counts only while it gets a discount, so buys past the limit or outside the
        // period leave the counts unchanged.
        if (IsDiscountWeapon(weaponCode) == null)
        {
            return;
        }

        // Types other than Cannon and Missile, and codes with no property, are not counted.
        WeaponProperty property = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(weaponCode);
        if (property != null)
        {
            switch (property.weaponType)
            {
                case WeaponType.Cannon:
                    purchaseCannonTimes += 1;
                    break;
                
                case WeaponType.Missile:
                    purchaseMissileTimes += 1;
                    break;
            }
        }
    }

    public WeaponDiscountInfo IsDiscountWeapon(string weaponCode)
    {
        if (!DataMgrSingleton<WeaponDiscountDataMgr>.Inst.IsOpen)
        {
            return null;
        }
        
        if (!IsInOpenPeriod())
        {
            return null;
        }

        WeaponDiscountInfo discount = null;
        int limitPurchaseTimes = DataMgrSingleton<WeaponDiscountDataMgr>.Inst.PurchaseLimitTimes;

        // Cannon is checked first with else-if, so a code matching both is judged on the cannon
        // count only. With a limit of 3, counts 0 to 2 look up the info and a count of 3 returns
        // null.
        if (discountCannon == weaponCode)
        {
            if (purchaseCannonTimes < limitPurchaseTimes)
            {
                discount = DataMgrSingleton<WeaponDiscountDataMgr>.Inst.FindWeaponDiscountInfo(weaponDiscountTypeFlag, weaponCode);
            }
        }
        else if (discountMissile == weaponCode)
        {
            if (purchaseMissileTimes < limitPurchaseTimes)
            {
                discount = DataMgrSingleton<WeaponDiscountDataMgr>.Inst.FindWeaponDiscountInfo(weaponDiscountTypeFlag, weaponCode);
            }
        }

        return discount;
    }

    public bool HasDiscountWeapon()
    {
        if (!DataMgrSingleton<WeaponDiscountDataMgr>.Inst.IsOpen)
        {
            return false;
        }

        if (!IsInOpenPeriod())
        {
            return false;
        }

        // Checks only that a discount entry exists for the recorded codes; purchase counts do not
        // affect the result.
        if (GetDiscountCannon() != null 
            || GetDiscountMissile() != null)
        {
            return true;
        }

        return false;
    }

    public WeaponDiscountInfo GetDiscountCannon()
    {        
        // Unlike IsDiscountWeapon, no open or period check is made here.
        WeaponDiscountInfo discount = DataMgrSingleton<WeaponDiscountDataMgr>.Inst.FindWeaponDiscountInfo(weaponDiscountTypeFlag, discountCannon);
        return discount;
    }

    public WeaponDiscountInfo GetDiscountMissile()
    {
        WeaponDiscountInfo discount = DataMgrSingleton<WeaponDiscountDataMgr>.Inst.FindWeaponDiscountInfo(weaponDiscountTypeFlag, discountMissile);
        return discount;
    }

    private bool IsInOpenPeriod()
    {
        int openOffset = DataMgrSingleton<WeaponDiscountDataMgr>.Inst.OpenOffset;
        int closeOffset = DataMgrSingleton<WeaponDiscountDataMgr>.Inst.CloseOffset;

        int remainingSeconds = 0;
        // Only the boolean is used; the remaining seconds are discarded.
        return ActivityModeLimitDataMgr.CalcOpenTimeOffset(openOffset, closeOffset, out remainingSeconds);
    }
}
