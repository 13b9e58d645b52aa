/*
 * Works out the final value of one plane attribute by combining several sources. PlaneAttrMgr
 * holds the shared base values and each plane's own extra values, loaded from JSON config.
 * PlaneSpecAttr keeps one plane's extra values, and PlaneAttrCalc adds in tech, equipment, weapon,
 * premium and level bonuses for a single plane code. The constructor reads tech, equipment and
 * level from the record managers. A weapon and premium only count after SetWeapon and SetPremium
 * are called. GetAttr asks every source for its part and mixes the parts with a formula picked per
 * attribute type.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneAttrCalc
{
    /// <summary>
    /// Never null after construction, because PlaneAttrMgr.GetSpecAttr falls back to another entry
    /// instead of returning null, so GetAttr can call it without a check.
    /// </summary>
    private PlaneSpecAttr specAttr;
    private EquipmentAttrWrapper equip;
    private TechPropertyWrapper tech;
    /// <summary>
    /// Stays null until SetWeapon is given a non-empty code; while it is null, GetWeaponVal adds 0
    /// to every attribute.
    /// </summary>
    private WeaponProperty weaponProp;
    /// <summary>
    /// Stays null until SetPremium is called, so a new calculator adds no premium bonus.
    /// </summary>
    private PremiumSnapshot premium;
    private string planeCode;
    private PlaneCategory planeCategory;

    /// <summary>
    /// Starts at 1 but the constructor replaces it with the recorded level; it only affects Armor,
    /// MDmg and CDmg through GetLevelAddAttr.
    /// </summary>
    private int planeLevel = 1;

    /// <summary>
    /// Loads the plane's data in this order: category, own extra values, tech (built by SetTech
    /// from the record dictionary), active equipment, then level. Each of these can be replaced
    /// later through the public setters before GetAttr is called.
    /// </summary>
    public PlaneAttrCalc(string planeCode)
    {
        this.planeCode = planeCode;
        this.planeCategory = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode);
        // 获取该型号飞机的特有属性
        this.specAttr = PlaneAttrMgr.Inst.GetSpecAttr(planeCode);


        //获取个人科技数据, 不包含事件情况
        Dictionary<int, int> techDic = TechRecordMgr.Inst.GetTechRecordDic(planeCode);
        this.SetTech(techDic);

        //获取个人所有配装 
        List<string> allEquips = EquipRecordMgr.Inst.GetAllActiveEquipments(planeCode);
        this.SetEquipment(planeCode, allEquips);

        // 获取飞机等级
        this.planeLevel = PlaneLevelRecordMgr.inst.GetPlaneLevel(planeCode);
    }
    //不用分类型存储了，直接存飞机属性类型
    private static Dictionary<PlaneAttrType, TechPropertyType> planeAttrToTech = new Dictionary<PlaneAttrType, TechPropertyType>{
        {PlaneAttrType.Agility, TechPropertyType.Agility},
        {PlaneAttrType.Armor, TechPropertyType.Armor},
        {PlaneAttrType.MDmg, TechPropertyType.MDmg},
        {PlaneAttrType.MReloadSpd, TechPropertyType.MReloadSpd},
        {PlaneAttrType.MLockSpd, TechPropertyType.MLockSpd},
        {PlaneAttrType.CritProb, TechPropertyType.CritProb},
        {PlaneAttrType.MTraceAbility, TechPropertyType.MTraceAbility},
        {PlaneAttrType.CDmg, TechPropertyType.CDmg},
        {PlaneAttrType.CHotThreshold, TechPropertyType.CHotThreshold},
        {PlaneAttrType.CColdSpd, TechPropertyType.CColdSpd},
        {PlaneAttrType.Speed, TechPropertyType.Speed},
        {PlaneAttrType.Acc, TechPropertyType.Acc},
        {PlaneAttrType.Energy , TechPropertyType.Energy},
        {PlaneAttrType.EnergyRec, TechPropertyType.EnergyRec},
        {PlaneAttrType.eMTraceAbilityRdc, TechPropertyType.eMTraceAbilityRdc},
        {PlaneAttrType.DodgeMotionSpd, TechPropertyType.DodgeMotionSpd},
        {PlaneAttrType.CDmgRdc, TechPropertyType.CDmgRdc},
        {PlaneAttrType.MDmgRdc, TechPropertyType.MDmgRdc},
        {PlaneAttrType.eMLockRngRdc, TechPropertyType.eMLockRng},
        {PlaneAttrType.eMLockSpdRdc, TechPropertyType.eMLockSpd},
        //strategy
        {PlaneAttrType.LowEnergy_EnergyRec, TechPropertyType.LowEnergy_EnergyRec},
        {PlaneAttrType.HighEnergy_DmgRdc, TechPropertyType.HighEnergy_DmgRdc},
        {PlaneAttrType.Aero_DmgRdc, TechPropertyType.Aero_DmgRdc},
        {PlaneAttrType.LowArmor_DmgRdc, TechPropertyType.LowArmor_DmgRdc},
        {PlaneAttrType.HightEnergy_Atk,  TechPropertyType.HightEnergy_Atk},
        {PlaneAttrType.HighArmor_EnergyRec, TechPropertyType.HighArmor_EnergyRec},
    };

    /// <summary>
    /// Only the attributes listed here get an equipment bonus; GetEquipVal passes
    /// EquipmentEffect.NULL for every other attribute.
    /// </summary>
    private static Dictionary<PlaneAttrType, EquipmentEffect> planeAttrToEquipment = new Dictionary<PlaneAttrType, EquipmentEffect>{
        {PlaneAttrType.Agility, EquipmentEffect.Agility},
        {PlaneAttrType.Armor, EquipmentEffect.Armor},
        {PlaneAttrType.MDmg, EquipmentEffect.MDmg},
        {PlaneAttrType.CritProb, EquipmentEffect.CritProb},
        {PlaneAttrType.CDmg, EquipmentEffect.CDmg},
        {PlaneAttrType.Speed, EquipmentEffect.Speed},
        {PlaneAttrType.Energy, EquipmentEffect.Energy},
        {PlaneAttrType.eMTraceAbilityRdc, EquipmentEffect.eMTraceAbilityRdc},
        {PlaneAttrType.DodgeMotionSpd, EquipmentEffect.DodgeMotionSpd},
        {PlaneAttrType.CDmgRdc, EquipmentEffect.CDmgRdc},
        {PlaneAttrType.MDmgRdc, EquipmentEffect.MDmgRdc},
        {PlaneAttrType.eMLockRngRdc, EquipmentEffect.eMLockRngRdc},
    };

    /// <summary>
    /// Each weapon property type appears once, so WeaponPropertyTypeToPlaneAttrType can also search
    /// this map in reverse without ambiguity.
    /// </summary>
    private static Dictionary<PlaneAttrType, WeaponPropertyType> planeAttrToWeapon = new Dictionary<PlaneAttrType, WeaponPropertyType>{
        {PlaneAttrType.MDmg, WeaponPropertyType.MDmg},
        {PlaneAttrType.MReloadSpd, WeaponPropertyType.MReloadSpd},
        {PlaneAttrType.MLockRng, WeaponPropertyType.MLockRng},
        {PlaneAttrType.MTraceAbility, WeaponPropertyType.MTraceAbility},
        {PlaneAttrType.MSpd, WeaponPropertyType.MSpd},
        {PlaneAttrType.MAcc, WeaponPropertyType.MAcc},
        {PlaneAttrType.MTraceAngMax, WeaponPropertyType.MTraceAngMax},
        {PlaneAttrType.MElecDmg, WeaponPropertyType.MElecDmg},
        {PlaneAttrType.CDmg, WeaponPropertyType.CDmg},
        {PlaneAttrType.CHotThreshold, WeaponPropertyType.CHotThreshold},
        {PlaneAttrType.CColdSpd, WeaponPropertyType.CColdSpd},
        {PlaneAttrType.CFireRng, WeaponPropertyType.CFireRng},
        {PlaneAttrType.CPrecision, WeaponPropertyType.CPrecision},
        {PlaneAttrType.CPierceDmg, WeaponPropertyType.CPierceDmg},
    };
    /// <summary>
    /// Exposes the weapon property that SetWeapon set; it is null when no weapon is set.
    /// </summary>
    public WeaponProperty WeaponProp
    {
        get
        {
            return this.weaponProp;
        }
    }

    /// <summary>
    /// An empty or null code clears the weapon, so weapon bonuses drop back to 0 on the next
    /// GetAttr.
    /// </summary>
    public void SetWeapon(string weaponCode)
    {
        if (string.IsNullOrEmpty(weaponCode))
        {
            this.weaponProp = null;
        }
        else
        {
            this.weaponProp = WeaponPropertyMgr.Inst.GetWeaponProperty(weaponCode);
        }
    }
    /// <summary>
    /// Builds the wrapper using the planeCode given to the constructor; a null dictionary removes
    /// all tech bonuses.
    /// </summary>
    public void SetTech(Dictionary<int,int> techDic)
    {
        if (techDic == null)
        {
            this.tech = null;
        }
        else
        {
            this.tech = new TechPropertyWrapper(planeCode, techDic);
        }

    }

    /// <summary>
    /// Takes a wrapper that is already built, unlike SetTech; passing null also turns off tech
    /// bonuses.
    /// </summary>
    public void SetTech2(TechPropertyWrapper techWrapper)
    {
        this.tech = techWrapper;
    }

    /// <summary>
    /// Uses the planeCode argument rather than the stored field when it builds the wrapper; a null
    /// list removes all equipment bonuses.
    /// </summary>
    public void SetEquipment(string planeCode, List<string> equipList)
    {
        if (equipList == null)
        {
            this.equip = null;
        }
        else
        {
            this.equip = new EquipmentAttrWrapper(planeCode, equipList);
        }
    }

    /// <summary>
    /// Stores a wrapper that is already built as is; null turns off equipment bonuses.
    /// </summary>
    public void SetEquipment2(EquipmentAttrWrapper equipWrapper)
    {
        this.equip = equipWrapper;
    }

    /// <summary>
    /// Each source is read for every attribute, and the switch then chooses which parts count. Tech
    /// and equipment values act as fractions of basicVal in the multiplied terms. For example,
    /// Agility with basic 100, spec 5, tech 0.1 and equip 0.05 gives 100 + 5 + 100 × 0.15 = 120. In
    /// the other cases, such as CritProb or the damage reductions, the values are simply added.
    /// </summary>
    public float GetAttr(PlaneAttrType attrType)
    {
        // 1.飞机的基础属性
        float basicVal = PlaneAttrMgr.Inst.GetBasicAttr(attrType);

        float specVal = 0; // 飞机特有属性.
        specVal = this.specAttr.GetSpecAttr(attrType);

        float techVal = this.GetTechVal(attrType);
        float equipVal = this.GetEquipVal(attrType);
        float weaponVal = this.GetWeaponVal(attrType);
        float premiumVal = this.GetPremiumVal(attrType);

        float levelAddAttr = GetLevelAddAttr(attrType);


        float value = 0;
        // Weapon, premium and level parts only show up in the cases that use them. An attribute
        // whose source is not in a case adds nothing from that source, even if the source holds a
        // value.
        switch (attrType)
        {
            case PlaneAttrType.Agility:
                value = basicVal + specVal + basicVal * (techVal + equipVal);
                break;
            case PlaneAttrType.Armor:
                value = basicVal + specVal + basicVal * (techVal + equipVal) + levelAddAttr;
                break;
            case PlaneAttrType.MDmg:
                // Premium here is a fraction of basicVal, while weaponVal and levelAddAttr are
                // added as flat numbers. CDmg uses the same shape.
                value = basicVal + specVal + basicVal * (techVal + equipVal) + weaponVal + basicVal * premiumVal + levelAddAttr;
                break;
            case PlaneAttrType.MReloadSpd:
                value = basicVal + specVal + basicVal * techVal + weaponVal + basicVal * premiumVal;
                break;
            case PlaneAttrType.MLockRng:
                value = basicVal + specVal + weaponVal;
                break;
            case PlaneAttrType.MLockSpd:
                value = basicVal + specVal + basicVal * techVal;
                break;
            case PlaneAttrType.CritProb:
                value = basicVal + specVal + techVal + equipVal;
                break;
            case PlaneAttrType.MTraceAbility:
                value = basicVal + specVal + basicVal * techVal + weaponVal;
                break;
            case PlaneAttrType.MSpd:
                value = basicVal + specVal + weaponVal;
                break;
            case PlaneAttrType.MAcc:
                value = basicVal + weaponVal;
                break;
            case PlaneAttrType.MTraceAngMax:
                value = basicVal + weaponVal;
                break;
            case PlaneAttrType.MElecDmg:
                value = basicVal + weaponVal;
                break;
            case PlaneAttrType.MPrecision:
                value = basicVal;
                break;
            case PlaneAttrType.CDmg:
                value = basicVal + specVal + basicVal * (techVal + equipVal) + weaponVal + basicVal * premiumVal + levelAddAttr;
                break;
            case PlaneAttrType.CHotThreshold:
                value = basicVal + specVal + basicVal * techVal + weaponVal;
                break;
            case PlaneAttrType.CColdSpd:
                value = basicVal + specVal + basicVal * techVal + weaponVal;
                break;
            case PlaneAttrType.CFireRng:
                value = basicVal + specVal + weaponVal;
                break;
            case PlaneAttrType.CPrecision:
                value = basicVal + specVal + weaponVal;
                break;
            case PlaneAttrType.CSpd:
                value = basicVal + specVal;
                break;
            case PlaneAttrType.CPierceDmg:
                value = basicVal + weaponVal;
                break;
            case PlaneAttrType.Speed:
                value = basicVal + specVal + basicVal * (techVal + equipVal);
                break;
            case PlaneAttrType.Acc:
                value = basicVal + specVal + basicVal * techVal;
                break;
            case PlaneAttrType.Energy:
                value = basicVal + specVal + basicVal * (techVal + equipVal);
                break;
            case PlaneAttrType.EnergyRec:
                value = basicVal + specVal + basicVal * (techVal + premiumVal);
                break;
            case PlaneAttrType.eMTraceAbilityRdc:
                value = basicVal + specVal + techVal + equipVal;
                break;
            case PlaneAttrType.DodgeMotionSpd:
                value = basicVal + specVal + basicVal * (techVal + equipVal);
                break;
            case PlaneAttrType.CDmgRdc:
                value = basicVal + specVal + techVal + equipVal;
                break;
            case PlaneAttrType.MDmgRdc:
                value = basicVal + specVal + techVal + equipVal + premiumVal;
                break;
            case PlaneAttrType.eMLockRngRdc:
                value = basicVal + specVal + techVal + equipVal;
                break;
            case PlaneAttrType.eMLockSpdRdc:
                value = basicVal + specVal + techVal;
                break;
            // ArmorRec ignores the base value and only takes the premium affect, so it is 0 unless
            // the Armor premium is active.
            case PlaneAttrType.ArmorRec:
                value = premiumVal;
                break;
            case PlaneAttrType.CFreq:
                value = basicVal;
                break;
            case PlaneAttrType.LowEnergy_EnergyRec:
                value = basicVal + techVal;
                break;
            case PlaneAttrType.HighEnergy_DmgRdc:
                value = basicVal + techVal;
                break;
            case PlaneAttrType.Aero_DmgRdc:
                value = basicVal + techVal;
                break;
            case PlaneAttrType.LowArmor_DmgRdc:
                value = basicVal + techVal;
                break;
            case PlaneAttrType.HightEnergy_Atk:
                value = basicVal + techVal;
                break;
            case PlaneAttrType.HighArmor_EnergyRec:
                value = basicVal + techVal;
                break;
            // A type with no case falls back to the base value alone and logs an error, so adding
            // a new attribute type needs a case here.
            default:
                value = basicVal;
                MyDebug.Debug.LogError(attrType + " 属性计算错误");
                break;
        }

        return value;
    }

    /// <summary>
    /// Returns 0 when no tech is set. An attribute missing from planeAttrToTech is looked up as
    /// TechPropertyType.NULL.
    /// </summary>
    private float GetTechVal(PlaneAttrType attrType)
    {
        float value = 0;
        if (this.tech == null)
        {
            return value;
        }

        TechPropertyType techPpType = TechPropertyType.NULL;
        // TryGetValue writes the default value on a miss; the explicit NULL keeps the lookup key
        // clear no matter what that default is.
        if (!planeAttrToTech.TryGetValue(attrType, out techPpType))
        {
            techPpType = TechPropertyType.NULL;
        }

        value = this.tech.GetAttrOrDefault(techPpType);
        return value;
    }

    /// <summary>
    /// Returns 0 when no equipment is set, and looks up EquipmentEffect.NULL for attributes with no
    /// equipment mapping.
    /// </summary>
    public float GetEquipVal(PlaneAttrType attrType)
    {
        float value = 0;

        if (this.equip == null)
        {
            return value;
        }

        EquipmentEffect effectType = EquipmentEffect.NULL;
        if (!planeAttrToEquipment.TryGetValue(attrType, out effectType))
        {
            effectType = EquipmentEffect.NULL;
        }

        value = this.equip.GetEquipmentAttrValue(effectType);
        return value;
    }

    /// <summary>
    /// Searches planeAttrToWeapon backwards by value and returns the first key found, or
    /// PlaneAttrType.None if the weapon type is not in the map.
    /// </summary>
    public static PlaneAttrType WeaponPropertyTypeToPlaneAttrType(WeaponPropertyType wpType)
    {
        PlaneAttrType retType = PlaneAttrType.None;
        foreach (var kv in planeAttrToWeapon)
        {
            if (kv.Value == wpType)
            {
                retType = kv.Key;
                break;
            }
        }
        return retType;
    }

    /// <summary>
    /// Returns 0 when no weapon is set. Attributes with no weapon mapping are read as
    /// WeaponPropertyType.NULL.
    /// </summary>
    private float GetWeaponVal(PlaneAttrType attrType)
    {
        float value = 0;
        if (this.weaponProp == null)
        {
            return value;
        }

        WeaponPropertyType wpPprType = WeaponPropertyType.NULL;
        if (!planeAttrToWeapon.TryGetValue(attrType, out wpPprType))
        {
            wpPprType = WeaponPropertyType.NULL;
        }

        // Electric damage and piercing damage come from the weapon's extra attributes as objects,
        // so they are converted to float; all other types use GetAttrValue directly.
        if (wpPprType == WeaponPropertyType.MElecDmg || wpPprType == WeaponPropertyType.CPierceDmg)
        {
            value = System.Convert.ToSingle(this.weaponProp.GetExtraAttrValue(wpPprType).value);
        }
        else
        {
            value = this.weaponProp.GetAttrValue(wpPprType);
        }


        return value;
    }

    public void SetPremium(PremiumSnapshot premiumSnapshot)
    {
        this.premium = premiumSnapshot;
    }

    /// <summary>
    /// A bonus applies only when its flag is set in the snapshot and PremiumDataMgr has data for
    /// that premium type. The value returned is that premium's affect, otherwise 0.
    /// </summary>
    private float GetPremiumVal(PlaneAttrType attrType)
    {
        float premiumVal = 0;
        if (premium == null)
        {
            return premiumVal;
        }

        switch (attrType)
        {
            // Missile and cannon damage share the single Attack premium, so both get the same
            // affect value.
            case PlaneAttrType.MDmg:
            case PlaneAttrType.CDmg:
                {
                    if (premium.Attack)
                    {
                        Premium p = PremiumDataMgr.Inst.GetPremium(PremiumType.Attack);
                        if (p != null)
                            premiumVal = p.affect;
                    }
                    break;
                }
            case PlaneAttrType.ArmorRec:
                {
                    if (premium.Armor)
                    {
                        Premium p = PremiumDataMgr.Inst.GetPremium(PremiumType.Armor);
                        if (p != null)
                            premiumVal = p.affect;
                    }
                    break;
                }
            case PlaneAttrType.MReloadSpd:
                {
                    if (premium.MissileReload)
                    {
                        Premium p = PremiumDataMgr.Inst.GetPremium(PremiumType.MissileReload);
                        if (p != null)
                            premiumVal = p.affect;
                    }
                    break;
                }
            case PlaneAttrType.EnergyRec:
                {
                    if (premium.EnergyRecover)
                    {
                        Premium p = PremiumDataMgr.Inst.GetPremium(PremiumType.EnergyRecover);
                        if (p != null)
                            premiumVal = p.affect;
                    }
                    break;
                }
            case PlaneAttrType.MDmgRdc:
                {
                    if (premium.DamageReduce)
                    {
                        Premium p = PremiumDataMgr.Inst.GetPremium(PremiumType.DamageReduce);
                        if (p != null)
                            premiumVal = p.affect;
                    }
                    break;
                }
            default:
                premiumVal = 0;
                break;
        }
        return premiumVal;
    }

    /// <summary>
    /// Replaces the recorded level; the new value is used on the next GetAttr for Armor, MDmg and
    /// CDmg.
    /// </summary>
    public void SetPlaneLevel(int level)
    {
        this.planeLevel = level;
    }

    /// <summary>
    /// Only Armor, CDmg and MDmg get a level bonus. It is the total that PlaneUpgradeDataMgr gives
    /// for the plane's category up to the current level; every other type gets 0.
    /// </summary>
    private float GetLevelAddAttr(PlaneAttrType attrType)
    {
        float levelAddAttr = 0f;

        switch (attrType)
        {
            case PlaneAttrType.Armor:
            case PlaneAttrType.CDmg:
            case PlaneAttrType.MDmg:
                levelAddAttr = PlaneUpgradeDataMgr.Inst.GetTotalAddAttr(this.planeCategory, attrType, this.planeLevel);
                break;
            default:
                levelAddAttr = 0;
                break;
        }
        return levelAddAttr;
    }

}

/// <summary>
/// Holds one plane code and that plane's extra attribute values, which are added on top of the
/// shared base values.
/// </summary>
public class PlaneSpecAttr
{
    private string planeCode;
    //key是PlaneAttrConfig.PlaneAttrType
    private Dictionary<PlaneAttrType, float> specAttrDic = new Dictionary<PlaneAttrType, float>();
    /// <summary>
    /// Keeps the dictionary it is given instead of copying it, so changes to that dictionary also
    /// show up here.
    /// </summary>
    public PlaneSpecAttr(string planeCode, Dictionary<PlaneAttrType, float> specAttrDic)
    {
        this.planeCode = planeCode;
        this.specAttrDic = specAttrDic;
    }

    /// <summary>
    /// 飞机代号
    /// </summary>
    public string PlaneCode
    {
        get
        {
            return this.planeCode;
        }
    }

    /// <summary>
    /// 飞机特有属性
    /// </summary>
    public Dictionary<PlaneAttrType, float> SpecAttr
    {
        get
        {
            return this.specAttrDic;
        }
    }

    /// <summary>
    /// 获取飞机对应属性值,如果没有,则返回0
    /// </summary>
    /// <param name="attrType"></param>
    /// <returns></returns>
    public float GetSpecAttr(PlaneAttrType attrType)
    {
        float  value = 0;
        // On a miss TryGetValue resets value to 0, which is why an absent attribute gives 0.
        this.specAttrDic.TryGetValue(attrType, out value);
        return value;
    }


    /// <summary>
    /// 获取飞机综合属性值
    /// </summary>
    /// <param name="attrType"></param>
    /// <returns></returns>
    public float GetCombineAttr(PlaneAttrType attrType)
    {
        float specAttr = this.GetSpecAttr(attrType);
        float basicAttr = PlaneAttrMgr.Inst.GetBasicAttr(attrType);
        return specAttr + basicAttr;
    }
}

/// <summary>
/// Loads three config files: the extra values of each plane, the base values shared by all planes,
/// and a min~max range for each attribute.
/// </summary>
public class PlaneAttrMgr : DataMgrSingleton<PlaneAttrMgr>
{
    private Dictionary<PlaneAttrType, float> basicAttrDic = new Dictionary<PlaneAttrType, float>();
    //属性类型 -  取值范围
    private Dictionary<PlaneAttrType, Vector2> attrRefDic = new Dictionary<PlaneAttrType, Vector2>();
    //战机代号 -  特有属性
    private Dictionary<string, PlaneSpecAttr> specAttrDic = new Dictionary<string, PlaneSpecAttr>();

    public PlaneAttrMgr() { }

    /// <summary>
    /// Each loader clears its own dictionary first, so calling this again reloads everything
    /// instead of adding to it.
    /// </summary>
    protected override void LoadConfig()
    {
        this.LoadPlaneSpecAttr();
        this.LoadBasicAttr();
        this.LoadAttrRef();
    }

    /// <summary>
    /// Reads a JSON object of plane codes, each holding attribute-name to value pairs. If an
    /// attribute name or number fails to parse, the exception is logged and loading stops, keeping
    /// only the planes stored before that point.
    /// </summary>
    private void LoadPlaneSpecAttr()
    {
        this.specAttrDic.Clear();
        try
        {
            string planeInfoText = ConfigDataHelper.ReadFileContent("planeSpecAttr");

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(planeInfoText) as Dictionary<string, object>;
            if (null == dic)
            {
                MyDebug.Debug.LogError("数据错误");
                return;
            }

            foreach (var kv in dic)
            {
                string planceCode = kv.Key;
                Dictionary<string, object> specAttrs = kv.Value as Dictionary<string, object>;
                // A plane entry that is not a JSON object is skipped quietly.
                if (specAttrs == null)
                {
                    continue;
                }

                //这里把属性和值转为强类型的
                Dictionary<PlaneAttrType, float> specAttrInnerDic = new Dictionary<PlaneAttrType, float>();
                foreach (var pair in specAttrs)
                {
                    // Enum.Parse throws on a name that PlaneAttrType does not define, which sends
                    // control to the catch.
                    PlaneAttrType attrType = (PlaneAttrType)System.Enum.Parse(typeof(PlaneAttrType), pair.Key);
                    float val = float.Parse(pair.Value.ToString());
                    specAttrInnerDic[attrType] = val;
                }

                PlaneSpecAttr planeAttr = new PlaneSpecAttr(planceCode, specAttrInnerDic);
                specAttrDic[planceCode] = planeAttr;
            }

        }
        catch (System.Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    /// <summary>
    /// Each value is a string of two numbers split on '~'. For example, "0.5~2" becomes
    /// Vector2(0.5, 2), with x as the first number and y as the second, both parsed with the
    /// invariant culture.
    /// </summary>
    private void LoadAttrRef()
    {
        this.attrRefDic.Clear();
        string attrRefText = ConfigDataHelper.ReadFileContent("planeAttrRef");

        try
        {
            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(attrRefText) as Dictionary<string, object>;
            if (null == dic)
            {
                MyDebug.Debug.LogError("数据错误");
                return;
            }

            foreach (var kv in dic)
            {
                PlaneAttrType attrType = (PlaneAttrType)System.Enum.Parse(typeof(PlaneAttrType), kv.Key);
                string[] refs = kv.Value.ToString().Split(new char[] { '~' });
                Vector2 v = new Vector2(float.Parse(refs[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(refs[1], System.Globalization.CultureInfo.InvariantCulture));
                this.attrRefDic[attrType] = v;
            }

        }
        catch (System.Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    /// <summary>
    /// Reads a flat JSON object of attribute name to number; these base values are shared by every
    /// plane.
    /// </summary>
    private void LoadBasicAttr()
    {
        this.basicAttrDic.Clear();
        try
        {
            string basicAttrText = ConfigDataHelper.ReadFileContent("planeBasicAttr");

            Dictionary<string, object> dic = MiniJSON.Json.Deserialize(basicAttrText) as Dictionary<string, object>;
            if (null == dic)
            {
                MyDebug.Debug.LogError("数据错误");
                return;
            }

            foreach (var kv in dic)
            {
                PlaneAttrType attrType = (PlaneAttrType)System.Enum.Parse(typeof(PlaneAttrType), kv.Key);
                float val = float.Parse(kv.Value.ToString());
                this.basicAttrDic[attrType] = val;
            }

        }
        catch (System.Exception e)
        {
            MyDebug.Debug.LogError(e);
        }
    }

    /// <summary>
    /// Attributes that are not in the base config count as 0 in every formula.
    /// </summary>
    public float GetBasicAttr(PlaneAttrType attrType)
    {
        float  value = 0;
        if (!this.basicAttrDic.TryGetValue(attrType, out value))
        {
            value = 0;
        }
        return value;
    }

    /// <summary>
    /// Returns Vector2.zero when an attribute has no configured range.
    /// </summary>
    public Vector2 GetAttrRef(PlaneAttrType attrType)
    {
        Vector2 value = Vector2.zero;
        if (!this.attrRefDic.TryGetValue(attrType, out value))
        {
            value = Vector2.zero;
        }
        return value;
    }

    /// <summary>
    /// 不同型号战机的特有属性
    /// </summary>
    /// <param name="planeCode"></param>
    /// <returns></returns>
    public PlaneSpecAttr GetSpecAttr(string planeCode)
    {
        PlaneSpecAttr specAttr = null;

        if (!this.specAttrDic.TryGetValue(planeCode, out specAttr))
        {
            MyDebug.Debug.LogError(planeCode + " 属性配置错误,尝试使用: C01 ");
            planeCode = "C01";

            this.specAttrDic.TryGetValue(planeCode, out specAttr);
            // If "C01" is missing too, an empty entry is created and cached under "C01", so its
            // attribute values all read as 0 and the next fallback finds it without creating a new
            // one.
            if (null == specAttr)
            {
                specAttr = new PlaneSpecAttr(planeCode, new Dictionary<PlaneAttrType, float>());
                specAttrDic[planeCode] = specAttr;
            }
        }
        return specAttr;
    }

}
