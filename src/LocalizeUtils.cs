/*
 * Maps game identifiers and enum values to display text. Each method builds a lookup key, usually
 * a fixed prefix followed by a code or an enum member's name. It passes that key to GetValue on
 * the LanguageManager instance reached through MonoBehaviourSingleton. Each method is a single
 * stateless lookup, so they can be called in any order once that instance exists. A few methods
 * add logic around the key: empty-input guards, fixed branches on pack names and base positions, a
 * level threshold for boss names, and a team check for sub-page titles.
 */
using UnityEngine;

public static class LocalizeUtils
{
    #region Plane

    public static string GetPlaneName(string planeCode)
    {
        // A null or empty code returns an empty string instead of looking up the bare prefix key
        // "planeName_".
        if (string.IsNullOrEmpty(planeCode)) return string.Empty;
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("planeName_"+planeCode);
    }

    public static string GetPlaneShortName(string planeCode)
    {
        if (string.IsNullOrEmpty(planeCode)) return string.Empty;
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("planeNameShort_" + planeCode);
    }
    
    public static string GetPlaneFullName( string planeCode )
    {
        // Joins the short name and the name with one space. For a null or empty code both halves
        // are empty, so the result is a single space rather than an empty string.
        return  GetPlaneShortName(planeCode) + " " + GetPlaneName(planeCode) ;
    }

    public static string GetPlaneIntro( string planeCode )
    {
        // There is no empty check here, so a null code is concatenated as an empty string and the
        // key becomes "planeIntro_".
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("planeIntro_" + planeCode);
    }

    public static string GetPlaneAttrName( PlaneAttrType attrType )
    {
        // Concatenating an enum with a string uses its ToString, so a member named X gives the key
        // "attr_X". A value with no named member gives its number instead; the other enum-keyed
        // methods below build keys the same way.
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("attr_"+attrType);
    }

    public static string GetPlaneNature( PlaneNature pNature )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("pNature_"+pNature);
    }

    #endregion

    #region Equipment

    public static string GetEquipType(EquipmentType _eType)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("equipType_" + _eType);
    }

    public static string GetEquipName(string equipCode)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("equipName_" + equipCode);
    }

    #endregion

    #region Tech

    public static string GetTechName(string cfgName)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("techName_" + cfgName);
    }

    #endregion

    #region Weapon

    public static string GetWeaponName( string _weaponCode )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("wpName_" + _weaponCode);
    }

    public static string GetWeaponPropertyName(WeaponPropertyType pType)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("wpPro_"+pType);
    }

    #endregion

    #region Tutorial

    public static string GetTutorialHint(TutorialHint tHint)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("tHint_" + tHint);
    }

    #endregion

    #region IAP
    public static string GetIAPName(string packName)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("IAP_" + packName);
    }

    public static string GetPushPackTip(string packName)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PushPackTip_" + packName);
    }

    #endregion

    #region Achievements

    public static string GetAchievementName(AchievementUnlockType type)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AchievementName_" + type);
    }

    public static string GetAchievementDesc(AchievementUnlockType type, params object[] values)
    {
        // The extra values are passed through to the GetValue overload that takes arguments,
        // together with the key built from the enum member name.
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AchievementDesc_" + type, values);
    }

    #endregion

    #region Premium

    public static string GetPremiumName(PremiumType _type)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PremiumName_" + _type);
    }

    public static string GetPremiumDesc(PremiumType _type)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("PremiumDesc_" + _type);
    }

    #endregion

    #region MilitaryRank
    public static string GetMilitaryRank(string rank)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Rank_" + rank);
    }

    public static string GetMilitaryRank(int rank)
    {
        // Rank 0 returns an empty string without a lookup. Any other number, negative ones
        // included, is looked up as "Rank_" plus its decimal text, e.g. 3 gives "Rank_3".
        if (rank == 0) return string.Empty;
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Rank_" + rank);
    }
    #endregion

    #region EnemyPlane

    public static string GetEnemyPlaneName(string _planeCode)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ENEMY_" + _planeCode);
    }

    #endregion

    #region ExchangeGold

    public static  string GetExchangeGoldName(string id)
    {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Gold_" + id);
    }
    #endregion

    #region SpecialPack

    public static string GetSpecialPackCategory(string packName)
    {
        // Pack names "5" and "8" both resolve to the "AirClass" key. Any name other than "5" to
        // "8", null included, gives an empty string.
        if (packName == "5")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AirClass");
        }
        else if (packName == "6")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ArmyClass");
        }
        else if (packName == "7")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("NavyClass");
        }
        else if (packName == "8")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("AirClass");
        }

        return string.Empty;
    }

    public static string GetSpecialPackShortName(string packName)
    {
        // These labels are literal strings returned as they are, not language-table keys, so they
        // read the same in every language. They cover the same four pack names as
        // GetSpecialPackCategory.
        if (packName == "5")
        {
            return "PLAAF-A";
        }
        else if (packName == "6")
        {
            return "PLAAF-B";
        }
        else if (packName == "7")
        {
            return "PLANAF";
        }
        else if (packName == "8")
        {
            return "USAF-A";
        }

        return string.Empty;
    }

    #endregion

    #region Equipment

    public static string GetEquipmentNature(EquipmentNature nature)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipNature_" + nature);
    }

    public static string GetEquipmentName(EquipmentRecordIndexDetail detail)
    {
        // The key has no prefix: it is the equipment type's text, an underscore, then the level,
        // so a type printed as T at level 3 gives "T_3".
        string ret = MonoBehaviourSingleton<LanguageManager>.inst.GetValue(detail.equipType + "_" + detail.level);

        // Any nature other than ENone is appended in parentheses using GetEquipmentNature, with no
        // space before the bracket, e.g. "name(nature)".
        if (detail.nature != EquipmentNature.ENone)
        {
            ret = ret + "(" + GetEquipmentNature(detail.nature) + ")";
        }

        return ret;
    }

    public static string GetEquipmentEffect( EquipmentEffect effect )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipEff_" + effect);
    }

    public static string GetTechPropertyType(TechPropertyType tpType)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("techPara_" + tpType);
    }

    #endregion

    #region GameMode

    public static string GetGameModeName(GameModes gameMode)
    {
        // The enum member name itself is the key, with no prefix. GetGameModeInfo below appends
        // "_Info" to the same name.
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue(gameMode.ToString());
    }

    public static string GetGameModeInfo(GameModes gameMode,params object[] values)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue(gameMode.ToString() + "_Info", values);
    }

    #endregion

    #region Sortie

    /// <summary>
    /// 获取精英boss名
    /// </summary>
    public static string GetBossName( int bossLev )
    {
        // Every level under 100 shares the generic "BossName_Gen" entry. From 100 up each level
        // has its own key, e.g. 120 gives "BossName_120".
        if( bossLev < 100)
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BossName_Gen");
        else
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BossName_" + bossLev);
    }

    /// <summary>
    /// 获取升级的恭喜描述
    /// </summary>
    public static string GetUpgradeCongratulation( int curLevel )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("UpgradeCongratulation_"+ curLevel);
    }


    /// <summary>
    /// 获取开启boss的描述
    /// </summary>
    public static string GetOpenBossTxt(int bossMissionLevel)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("OpenBoss_" + bossMissionLevel);
    }

    #endregion

    #region ResourceBase

    public static string GetResourceBaseName(string posId)
    {
        // Only "bx1", "bx2" and "bx3" are matched; every other posId, null included, falls through
        // to the Gold entry. GetResourceBaseHint below uses the same mapping with
        // "ResourceBaseHint_" keys.
        if (posId == "bx1")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBase_Com");
        }
        else if (posId == "bx2")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBase_Mat");
        }
        else if (posId == "bx3")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBase_Rare");
        }
        else
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBase_Gold");
        }
    }

    public static string GetResourceBaseHint(string posId)
    {
        if (posId == "bx1")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBaseHint_Com");
        }
        else if (posId == "bx2")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBaseHint_Mat");
        }
        else if (posId == "bx3")
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBaseHint_Rare");
        }
        else
        {
            return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ResourceBaseHint_Gold");
        }
    }

    #endregion

    #region  PrototypeModule


    public static string GetPrototypeModuleName(CostType pmType)
    {
        // Prototype module and parts lookups both delegate to the cost-type helpers. The same
        // CostType therefore shares one "CostName_"/"CostDesc_" entry across all three naming
        // families.
        return GetCostTypeName(pmType);
    }

    public static string GetPrototypeModuleDesc(CostType pmType)
    {
        return GetCostTypeDesc(pmType);
    }


    public static string GetPartsName(CostType pmType)
    {
        return GetCostTypeName(pmType);
    }

    public static string GetPartsDesc(CostType pmType)
    {
        return GetCostTypeDesc(pmType);
    }

    public static string GetCostTypeName(CostType costType)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CostName_" + costType);
    }

    public static string GetCostTypeDesc(CostType costType)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CostDesc_" + costType);
    }

    #endregion

    #region SubPage

    public static string GetSubPageTitle(string subPageName)
    {
        // When TeamManager reports IsInTeam as false, the EditTeam page shows the CreateTeam title
        // instead. This reads the TeamManager singleton on each call.
        if (subPageName == "EditTeam" && !MonoSingleton<TeamManager>.inst.IsInTeam)
            subPageName = "CreateTeam";

        // The page name is the key's prefix, e.g. "CreateTeam" looks up "CreateTeam_Title".
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue(subPageName + "_Title");
    }

    #endregion

    #region UpgradeRewardMsg

    public static string GetUpgradeRewardMsg(string version)
    {
        // The version string is a prefix, not a suffix, of the key: a version V looks up
        // "V_UpgradeRewardMsg".
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue(version  + "_UpgradeRewardMsg");
    }

    #endregion
}
