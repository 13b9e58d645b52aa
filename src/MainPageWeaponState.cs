/*
 * Presents the active cannon and missile on the main page as bindable values, and opens the
 * matching weapon tab when a zone is clicked. Each displayed value lives in a readonly Property
 * holder, with a plain accessor that reads and writes through it. RefreshWeaponInfo gets the
 * active weapon codes from the cannon and missile record managers and looks each one up in the
 * property and price tables. It then writes the icon, name, remaining amount and glow. It runs on
 * Start, then once a second, and whenever a SwitchActiveWeapon message arrives while the component
 * is enabled.
 */
using UnityEngine;
using EZData;

public class MainPageWeaponState : MonoBehaviourContext
{
    #region CannonZone
    /// <summary>
    /// The holder is readonly, so anything that took a reference to CannonIconProperty keeps seeing
    /// later values set through CannonIcon.
    /// </summary>
    private readonly Property<string> _privateCannonIconProperty = new Property<string>();
    public Property<string> CannonIconProperty
    {
        get { return _privateCannonIconProperty; }
    }

    public string CannonIcon
    {
        get { return CannonIconProperty.GetValue(); }
        set 
        {
            CannonIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateCannonNameProperty = new Property<string>();
    public Property<string> CannonNameProperty
    {
        get { return _privateCannonNameProperty; }
    }

    public string CannonName
    {
        get { return CannonNameProperty.GetValue(); }
        set 
        {
            CannonNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Holds int.MaxValue instead of a real count when the active cannon is free.
    /// </summary>
    private readonly Property<int> _privateCannonLeftAmtProperty = new Property<int>();
    public Property<int> CannonLeftAmtProperty
    {
        get { return _privateCannonLeftAmtProperty; }
    }

    public int CannonLeftAmt
    {
        get { return CannonLeftAmtProperty.GetValue(); }
        set 
        {
            CannonLeftAmtProperty.SetValue(value);
        }
    }
    #endregion

    #region MissileZone
    /// <summary>
    /// The missile and grMissile regions follow the cannon region's pattern: icon, name and
    /// remaining amount, each with its own Property holder.
    /// </summary>
    private readonly Property<string> _privateMissileIconProperty = new Property<string>();
    public Property<string> MissileIconProperty
    {
        get { return _privateMissileIconProperty; }
    }

    public string MissileIcon
    {
        get { return MissileIconProperty.GetValue(); }
        set 
        {
            MissileIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateMissileNameProperty = new Property<string>();
    public Property<string> MissileNameProperty
    {
        get { return _privateMissileNameProperty; }
    }

    public string MissileName
    {
        get { return MissileNameProperty.GetValue(); }
        set 
        {
            MissileNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Uses the same convention as CannonLeftAmt: int.MaxValue marks a free missile.
    /// </summary>
    private readonly Property<int> _privateMissileLeftAmtProperty = new Property<int>();
    public Property<int> MissileLeftAmtProperty
    {
        get { return _privateMissileLeftAmtProperty; }
    }

    public int MissileLeftAmt
    {
        get { return MissileLeftAmtProperty.GetValue(); }
        set 
        {
            MissileLeftAmtProperty.SetValue(value);
        }
    }
    #endregion

    #region grMissileZone
    private readonly Property<string> _privateMissileGrIconProperty = new Property<string>();
    public Property<string> MissileGrIconProperty
    {
        get { return _privateMissileGrIconProperty; }
    }

    public string MissileGrIcon
    {
        get { return MissileGrIconProperty.GetValue(); }
        set 
        {
            MissileGrIconProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateMissileGrNameProperty = new Property<string>();
    public Property<string> MissileGrNameProperty
    {
        get { return _privateMissileGrNameProperty; }
    }

    public string MissileGrName
    {
        get { return MissileGrNameProperty.GetValue(); }
        set 
        {
            MissileGrNameProperty.SetValue(value);
        }
    }

    private readonly Property<int> _privateMissileGrLeftAmtProperty = new Property<int>();
    public Property<int> MissileGrLeftAmtProperty
    {
        get { return _privateMissileGrLeftAmtProperty; }
    }

    public int MissileGrLeftAmt
    {
        get { return MissileGrLeftAmtProperty.GetValue(); }
        set 
        {
            MissileGrLeftAmtProperty.SetValue(value);
        }
    }

    /// <summary>
    /// In RefreshWeaponInfo this is set to the negation of the missile price's IsFree flag, so it
    /// is true only while the active missile has a price.
    /// </summary>
    private readonly Property<bool> _privateIsMissileGlowActiveProperty = new Property<bool>();
    public Property<bool> IsMissileGlowActiveProperty
    {
        get { return _privateIsMissileGlowActiveProperty; }
    }

    public bool IsMissileGlowActive
    {
        get { return IsMissileGlowActiveProperty.GetValue(); }
        set 
        {
            IsMissileGlowActiveProperty.SetValue(value);
        }
    }
    #endregion
    private readonly Property<bool> _privateIsCannonGlowActiveProperty = new Property<bool>();
    public Property<bool> IsCannonGlowActiveProperty
    {
        get { return _privateIsCannonGlowActiveProperty; }
    }

    public bool IsCannonGlowActive
    {
        get { return IsCannonGlowActiveProperty.GetValue(); }
        set 
        {
            IsCannonGlowActiveProperty.SetValue(value);
        }
    }
    private readonly Property<bool> _privateIsMissileGrGlowActiveProperty = new Property<bool>();
    public Property<bool> IsMissileGrGlowActiveProperty
    {
        get { return _privateIsMissileGrGlowActiveProperty; }
    }

    public bool IsMissileGrGlowActive
    {
        get { return IsMissileGrGlowActiveProperty.GetValue(); }
        set 
        {
            IsMissileGrGlowActiveProperty.SetValue(value);
        }
    } 
    private void Start()
    {
        RefreshWeaponInfo();
        // Start refreshes at once, then the repeat polls every second so remaining amounts stay
        // current even when no message reports a change. InvokeRepeating finds the method by its
        // name string, so renaming RefreshWeaponInfo means changing this string too.
        InvokeRepeating("RefreshWeaponInfo", 0, 1);
    }

    private void OnEnable()
    {
        // The listener is added on enable and removed on disable with the same delegate. The pair
        // must stay matched, or a disabled page would keep refreshing on weapon switches.
        Messenger.AddListener("SwitchActiveWeapon", RefreshWeaponInfo);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("SwitchActiveWeapon", RefreshWeaponInfo);
    }

    public void ClickCannon()
    {
        // The tab is identified only by this string. ClickMissile and ClickMissileGr send
        // MissileTab and MissileGrTab on the same message.
        Messenger<string>.Broadcast("InitWeaponTab", "CannonTab");
    }

    public void ClickMissile()
    {
         Messenger<string>.Broadcast("InitWeaponTab", "MissileTab");
     }

    public void ClickMissileGr()
    {
         Messenger<string>.Broadcast("InitWeaponTab", "MissileGrTab");
     }



    void RefreshWeaponInfo()
	{
        // The lookups below are used without null checks, so the active cannon code must have
        // entries in both the weapon property table and the weapon price table.
        string cannonWeapon = CannonRecordMgr.Inst.GetActiveWeapon();
        WeaponProperty cannon = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(cannonWeapon);
        WeaponPrice cannonPrice = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(cannonWeapon);
        CannonIcon = UIDataUtils.GetWeaponSprite(cannon.weaponType, cannon.GetId());
        CannonName = LocalizeUtils.GetWeaponName(cannon.code);
        // A free cannon has no stock to count. If IsFree is true, the amount becomes int.MaxValue
        // and the glow is off; otherwise the amount comes from the record manager and the glow is
        // on.
        if (cannonPrice.IsFree)
        {
            CannonLeftAmt = int.MaxValue;
        }
        else
        {
            CannonLeftAmt = CannonRecordMgr.Inst.GetAmountLeft(cannonWeapon) ;
        }
        IsCannonGlowActive = !cannonPrice.IsFree;

        // The missile side repeats the cannon steps, with MissileRecordMgr as its source.
        string missileWeapon = MissileRecordMgr.Inst.GetActiveWeapon();
        WeaponProperty missile = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(missileWeapon);
        WeaponPrice missilePrice = DataMgrSingleton<WeaponPriceMgr>.Inst.GetWeaponPrice(missileWeapon);
        MissileIcon = UIDataUtils.GetWeaponSprite(missile.weaponType, missile.GetId());
        MissileName = LocalizeUtils.GetWeaponName(missile.code);
        if (missilePrice.IsFree)
        {
            MissileLeftAmt = int.MaxValue;
        }
        else 
        {
            MissileLeftAmt = MissileRecordMgr.Inst.GetAmountLeft(missileWeapon);
        }

        IsMissileGlowActive = !missilePrice.IsFree;
    }
}
