/*
 * Keeps one weapon type's record of how many of each weapon remain, which weapon is active, and
 * how many have been used since the last TakeSnapshot, as one lazily created singleton per
 * concrete subclass. LoadWeapon fills the remaining amounts from server data, PurchaseWeapon and
 * the add and reduce methods adjust them, and ConsumeWeapon adds to a usage count that is
 * subtracted from the remaining amount when the game checks whether a weapon can be used. The free
 * weapon counts as unlimited, and inside a tutorial battle every amount becomes unlimited and the
 * active weapon is replaced by a fixed one. Subclasses set the type, free weapon and profile key
 * in InitData and supply the broadcasts sent after a switch and after an amount change.
 */
using System.Collections.Generic;

public abstract class BaseWeanponRecordMgr<T> where T : BaseWeanponRecordMgr<T>, new()
{
    /// <summary>
    /// Remaining amount per weapon name, as last loaded or adjusted; LoadWeapon only stores weapons
    /// whose configured type matches weaponType.
    /// </summary>
    protected Dictionary<string, int> weaponAmountLeft = new Dictionary<string, int>();
    /// <summary>
    /// Amount used per weapon since the last TakeSnapshot; it is subtracted from the remaining
    /// amount but never written back into weaponAmountLeft here.
    /// </summary>
    protected Dictionary<string, int> consumeWeaponAmount = new Dictionary<string, int>();
    protected string activeWeapon;
    protected string freeWeapon;
    protected string localProfileKey;
    protected WeaponType weaponType;

    /// <summary>
    /// Created on first access to Inst; the base constructor runs InitData, so the subclass's
    /// fields are set before the instance is handed out.
    /// </summary>
    private static T _Instance = null; 
    public static T Inst{
        get{
            if (_Instance == null) {
                _Instance = new T();
            }
            return _Instance;
        }
    }
    
    public BaseWeanponRecordMgr()
    {
        InitData();
    }
    
    protected abstract void InitData ();
    
    public void LoadWeapon(Dictionary<string, object> dic)
    {
        weaponAmountLeft.Clear();
        if (dic != null)
        {
            foreach (var item in dic)
            {
                int _amount = 0;
                // A value that does not parse as an int is stored as 0, because TryParse sets the
                // out value to 0 on failure.
                int.TryParse(item.Value.ToString(), out _amount);
                WeaponProperty guideDefs = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(item.Key);
                if (guideDefs != null
                    && guideDefs.weaponType == weaponType)
                {
                    weaponAmountLeft[item.Key] = _amount;
                }
            }
        }

        // Broadcasts even for null input, so ClearWeapon also notifies listeners.
        BroadcastMsgAfterAmountUpdate();
    }

    public void TakeSnapshot()
    {
        consumeWeaponAmount.Clear();
        int amount = GetAmountLeft(this.activeWeapon);
        // Falls back to the free weapon when the active one has run out, before a new usage count
        // starts.
        if (amount <= 0)
        {
            SwitchWeapon(freeWeapon);
        }
    }

    public void ClearWeapon()
    {
        LoadWeapon(null);
    }

    private void RequestPurchase(string weaponName)
    {
        MonoSingleton<Client>.inst.Request("PurchaseWeaponV2", weaponName);
        Singleton<WeaponDiscountRecordMgr>.inst.RecordPurchaseWeapon(weaponName);
    }

    public void PurchaseWeapon(string weaponName, WeaponDiscountInfo discountInfo)
    {
        WeaponPrice price = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(weaponName);
        // A discount replaces the configured pack amount; without a discount the price entry must
        // exist, since its Amount is read directly.
        int amount = discountInfo == null ? price.Amount : discountInfo.amount;
        // The amount is credited and the weapon equipped locally before the server request is
        // sent.
        AddWeaponLeftAmount(weaponName, amount);
        SwitchWeapon(weaponName);
        RequestPurchase(weaponName);
    }

    protected abstract void BroadcastMsgAfterSwitch(string weaponName);

    public void LoadLocalActiveWeapon()
    {
        // The saved choice defaults to the free weapon; a saved weapon with nothing left is
        // replaced, and SwitchWeapon saves the replacement.
        activeWeapon = MonoSingleton<LocalUserProfileManager>.inst.GetCurrentWeapon(localProfileKey, freeWeapon);
        if (GetAmountLeft(activeWeapon) <= 0)
        {
            SwitchWeapon(freeWeapon);
        }
    }

    public void SwitchWeapon(string weaponName)
    {
        activeWeapon = weaponName;
        MonoSingleton<LocalUserProfileManager>.inst.SetCurrentWeapon(localProfileKey, activeWeapon);
        BroadcastMsgAfterSwitch(weaponName);
    }

    public string GetActiveWeapon()
    {
        string weapon = activeWeapon;
        if (IsFixedWeapon())
        {
            weapon = GetFixedActiveWeapon();
        }

        return weapon;
    }

    public string GetActiveWeaponTrim()
    {
        string weapon = activeWeapon;
        if (IsFixedWeapon())
        {
            weapon = GetFixedActiveWeapon();
        }
        else
        {
            // Example: 5 left and 3 used gives 2, so the weapon is kept; 5 used gives 0, so the
            // free weapon is returned instead. The stored active weapon is not changed.
            int amount = GetAmountLeftWithConsume(weapon);
            if (amount <= 0)
            {
                weapon = GetFreeWeapon();
            }
        }

        return weapon;
    }

    public string GetFreeWeapon()
    {
        return freeWeapon;
    }

    public void AddWeaponLeftAmount(string weaponName, int amount)
    {
        // Negative amounts are clamped to 0, so this can only raise the count.
        if (amount < 0)
        {
            amount = 0;
        }

        int leftCnt = GetAmountLeft(weaponName);
        weaponAmountLeft[weaponName] = leftCnt + amount;
        BroadcastMsgAfterAmountUpdate();
    }

    public void ReduceWeaponLeftAmount(string weaponName, int amount)
    {
        // Positive amounts are clamped to 0, so a caller lowers the count by passing a negative
        // value; for example, -2 on 5 leaves 3.
        if (amount > 0)
        {
            amount = 0;
        }

        int leftCnt = GetAmountLeft(weaponName);
        weaponAmountLeft[weaponName] = leftCnt + amount;
        BroadcastMsgAfterAmountUpdate();
    }

    protected abstract void BroadcastMsgAfterAmountUpdate();

    public void ConsumeWeapon(string weaponName, int cnt)
    {
        if (string.IsNullOrEmpty(weaponName))
        {
            return;
        }

        if (cnt < 0)
        {
            cnt = 0;
        }

        // Usage is not counted during a tutorial battle.
        if (IsFixedWeapon())
        {
            cnt = 0;
        }

        consumeWeaponAmount[weaponName] = GetConsumeWeaponAmount(weaponName) + cnt;
    }

    public Dictionary<string, int> GetConsumeWeaponDic()
    {
        return consumeWeaponAmount;
    }

    public int GetAmountLeftWithConsume(string _weaponName)
    {
        int leftCnt = GetAmountLeft(_weaponName);
        int consumeCnt = GetConsumeWeaponAmount(_weaponName);

        return leftCnt - consumeCnt;
    }

    public int GetAmountLeft(string _weaponName)
    {
        int cnt = 0;
        // The free weapon, and every weapon during a tutorial battle, report int.MaxValue; an
        // unknown weapon reports 0, and a stored negative is clamped to 0.
        if (_weaponName == freeWeapon)
        {
            cnt = int.MaxValue;
        }
        else if (weaponAmountLeft.ContainsKey(_weaponName))
        {
            cnt = weaponAmountLeft[_weaponName];
        }

        if (cnt < 0)
        {
            cnt = 0;
        }

        if (IsFixedWeapon())
        {
            cnt = int.MaxValue;
        }

        return cnt;
    }

    private int GetConsumeWeaponAmount(string weaponName)
    {
        int cnt = 0;
        if (!consumeWeaponAmount.TryGetValue(weaponName, out cnt))
        {
            cnt = 0;
        }

        if (IsFixedWeapon())
        {
            cnt = 0;
        }

        return cnt;
    }

    private bool IsFixedWeapon()
    {
        // Fixed weapons apply only inside a battlefield in tutorial mode.
        if (!GameInfo.IsInBattlefield())
        {
            return false;
        }

        GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        if (gameMode == GameModes.TUTORIAL)
        {
            return true;
        }

        return false;
    }

    protected string GetFixedActiveWeapon()
    {
        string weapon = activeWeapon;
        GameModes gameMode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        if (gameMode == GameModes.TUTORIAL)
        {
            // Only the cannon and missile types get a fixed name; any other type keeps its active
            // weapon.
            switch (weaponType)
            {
                case WeaponType.Cannon:
                    weapon = "C3";
                    break;
                case WeaponType.Missile:
                    weapon = "M3";
                    break;
                default:
                    break;
            }
        }

        return weapon;
    }
    
    public static bool Exist()
    {
        // Checks for the instance without creating it, unlike Inst.
        return _Instance != null;
    }
}
