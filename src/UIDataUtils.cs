/*
 * Maps game data such as currencies, parts, boosts, equipment, weapons, planes, chests and
 * festivals to UI sprite names, resource paths, colors and localized strings. Most methods either
 * join a fixed prefix to an id or enum name, or look the key up in one of the private static
 * tables, falling back to an empty string, a default sprite or an error log when nothing matches.
 * Some methods read game singletons: the config manager for grayscale display, the plane and
 * weapon data managers, and LanguageManager for text keys. It also holds RGB-to-Color conversion,
 * float formatting, a key/value Hashtable builder for tween arguments and a parser that turns
 * chest contents into SupplyBoxObject entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UIDataUtils
{
	/// <summary>
	/// Sprite names for button backgrounds, in blue, gray, green, orange and red styles with small
	/// and extra-small sizes.
	/// </summary>
	public const string BTN_Blue = "H_BTN_Blue";
	public const string BTN_Gray = "H_BTN_Gray";
	public const string BTN_Green = "H_BTN_Green";
    public const string BTN_Green_S = "H_BTN_Green_S";
    public const string BTN_Green_XS = "H_BTN_Green_XS";
    public const string BTN_Orange = "H_BTN_Orange_S";
	public const string BTN_Orange_S = "H_BTN_Orange_S";
	public const string BTN_Red = "H_BTN_Red";
	public const string BTN_Red_S = "H_BTN_Red_S";
    public const string BTN_Gray_S = "H_BTN_Gray_S";
    public const string BTN_Gray_XS = "H_BTN_Gray_XS";

    /// <summary>
    /// Row backgrounds for lists; GetItemBKGSprite alternates the first two by row index, and the
    /// third marks the player's own row.
    /// </summary>
    public const string Item_BKG_Odd       = "ClickableItem2";
	public const string Item_BKG_Even      = "ClickableItem";
	public const string Item_BKG_My        = "ClickableItem_Me";

	/// <summary>
	/// Tab background sprite names; GetEquipmentBgSprite2 picks Tab_5, Tab_4 or Tab_2 by equipment
	/// level.
	/// </summary>
	public const string Tab_1              = "Tab_Bg_1";
	public const string Tab_2              = "Tab_Bg_2";
	public const string Tab_3              = "Tab_Bg_3";
	public const string Tab_4              = "Tab_Bg_4";
	public const string Tab_5              = "Tab_Bg_5";
	public const string Tab_6              = "Tab_Bg_6";
	public const string Tab_7              = "Tab_Bg_7";
	public const string Tab_8              = "Tab_Bg_8";
	public const string Tab_9              = "Tab_Bg_9";
	public const string Tab_Gray           = "Tab_Bg";
	public const string Tab_Bottom_Bar     = "Tab_Bottom_Bar";

	/// <summary>
	/// Equipment card backgrounds chosen by GetEquipmentBgSprite1, where level 2 uses the third
	/// sprite and level 3 and above uses the second.
	/// </summary>
	public const string Equipment_BGK_1    = "Bg_equipment1";
	public const string Equipment_BGK_2    = "Bg_equipment2";
	public const string Equipment_BGK_3    = "Bg_equipment3";
	public const string Equipment_BGK_4    = "Bg_equipment4";

	public const string Chat_BKG_Me        = "Bar_Talk_Me";
	public const string Chat_BKG_Other     = "Bar_Talk_Other";
	public const string Chat_BKG_Red       = "Bar_Talk_Red";
	public const string Chat_BKG_Blue      = "Bar_Talk_Blue";
	public const string Chat_BKG_Green     = "Bar_Talk_Green";

	public const string Glow_White         = "Glow_White";
	public const string Glow_Gray          = "Glow_Gray";

	public const string PlaneCAD_BG_1      = "lan_tu_1";
	public const string PlaneCAD_BG_2      = "lan_tu_2";

	public const string Supply_Large       = "SupplyBox_Large";
	public const string Supply_Super       = "SupplyBox_Super";
	public const string Supply_Top         = "SupplyBox_Top";
	public const string Supply_Limited     = "Supply_Crate_Limited";

    /// <summary>
    /// Sprite names for the first three leaderboard places.
    /// </summary>
    public const string NO_1               = "No.1";
    public const string NO_2               = "No.2";
    public const string NO_3               = "No.3";

    public const string Bottom_Level_Deepblue = "Bottom_Level_Deepblue";
    public const string Bottom_Level_Lightblue = "Bottom_Level_Lightblue";
    public const string Bottom_Level_Purple = "Bottom_Level_Purple";
    public const string Bottom_Level_Yellow = "Bottom_Level_Yellow";

    /// <summary>
    /// EmptySprite is the fallback returned by the nature icon lookups and GetFreeChestRewardIcon
    /// when no case matches.
    /// </summary>
    public const string EmptySprite        = "Empty";
    public const string PremiumIcon        = "Right_Icon_Props";


    /// <summary>
    /// 随机用html颜色
    /// <link>https://www.w3schools.com/colors/colors_picker.asp</link>
    /// S-Class: FF99FF
    /// A-Class: FFCC66
    /// B-Class: 99CCFF
    /// 排序：S>A>B
    /// </summary>

    public static readonly float CX                = 0.00392f;

	/// <summary>
	/// Opaque black, returned by COLOR_GRAYSCALE only while the grayscale display option is on.
	/// </summary>
	private static readonly Color __COLOR_GRAYSCALE = new Color( 0 ,  0 ,  0 , 1.0f );

	/// <summary>
	/// Static readonly fields initialize in textual order, so CX must stay declared above these
	/// colors; otherwise ConvertColor would multiply by 0 and give black. Example: (250, 90, 50)
	/// becomes roughly (0.98, 0.353, 0.196) with alpha 0.9996.
	/// </summary>
	public  static readonly Color RED_TXT_COLOR    = ConvertColor( 250 , 090 , 050 );
	public  static readonly Color GREEN_TXT_COLOR  = ConvertColor( 128 , 255 , 000 );
	public  static readonly Color WHITE_TXT_COLOR  = ConvertColor( 255 , 255 , 255 );

	/// <summary>
	/// Re-evaluated on every read, so a change to the grayscale setting takes effect without any
	/// cache to reset: black when DisplayGrayscale is set, white otherwise.
	/// </summary>
	public  static Color COLOR_GRAYSCALE
	{
		get
		{
			// Reads the config manager singleton, which must be loaded before this property is
			// first used.
			return DataMgrSingleton<GameEtcCfgMgr>.Inst.DisplayGrayscale
				? __COLOR_GRAYSCALE
				: Color.white;
		}
	}

	//resource
	private static  Dictionary<string , string> resourceIconDic      = new Dictionary<string , string>
	{
		{ "gold"   , "Icon_Gold"                 } ,
		{ "diamond", "Icon_Diamond"              } ,
		{ "A1"     , "Parts_A_01"                } ,
		{ "A2"     , "Parts_A_02"                } ,
		{ "A3"     , "Parts_A_03"                } ,
		{ "B1"     , "Parts_B_01"                } ,
		{ "B2"     , "Parts_B_02"                } ,
		{ "B3"     , "Parts_B_03"                } ,
		{ "C1"     , "Parts_C_01"                } ,
		{ "C2"     , "Parts_C_02"                } ,
		{ "C3"     , "Parts_C_03"                } ,
		{ "D1"     , "Parts_D_01"                } ,
		{ "D2"     , "Parts_D_02"                } ,
		{ "D3"     , "Parts_D_03"                } ,
		{ "AX"     , "Mysterious_Material"       } ,
		{ "T1"     , "Icon_Chip"                 } ,
		{ "P1"     , "PM1_ECU"                   } ,
		{ "P2"     , "PM2_Super_CPU"             } ,
		{ "P3"     , "PM3_Screw"                 } ,
		{ "P4"     , "PM4_Optical_Fiber"         } ,
		{ "P5"     , "PM5_Fireware"              } ,
		{ "P6"     , "PM6_Super_Motor"           } ,
		{ "TaskScore" , "Icon_MissionPoints" }
	};

	/// <summary>
	/// Small-icon names for the same resource codes as resourceIconDic; the two tables must keep
	/// matching keys so that GetCostSprite and GetCostSmallSprite cover the same codes. "diamond"
	/// uses the same sprite in both.
	/// </summary>
	private static  Dictionary<string , string> resourceIconDicSmall = new Dictionary<string , string>
	{
		{ "gold"   , "Small_Icon_Gold"           } ,
		{ "diamond", "Icon_Diamond"              } ,
		{ "A1"     , "Small_Parts_A_01"          } ,
		{ "A2"     , "Small_Parts_A_02"          } ,
		{ "A3"     , "Small_Parts_A_03"          } ,
		{ "B1"     , "Small_Parts_B_01"          } ,
		{ "B2"     , "Small_Parts_B_02"          } ,
		{ "B3"     , "Small_Parts_B_03"          } ,
		{ "C1"     , "Small_Parts_C_01"          } ,
		{ "C2"     , "Small_Parts_C_02"          } ,
		{ "C3"     , "Small_Parts_C_03"          } ,
		{ "D1"     , "Small_Parts_D_01"          } ,
		{ "D2"     , "Small_Parts_D_02"          } ,
		{ "D3"     , "Small_Parts_D_03"          } ,
		{ "AX"     , "Small_Mysterious_Material" } ,
		{ "T1"     , "Small_Icon_chip"           } ,
		{ "P1"     , "Small_PM1_ECU"             } ,
		{ "P2"     , "Small_PM2_Super_CPU"       } ,
		{ "P3"     , "Small_PM3_Screw"           } ,
		{ "P4"     , "Small_PM4_Optical_Fiber"   } ,
		{ "P5"     , "Small_PM5_Fireware"        } ,
		{ "P6"     , "Small_PM6_Super_Motor"     } ,
		{ "TaskScore" , "Icon_MissionPoints_2" }
	};

    /// <summary>
    /// Boost id (1 to 7) to large boost icon name; public and mutable, so callers share and can
    /// change one instance.
    /// </summary>
    public static Dictionary<int , string> boostIconNamedic = new Dictionary<int , string>
    {
        { 1 , "Boost1_XP"                              } ,
        { 2 , "Boost2_Dold"                            } ,
        { 3 , "Boost3_attack"                          } ,
        { 4 , "Boost4_Armor"                           } ,
        { 5 , "Boost5_Reload"                          } ,
        { 6 , "Boost6_Energy"                          } ,
        { 7 , "Boost7_Damage_Reduction_vs_Missiles"    } ,
    };

    /// <summary>
    /// Small boost icons keyed by the same ids; GetPremiumSprite and GetPremiumSprite_Small both
    /// read this table.
    /// </summary>
    public static Dictionary<int , string> smallBoostIconNamedic = new Dictionary<int , string>
    {
        { 1 , "Boost1_XP_Small"                              } ,
        { 2 , "Boost2_Dold_Small"                            } ,
        { 3 , "Boost3_attack_Small"                          } ,
        { 4 , "Boost4_Armor_Small"                           } ,
        { 5 , "Boost5_Reload_Small"                          } ,
        { 6 , "Boost6_Energy_Small"                          } ,
        { 7 , "Boost7_Damage_Reduction_vs_Missiles_Small"    } ,
    };

    /// <summary>
    /// Full resource paths of the empty-slot sketch images; only engine, armor, radar and crane are
    /// present, so other types log an error in GetEquipmentSketchIconPath.
    /// </summary>
    private static Dictionary<EquipmentType , string> equipSketchIcon = new Dictionary<EquipmentType , string>
    {
        { EquipmentType.engine , "Texture/24_Equipment/Not_Installed_Engine" } ,
        { EquipmentType.armor  , "Texture/24_Equipment/Not_Installed_Armor" } ,
        { EquipmentType.radar  , "Texture/24_Equipment/Not_Installed_Radar" } ,
        { EquipmentType.crane  , "Texture/24_Equipment/Not_Installed_Crane" } ,
    };

    /// <summary>
    /// Keyed by "level_effectIdx" as built in GetCranePrefabName, e.g. level 2 with effect 3 gives
    /// "2_3" and prefab "DC1".
    /// </summary>
    private static Dictionary<string , string> cranePrefabDic = new Dictionary<string , string>
    {
        { "1_1" , "DC4" } ,
        { "1_2" , "DC6" } ,
        { "1_3" , "DC5" } ,
        { "2_1" , "DC3" } ,
        { "2_2" , "DC2" } ,
        { "2_3" , "DC1" } ,
        { "3_1" , "DC7" } ,
        { "3_2" , "DC8" } ,
        { "3_3" , "DC9" } ,
    };

    /// <summary>
    /// One icon per plane attribute; a type not listed here makes GetPlaneAttrIcon log an error and
    /// use the Armor icon.
    /// </summary>
    private static Dictionary<PlaneAttrType , string> planeAttrIconDic = new Dictionary<PlaneAttrType , string>
    {
        { PlaneAttrType.Agility         , "A1_T12_Agility" } ,
        { PlaneAttrType.Armor           , "A2_T1_Armor" } ,
        { PlaneAttrType.Speed           , "A3_T10_Speed" } ,
        { PlaneAttrType.Acc             , "A4_T11_Acceleration" } ,
        { PlaneAttrType.Energy          , "A5_T6_Energy" } ,
        { PlaneAttrType.MDmg            , "A6_T21_Missile_Damage" } ,
        { PlaneAttrType.CDmg            , "A7_T24_Cannon_Damage" } ,
        { PlaneAttrType.MLockRng        , "A8_Lock_Range" } ,
        { PlaneAttrType.MLockSpd        , "A9_T20_Lock_Speed" } ,
        { PlaneAttrType.MTraceAbility   , "A10_T22_Missile_Tacking" } ,
        { PlaneAttrType.CritProb        , "A11_T13_Critical_Strike" } ,
        { PlaneAttrType.CHotThreshold   , "A12_T25_Overheat_Threshold" } ,
        { PlaneAttrType.CColdSpd        , "A13_T26_Cannon_Cooldown" } ,
        { PlaneAttrType.CFireRng        , "A14_Cannon_Range" } ,
        { PlaneAttrType.CPrecision      , "A15_Cannon_Precision" } ,
        { PlaneAttrType.CSpd            , "A16_Cannoon_Speed" } ,
        { PlaneAttrType.MReloadSpd      , "A17_T23_Missile_Reload" } ,
        { PlaneAttrType.MSpd            , "A18_Missile_Speed" } ,
        { PlaneAttrType.EnergyRec       , "A19_T7_14_19_Energy_Regeneration" } ,
        { PlaneAttrType.eMTraceAbilityRdc, "A20_T3_Electric_Jaming" } ,
        { PlaneAttrType.DodgeMotionSpd  , "A21_T8_Maneuver_Speed" } ,
        { PlaneAttrType.CDmgRdc         , "A22_T4_Damage_Reduction_vs_Cannons" } ,
        { PlaneAttrType.MDmgRdc         , "A23_T5_Damage_Reduction_vs_Missiles" } ,
        { PlaneAttrType.eMLockRngRdc    , "A24_T2_Stealth_Rating" } ,
        { PlaneAttrType.eMLockSpdRdc    , "A25_T9_Evasion" } ,
    };

    /// <summary>
    /// Shared lookup for the resource tables: a missing key yields an empty string. A null key
    /// makes Dictionary.TryGetValue throw ArgumentNullException.
    /// </summary>
    private static string GetValueFromDic( string key , Dictionary<string , string> dic )
    {
        string value = string.Empty;

        if ( !dic.TryGetValue( key , out value ) )
            value = string.Empty;

        return value;
    }

    /// <summary>
    /// The limited box type and any other unlisted type log an error and return an empty string.
    /// </summary>
    public static string GetSupplyBoxSprite(SupplyBoxType boxType)
    {
        var resName = string.Empty;
        switch(boxType)
        {
            case SupplyBoxType.large:  resName = Supply_Large; break;
            case SupplyBoxType.top:    resName = Supply_Top;break;
            case SupplyBoxType.super:  resName = Supply_Super;break;
            default: MyDebug.Debug.LogError("this type of boxtype isnt exist!!! => " + boxType.ToString());break;
        }
        return resName;
    }

    /// <summary>
    /// S and S2 share "Icon_S"; any other category uses its enum name, e.g. A gives "Icon_A".
    /// </summary>
    public static string GetBlueprintCategoryIcon(PlaneCategory categ)
    {
        string name = string.Empty;

		if (categ == PlaneCategory.S || categ == PlaneCategory.S2)
			name = "Icon_S";
		else
			name = "Icon_" + categ;

		return name;
    }
    /// <summary>
    /// The three RGB triples are the S, A and B hex colors from the summary above, passed through
    /// ConvertColor; C and any other category stay white.
    /// </summary>
    public static Color GetBlueprintCategoryIconColor(PlaneCategory planeCate)
    {
        Color color = Color.white;

        switch (planeCate)
        {
            case PlaneCategory.B:
                color = UIDataUtils.ConvertColor(153 , 204 , 255); break;
            case PlaneCategory.A:
                color = UIDataUtils.ConvertColor(255 , 204 , 102); break;
            case PlaneCategory.S:
            case PlaneCategory.S2:
                color = UIDataUtils.ConvertColor(255 , 153 , 255); break;
            default:
                color = Color.white; break;
        }
        return color;
    }
    /// <summary>
    /// The enum member's name is the lookup key, so only members spelled exactly like a table key
    /// (the comparison is case-sensitive) resolve; any other yields an empty string.
    /// </summary>
    public static string GetCostSprite(CostType cType)
    {
        return GetValueFromDic( cType.ToString() , resourceIconDic );
    }
    public static string GetCostSprite(string cType)
    {
        return GetValueFromDic( cType , resourceIconDic );
    }

    /// <summary>
    /// 获得一个资源代号对应的小标(resource folder 里面4小和4A角落的icon)
    /// </summary>
    public static string GetCostSmallSprite( CostType cType )
    {
        return GetValueFromDic( cType.ToString() , resourceIconDicSmall );
    }
    /// <summary>
    /// 获得一个资源代号对应的小标(resource folder 里面4小和4A角落的icon)
    /// </summary>
    public static string GetCostSmallSprite( string costType )
    {
        return GetValueFromDic( costType , resourceIconDicSmall );
    }

    /// <summary>
    /// Only airfoil, armor and engine have icons, e.g. armor with id 3 gives "Icon_armor_3"; every
    /// other type returns an empty string.
    /// </summary>
    public static string GetEquipSprite(EquipmentType _eType , int _ID)
    {
        string result = string.Empty;
        if(_eType == EquipmentType.airfoil)
        {
            result = "Icon_wing_" + _ID;
        }
        else if(_eType == EquipmentType.armor)
        {
            result = "Icon_armor_" + _ID;
        }
        else if(_eType == EquipmentType.engine)
        {
            result = "Icon_engine_" + _ID;
        }
        return result;
    }
    /// <summary>
    /// If GetWeaponSprite returns null, C# concatenation treats it as empty and the result is just
    /// the folder path.
    /// </summary>
    public static string GetWeaponTexture(string weaponName)
    {
        return "Texture/Weapons/" + UIDataUtils.GetWeaponSprite(weaponName);
    }
    /// <summary>
    /// Unknown weapon names log an error and return null rather than an empty string, so callers
    /// must handle null.
    /// </summary>
    public static string GetWeaponSprite(string _weaponName)
    {
        var wProperty = DataMgrSingleton<WeaponPropertyMgr>.Inst.GetWeaponProperty(_weaponName);
        if (wProperty == null)
        {
            MyDebug.Debug.LogError(_weaponName + "   not exist");
            return null;
        }
        return wProperty != null ? GetWeaponSprite(wProperty.weaponType, wProperty.GetId()) : null;
    }
    /// <summary>
    /// Cannon 2 gives "Cannon_2" and missile 5 gives "Missile_5"; any other weapon type falls back
    /// to "Cannon_1" whatever the id.
    /// </summary>
    public static string GetWeaponSprite(WeaponType _wType , int _weaponID)
    {
        string result = string.Empty;
        if(_wType == WeaponType.Cannon)
        {
            result = "Cannon_" + _weaponID;
        }
        else if(_wType == WeaponType.Missile)
        {
            result = "Missile_" + _weaponID;
        }
        else
        {
            result = "Cannon_1";
        }
        return result;
    }

    public static string ConvertToTime(float _time)
    {
        return TimeFormatter.ConvertToTime(_time);
    }
    public static string ConvertToTimeIgnoreHours(float _time)
    {
        return TimeFormatter.ConvertToTimeIgnoreHours(_time);
    }

    /// <summary>
    /// Rounds to at most one decimal and drops a trailing zero: 2.0 gives "2" and 2.46 gives "2.5".
    /// The separator follows the current culture.
    /// </summary>
    public static string FormatFloat(float _val)
    {
        return string.Format("{0:0.#}" , _val);
    }
    /// <summary>
    /// Same as FormatFloat but with up to two decimals: 2.456 gives "2.46" and 2.5 gives "2.5".
    /// </summary>
    public static string FormatFloat2(float _val)
    {
        return string.Format("{0:0.##}", _val);
    }
    
    //plane icon
    public static string GetPlaneTexturePath(string planeCode)
    {
        // The plane code is resolved to a texture name through PlaneCodeMgr before the folder
        // prefix is added.
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneTexture(planeCode);
        return "Texture/Plane/" + planeName;
    }

    public static string GetPushPlaneTextureName( string planeCode )
    {
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName( planeCode );
        return "PUSH_" + planeName;
    }

    public static string GetBlueprintPlaneTexturePath(string planeCode)
    {
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneBlueprintTexture(planeCode);
        return "Texture/Blueprint/" + planeName;
    }

    public static string GetWarshipMissionTexture(string shipCode)
    {
        return "Texture/Warship/warship_" + shipCode;
    }

    /// <summary>
    /// Non-numeric avatar strings are reset to id 1 before GetAvatarSprite applies its own upper
    /// limit.
    /// </summary>
    public static string GetUserAvatarSprite( string _avatar )
    {
        int id = 1;

        if( !int.TryParse(_avatar , out id ))
        {
            id = 1;
        }
        return GetAvatarSprite( id );
    }

    public static string GetIAPSprite(string packName)
    {
        return "Iap_" + packName;
    }

	public static string GetGoldSprite( string id )
	{
		return "Icon_GoldPile_" + id;
	}

    /// <summary>
    /// Both the regular and the small premium sprite come from the small boost table; ids outside 1
    /// to 7 return an empty string.
    /// </summary>
    public static string GetPremiumSprite(int id)
    {
        return GetPremiumSprite_Small(id);
    }
    public static string GetPremiumSprite_Small(int id)
    {
        string boostName = string.Empty;
        if (!smallBoostIconNamedic.TryGetValue(id , out boostName))
            boostName = string.Empty;
        return boostName;
    }

    /// <summary>
    /// 根据头像ID名称获得头像的Sprite
    /// 范围: 1-45
    /// </summary>
    /// <param name="id">头像的ID</param>
    public static string GetAvatarSprite(int id)
    {
        // Ids above 45 fall back to avatar 1, so "Avatar_46" is never produced.
        if (id > 45)
            id = 1;
        return "Avatar_" + id;
    }

    /// <summary>
    /// 读取字符串类型的头像ID, 主要给Unity导入的数据使用
    /// 范围: 1-45
    /// </summary>
    /// <param name="ids">头像的ID</param>
    public static string GetAvatarSprite(string ids)
    {
        // Parses the id string and hands the number to the integer overload, which applies the
        // limit of 45.
        int id = 1;
        int.TryParse(ids, out id);
        return GetAvatarSprite(id);
    }

    public static string GetAntiWarshipMissionIcon(string shipCode)
    {
        return "Labs_antiWarship_" + shipCode;
    }

    /// <summary>
    /// Text key is the ship code plus "_ShipLevel"; the ship name and mission name lookups use
    /// numeric mission ids with fixed prefixes instead.
    /// </summary>
    public static string GetShipLevel(string shipCode)
    {
        return (MonoBehaviourSingleton<LanguageManager>.inst.GetValue(shipCode + "_ShipLevel"));
    }

    public static string GetShipName(int missionID)
    {
        return (MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ShipName_" + missionID));
    }

    public static string GetNavalBattleMissionName(int missionID)
    {
        return (MonoBehaviourSingleton<LanguageManager>.inst.GetValue("MissionName_" + missionID));
    }

    /// <summary>
    /// Odd indexes (including negative odd ones, whose remainder is -1) get Item_BKG_Even and even
    /// indexes get Item_BKG_Odd, e.g. index 3 gives "ClickableItem" and index 0 gives
    /// "ClickableItem2".
    /// </summary>
    public static string GetItemBKGSprite(int index)
    {
        return index % 2 != 0 ? Item_BKG_Even : Item_BKG_Odd;
    }

    /// <summary>
    /// 我的记录背景
    /// </summary>
    public static string GetMyItemBKGSprite()
    {
        return Item_BKG_My;
    }

    public static string GetMedalIcon(string category)
    {
        // Category "T" uses the bare "Medal" sprite; every other category is appended, e.g. "B"
        // gives "Medal_B".
        return (category == "T") ? ("Medal") : ("Medal_" + category);
    }

    public static string GetSpecialPackSprite(string id)
    {
        // Ids 5 and 8 share one sprite; ids other than 5 to 8, including null, give an empty
        // string.
        if (id == "5")
            return "Main_kong";
        else if (id == "6")
            return "Main_lu";
        else if (id == "7")
            return "Main_hai";
        else if (id == "8")
            return "Main_kong";
        else
            return string.Empty;
    }

    public static string GetSpecialSprite(string id)
    {
        // Ids 5, 6 and 7 share one sprite and 8 has its own; anything else returns an empty
        // string.
        if (id == "5" || id == "6" || id == "7")
            return "PLAAF";
        else if (id == "8")
            return "USAF-A";
        else
            return string.Empty;
    }

    public static string GetFestivalSprite(string festivalName)
    {
        return festivalName;
    }

	public static string GetFestivalActiveTime(string time)
	{
		// The time string is passed as a format argument into the shared "ActiveTime" text.
		return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ActiveTime", time);
	}

    public static string GetFestivalInfoTitle(string festivalName)
    {
        // Festival keys are the festival name with a suffix and no separator, so a festival called
        // "X" reads "XInfoTitle".
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue(festivalName + "InfoTitle");
    }

    public static string GetFestivalInfoMsgMain(string festivalName)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue(festivalName + "InfoMain");
    }

    public static string GetFestivalInfoMsgFooter(string festivalName)
    {
        // Every festival gets the one shared "HolidayFooter" text.
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("HolidayFooter");
    }

    public static string GetFestivalBanner( string festivalName )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( festivalName + "Banner" );
    }

    public static string GetFestivalGift( string festivalName )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( festivalName + "Gift" );
    }

    public static string GetFestivalGiftHeader( string festivalName )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( festivalName + "GiftHeader" );
    }

    public static string GetFestivalGiftFooter( string festivalName )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( festivalName + "GiftFooter" );
    }

    public static string GetFestivalPushPlaneMsg( string festivalName )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( festivalName + "LTO" );
    }

    public static string GetSeasonTime( string time )
    {
        // Expects a string with the year in characters 0 to 3, the month in 5 and 6 and the day in
        // 8 and 9; a shorter string makes Substring throw, and a non-numeric day makes
        // Convert.ToInt32 throw.
        string year = time.Substring( 0 , 4 );
        string month = time.Substring( 5 , 2 );

        int day = System.Convert.ToInt32( time.Substring( 8, 2) );
        int result = 1;
        // Day 16 selects the second half-month title ("..._2"); every other day, not only day 1,
        // selects the first.
        if( day == 16 )
        {
            result = 2;
        }
        else
        {
            result = 1;
        }
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "TeamLeaderboardSeasonTitle_" + result , year, month );
    }

    /// <summary>
    /// Builds a Hashtable from alternating key and value arguments, e.g. ("x", 1, "time", 0.5)
    /// gives x = 1f and time = 0.5f.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        // Capacity is half the argument count; an odd count is rejected next, after logging, with
        // null instead of a partial table.
        Hashtable hashTable = new Hashtable( args.Length / 2 );
        if( args.Length % 2 != 0 )
        {
            MyDebug.Debug.LogError( "Tween Error: Hash requires an even number of arguments!" );
            return null;
        }
        else
        {
            for( int i = 0; i < (args.Length - 1); i += 2 )
            {
                if( args[i + 1] != null )
                {
                    // int and double values are boxed again as float so that readers can cast them
                    // to float; the replacement is written back into args, so an array passed
                    // directly by the caller is changed.
                    if( args[i + 1].GetType() == typeof( int ) )
                    {
                        int Temp = (int)args[i + 1];
                        args[i + 1] = (float)Temp;
                    }

                    if( args[i + 1].GetType() == typeof( double ) )
                    {
                        double Temp = (double)args[i + 1];
                        args[i + 1] = (float)Temp;
                    }
                }
                // Hashtable.Add throws on a duplicate or null key, so each key must appear once.
                hashTable.Add( args[i] , args[i + 1] );
            }
            return hashTable;
        }
    }

    public static string GetTeamType( int teamType )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "TeamType" + teamType );
    }

    public static string GetTeamTitle( int teamTitle )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "TeamTitle" + teamTitle );
    }

	/// <summary>
	/// The operation name builds the key "Team_" plus operation, and the extra values are format
	/// arguments for that text.
	/// </summary>
	public static string GetTeamOperation( string operation , params object[] value )
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue( "Team_" + operation , value );
    }

    public static string GetRankSprite(int rankLevel)
    {
        return "League_" + rankLevel;
    }

    public static string GetEquipWhiteIconPath(EquipmentType _eType)
    {
        return "Texture/24_Equipment/Left_Icon_" + _eType;
    }

    #region 装备图标

    const string EquipmentIconResPath = "Texture/24_Equipment/";

    public static string GetEquipmentIcon(EquipmentType eType, int level, int effectIdx)
    {
        string[] levelstr = new string[] { "Normal", "Uncommon", "Epic" };

        string[] strEff = new string[] { "", "1", "2", "3" };

        // Level maps 1 to 3 onto Normal, Uncommon and Epic, and effectIdx 0 to 3 adds no suffix or
        // "1" to "3"; levels above 3 or effect indexes of 4 or more return an empty string.
        // Example: engine, level 2, effect 1 gives "E_engine_Uncommon1".
        if (level <= levelstr.Length && effectIdx < strEff.Length)
        {
            return "E_" + eType.ToString() + "_" + levelstr[level - 1] + strEff[effectIdx];
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// <path>
    ///     "Texture/24_Equipment/"
    /// </path>
    /// </summary>
    public static string GetEquipmentIconPath(EquipmentType eType, int level, int effectIdx = 0)
    {
        // When the icon name is empty the result is only the folder path "Texture/24_Equipment/".
        return EquipmentIconResPath + GetEquipmentIcon(eType, level, effectIdx);
    }

    public static string GetEquipmentIconPath(string equipFullIdx)
    {
        // The full index string is split into type, level and effect by
        // EquipmentRecordIndexDetail, then resolved through the same path as the numeric overload.
        var detail = EquipmentRecordIndexDetail.DissectToDetail(equipFullIdx);
        return GetEquipmentIconPath(detail);
    }

    public static string GetEquipmentIconPath(EquipmentRecordIndexDetail detai)
    {
        return GetEquipmentIconPath(detai.equipType, detai.level, detai.effectIdx);
    }

    public static string GetEquipmentIcon(string equipFullIdx)
    {
        var detail = EquipmentRecordIndexDetail.DissectToDetail(equipFullIdx);
        return GetEquipmentIcon(detail);
    }
    public static string GetEquipmentIcon(EquipmentRecordIndexDetail detai)
    {
        return GetEquipmentIcon(detai.equipType, detai.level, detai.effectIdx);
    }
    
    /// <summary>
    /// 装备装备空位状态时，显示的素描图
    /// </summary>
    public static string GetEquipmentSketchIconPath(EquipmentType equipType)
    {
        // Returns the full resource path from equipSketchIcon, or logs and returns an empty string
        // for types without a sketch.
        var path = string.Empty;
        if (!equipSketchIcon.TryGetValue( equipType, out path))
        {
            MyDebug.Debug.LogError("需要配置图标 :" + equipType);
            path = string.Empty;
        }
        return path;
    }

    /// <summary>
    /// Level 1 and below gives background 1, level 2 gives background 3, and level 3 and above
    /// gives background 2.
    /// </summary>
    public static string GetEquipmentBgSprite1(int level)
    {
        if (level <= 1)
            return Equipment_BGK_1;
        else if (level == 2)
            return Equipment_BGK_3;
        else
            return Equipment_BGK_2;
    }

    public static string GetEquipmentBgSprite2(int level)
    {
        if (level <= 1)
            return Tab_5;
        else if (level == 2)
            return Tab_4;
        else
            return Tab_2;
    }

    public static string GetEquipmentBgSprite3(int level)
    {
        // The level is not used; every level gets the white glow.
        return Glow_White;
    }

    public static Color GetEquipmentGlowColor(int level)
    {
        // Fixed light-blue glow with alpha 200, about 0.78 after scaling, for every level.
        return ConvertColor(195, 240, 255, 200);
    }

    public static Vector3 GetEquipmentIconAngle(EquipmentType eType)
    {
        Vector3 angle = Vector3.zero;

        // Engine and crane icons are turned 120 degrees about the z axis; every other type keeps a
        // zero rotation.
        if (eType == EquipmentType.engine || eType == EquipmentType.crane)
        {
            angle = new Vector3(x: 0, y: 0, z: 120);
        }

        return angle;
    }
    #endregion

    /// <summary>
    /// Natures other than the four handled here fall back to EmptySprite; GetPlaneNatureIcon below
    /// repeats the same mapping for PlaneNature.
    /// </summary>
    public static string GetEquipmentNatureIcon(EquipmentNature nature)
    {
        var str = EmptySprite;

        if (nature == EquipmentNature.Agility)
        {
            str = "Icon_PlaneType_Agility";
        }
        else if (nature == EquipmentNature.Attack)
        {
            str = "Icon_PlaneType_Attack";
        }
        else if (nature == EquipmentNature.Blance)
        {
            str = "Icon_PlaneType_Balence";
        }
        else if (nature == EquipmentNature.Defense)
        {
            str = "Icon_PlaneType_Denfence";
        }

        return str;
    }

	public static string GetPlaneNatureIcon( PlaneNature nature )
	{
		var str = EmptySprite;

		if( nature == PlaneNature.Agility )
		{
			str = "Icon_PlaneType_Agility";
		}
		else if( nature == PlaneNature.Attack )
		{
			str = "Icon_PlaneType_Attack";
		}
		else if( nature == PlaneNature.Blance )
		{
			str = "Icon_PlaneType_Balence";
		}
		else if( nature == PlaneNature.Defense )
		{
			str = "Icon_PlaneType_Denfence";
		}

		return str;
	}

    /// <summary>
    /// 起重机模型选择
    /// </summary>
    public static string GetCranePrefabName( int level , int effectIdx )
    {
        // Level and effect index are joined into the key format used by cranePrefabDic; a
        // combination not in the table yields "DC_1".
        string key = level + "_" + effectIdx;
        string prefabName = string.Empty;

        if( !cranePrefabDic.TryGetValue( key , out prefabName ) )
        {
            //default
            prefabName = "DC_1";
        }
        return prefabName;
    }

    /// <summary>
    /// 返回飞机属性图标名称
    /// </summary>
    public static string GetPlaneAttrIcon( PlaneAttrType attrType )
    {
        string icon = null;

        if( !planeAttrIconDic.TryGetValue( attrType , out icon ) )
        {
            MyDebug.Debug.LogError( "属性未配置图标:" + attrType );

            // Falls back to the Armor icon so that the UI still shows an image after the error is
            // logged.
            icon = planeAttrIconDic[PlaneAttrType.Armor];
        }
        return icon;
    }

    public static string GetResourceBaseBuildingIcon(string posId)
    {
        string resStr = posId;

        // Only "bx1" to "bx3" have their own building icons; any other id, including null, gets
        // the gold building.
        if (posId == "bx1")
        { //Common - Parts
            resStr = "Build_Common_Parts";
        }
        else if (posId == "bx2")
        { //Epic - Parts
            resStr = "Build_Epic_Parts";
        }
        else if (posId == "bx3")
        { //Rare - MysMaterial
            resStr = "Build_Rare_Parts";
        }
        else
        {
            resStr = "Build_Gold";
        }

        return resStr;
    }

    public static string GetResourceBaseBuildingIcon_Big( string posId )
    {
        return GetResourceBaseBuildingIcon( posId );
    }

    /// <summary>
    /// Gets the boss figure.
    /// </summary>
    /// <returns>The boss figure.</returns>
    /// <param name="posId">Position identifier.</param>
    public static FigureTextureEnum GetBossFigure(string posId)
    {
        // Uses the same "bx1" to "bx3" ids as GetResourceBaseBuildingIcon: bx2 gives Boss_Rare,
        // bx3 gives Boss_Epic, and any other id gives the plain Boss figure.
        FigureTextureEnum texture = FigureTextureEnum.None;

        if (posId == "bx1")
        { //Common - Parts
			texture = FigureTextureEnum.Boss_Common;
        }
        else if (posId == "bx2")
        { //Epic - Parts
            texture = FigureTextureEnum.Boss_Rare;
        }
        else if (posId == "bx3")
        { //Rare - MysMaterial
            texture = FigureTextureEnum.Boss_Epic;
        }
        else
        {
            texture = FigureTextureEnum.Boss;
        }

        return texture;
    }

    public static Color ConvertColor( float r , float g , float b , float a = 255 )
    {
        // Scales 0 to 255 channels by CX, about 1/255, so 255 becomes 0.9996 and 128 becomes about
        // 0.502; alpha defaults to 255, which is nearly opaque.
        return new Color( r * CX , g * CX , b * CX , a * CX );
    }

    /// <summary>
    /// Multiplier per box type: large and top give 2, super gives 4, and any other type keeps 1.
    /// </summary>
    public static int GetSupplyBoxValueScale( SupplyBoxType boxType )
    {
        int num = 1;
        switch( boxType )
        {
            case SupplyBoxType.large:
                num = 2;
                break;
            case SupplyBoxType.top:
                num = 2;
                break;
            case SupplyBoxType.super:
                num = 4;
                break;
            default:
                break;
        }
        return num;
    }

    public static List<SupplyBoxObject> AdaptChestToSupplyBox(Dictionary<string, int> chestContent)
    {
        List<SupplyBoxObject> supplyBoxContent = new List<SupplyBoxObject>();
        // A null dictionary yields an empty list rather than null; entries come out in the
        // dictionary's enumeration order.
        if (chestContent != null)
        {
            //[原版箱子]"BP-PA7","E-2-EFF3-11","PC14","T1"
            // Key         =>   ref value formate 
            //"Pay" => {any creidt paied item dispay}
            //"BP-XXX"    => PLANECODE
            //"E-RGGLLLEEE-IDX"  => GROUPCODE 
            //"BX-XXX"               => pack id

            //從這裡開始 , Key == string[]{ format , objectId, idx, ...}
            foreach (var item in chestContent)
            {
                // Keys split on '-', so "BP-PA7" gives CAD with object id "PA7" and "E-2-EFF3-11"
                // gives class E with id "2" (later parts are ignored); a key without a dash, such
                // as "T1", is skipped.
                var keyArray = item.Key.Split('-');
                if (keyArray.Length < 2)
                    continue; //less forma not soouport

                SupplyBoxObject supplyBox = new SupplyBoxObject();
                SupplyBox_Market_Class itemClass = SupplyBox_Market_Class.None;
                // An unknown prefix leaves the class at None, and the entry is still added to the
                // list.
                switch (keyArray[0])
                {
                    case "Pay": itemClass = SupplyBox_Market_Class.Pay;    break;
                    case "T"  : itemClass = SupplyBox_Market_Class.T;      break;
                    case "P"  : itemClass = SupplyBox_Market_Class.P;      break;
                    case "C"  : itemClass = SupplyBox_Market_Class.Cannon; break;
                    case "M"  : itemClass = SupplyBox_Market_Class.Missile;break;
                    case "BP" : itemClass = SupplyBox_Market_Class.CAD;    break;
                    case "E"  : itemClass = SupplyBox_Market_Class.E;      break;
                    case "R"  : itemClass = SupplyBox_Market_Class.R;      break;
                }
                supplyBox.mainClass  = itemClass;
                supplyBox.objectID            = keyArray[1];
                // The dictionary value is the item amount.
                supplyBox.amout               = item.Value;
                supplyBoxContent.Add(supplyBox);
            }
        }
        return supplyBoxContent;
    }

    public static string GetCommonTaskRewardIcon(string rewardType)
    {
        // Task rewards use the small resource icons, e.g. "TaskScore" gives
        // "Icon_MissionPoints_2"; unknown types give an empty string.
        return UIDataUtils.GetCostSmallSprite(rewardType);
    }


	public static string GetFreeChestBlueprintIcon( PlaneCategory planeCate )
	{
		string blueprintIcon = "";
		// A is orange, B is blue, S and S2 are purple, and C and every other category are gray.
		switch( planeCate )
		{
			case PlaneCategory.A:
				blueprintIcon = "Icon_Blueprint_Orange"; break;
			case PlaneCategory.B:
				blueprintIcon = "Icon_Blueprint_Blue"; break;
			case PlaneCategory.C:
				blueprintIcon = "Icon_Blueprint_Gray"; break;
			case PlaneCategory.S:
			case PlaneCategory.S2:
				blueprintIcon = "Icon_Blueprint_Purple"; break;
			default:
				blueprintIcon = "Icon_Blueprint_Gray"; break;
		}
		return blueprintIcon;
	}

    public static string GetScoreChestIcon(int chestId)
    {
        string iconName;
        // Chest ids 1 to 3 map to sprites numbered one higher; any other id reuses the sprite for
        // chest 1.
        switch (chestId)
        {
            case 1:
                iconName = "Score_Chest_2"; break;
            case 2:
                iconName = "Score_Chest_3"; break;
            case 3:
                iconName = "Score_Chest_4"; break;
            default:
                iconName = "Score_Chest_2"; break;
        }
        return iconName;
    }

    public static string GetScoreChestName(int chestId)
    {
        return MonoBehaviourSingleton<LanguageManager>.inst.GetValue("ScoreChest_" + chestId);
    }

    public static string GetFreeChestRewardIcon(string rewardType)
    {
		string icon = EmptySprite;

		// "trunk" and "T1" are checked before the general resource lookup, so "T1" gets the task
		// chip icon instead of the "Icon_Chip" entry from resourceIconDic.
		if (rewardType == "trunk")
			icon = "Score_Chest_1";
		else if (rewardType.StartsWith("BP-"))
		{
			string[] split = rewardType.Split('-');
			string planeCode;

			// Only keys with text after "BP-" look up the plane category; the blueprint icon color
			// then follows GetFreeChestBlueprintIcon, and otherwise the icon stays EmptySprite.
			if(split.Length > 1)
			{
				planeCode = split[1];

				PlaneCategory planeCate = DataMgrSingleton<PlaneEtcInfoMgr>.Inst.GetPlaneCategory(planeCode);
				icon = GetFreeChestBlueprintIcon(planeCate);
			}
		}
		else if(rewardType == "T1")
			icon = "Icon_Chip_Task";
		else
			icon = GetCostSprite(rewardType);

		// Results can be EmptySprite, a blueprint or chest sprite, or an empty string when an
		// unknown reward type misses resourceIconDic.
		return icon;
	}
}
