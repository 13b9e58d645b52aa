/*
 * Static entry point over the missile and cannon record managers and the discount record.
 * LoadWeapon parses the server JSON once, passes the same dictionary to both managers, and passes
 * its "discount" part to WeaponDiscountRecordMgr. The other methods either call both managers or
 * look up the weapon's type in WeaponPropertyMgr and route to the cannon or missile manager.
 */
using System.Collections.Generic;
using MiniJSON;

public static class WeaponRecordHelper
{
    /// <summary>
    /// Loads the weapon information and discout info.
    /// </summary>
    /// <param name="jsonValue">Json value from server.</param>
    public static void LoadWeapon(string jsonValue)
    {
        // A value that is not a JSON object gives null here, and that null is still passed to both
        // managers.
        Dictionary<string, object> tmpArm = Json.Deserialize(jsonValue) as Dictionary<string, object>;
        BaseWeanponRecordMgr<MissileRecordMgr>.Inst.LoadWeapon(tmpArm);
        BaseWeanponRecordMgr<CannonRecordMgr>.Inst.LoadWeapon(tmpArm);

        if (tmpArm == null)
        {
            Singleton<WeaponDiscountRecordMgr>.inst.LoadRecord(null);
        }
        else
        {
            // A null result from this lookup makes LoadRecord reset every discount field.
            Singleton<WeaponDiscountRecordMgr>.inst.LoadRecord(DataUtil.TryGetDictionary(tmpArm, "discount"));
        }
    }

    public static void ClearWeapon()
    {
        // Clearing is guarded by Exist(), unlike the other methods, which go straight to Inst.
        if (BaseWeanponRecordMgr<MissileRecordMgr>.Exist())
        {
            BaseWeanponRecordMgr<MissileRecordMgr>.Inst.ClearWeapon();
        }

        if (BaseWeanponRecordMgr<CannonRecordMgr>.Exist())
        {
            BaseWeanponRecordMgr<CannonRecordMgr>.Inst.ClearWeapon();
        }
    }

    public static void TakeSnapshot()
    {
        BaseWeanponRecordMgr<MissileRecordMgr>.Inst.TakeSnapshot();
        BaseWeanponRecordMgr<CannonRecordMgr>.Inst.TakeSnapshot();
    }

    /// <summary>
    /// discountInfo is passed through unchanged; the purchase count in WeaponDiscountRecordMgr is
    /// not updated here.
    /// </summary>
    public static void PurchaseWeapon(string weaponName, WeaponDiscountInfo discountInfo)
    {
        WeaponProperty property = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(weaponName);
        // The name must resolve to a property, because property.weaponType is read without a null
        // check; types other than Cannon and Missile do nothing.
        switch (property.weaponType)
        {
            case WeaponType.Cannon:
                BaseWeanponRecordMgr<CannonRecordMgr>.Inst.PurchaseWeapon(weaponName, discountInfo);
                break;
            
            case WeaponType.Missile:
                BaseWeanponRecordMgr<MissileRecordMgr>.Inst.PurchaseWeapon(weaponName, discountInfo);
                break;
        }
    }

    public static int GetAmountLeft(string weaponName)
    {
        WeaponProperty property = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(weaponName);
        int amount = 0;
        // Types other than Cannon and Missile give 0.
        switch (property.weaponType)
        {
            case WeaponType.Cannon:
                amount = BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetAmountLeft(weaponName);
                break;

            case WeaponType.Missile:
                amount = BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetAmountLeft(weaponName);
                break;
        }
        return amount;
    }

    public static bool IsWeaponActive(string weaponName)
    {
        bool active = false;
        WeaponProperty property = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(weaponName);
        switch (property.weaponType)
        {
            case WeaponType.Cannon:
                // A weapon is active when the manager's active weapon name equals this name
                // exactly.
                active = (BaseWeanponRecordMgr<CannonRecordMgr>.Inst.GetActiveWeapon() == weaponName);
                break;

            case WeaponType.Missile:
                active = (BaseWeanponRecordMgr<MissileRecordMgr>.Inst.GetActiveWeapon() == weaponName);
                break;

            default:
                active = false;
                break;
        }
        return active;
    }

    public static void LoadLocalActiveWeapon()
    {
        BaseWeanponRecordMgr<MissileRecordMgr>.Inst.LoadLocalActiveWeapon();
        BaseWeanponRecordMgr<CannonRecordMgr>.Inst.LoadLocalActiveWeapon();
    }
}
