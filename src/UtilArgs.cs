/*
 * Holds global tuning numbers for flight, missiles, damage, unlocks, rounds, teams and rewards.
 * Each value is a private underscore field with a compiled-in default, exposed through a read-only
 * property. LoadConfig calls SetData, which parses the utilArgs XML. For each child of the root
 * element, SetData uses reflection to find the field named by an underscore plus the element name,
 * then overwrites it with the value parsed according to the element's type attribute. Properties
 * therefore report defaults until LoadConfig has run and configured values afterwards; DataTest
 * logs them all.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;
using System.Collections.Generic;
using Debug = MyDebug.Debug;

/// <summary>
/// 各种全局参数
/// </summary>
public class UtilArgs : DataMgrSingleton<UtilArgs>
{
    /// <summary>
    /// The field name is the config contract. An element named AccArg with type float overwrites
    /// this field, so renaming a backing field or dropping its underscore leaves its element
    /// unmatched and logged as not configured.
    /// </summary>
    private float _AccArg = 2;
    /// <summary>
    /// 引擎动力系数
    /// </summary>
    public float AccArg { get { return _AccArg; } }

    private float _GravityArg = 0.2f;
    /// <summary>
    /// 重力系数，越大越难起飞
    /// </summary>
    public float GravityArg { get { return _GravityArg; } }



    private float _SpeedDownBasic = 60;
    /// <summary>
    /// 减速系数
    /// </summary>
    public float SpeedDownBasic { get { return _SpeedDownBasic; } }

    /// <summary>
    /// Like every field here, this default applies only when the XML has no SpeedDownArg element.
    /// </summary>
    private float _SpeedDownArg = 3600;
    public float SpeedDownArg { get { return _SpeedDownArg; } }

    private float _InitMedal = 50;
    // 初始折算金币
    public float InitMedal { get { return _InitMedal; } }

    private float _CritBasicDis = 1000f;
    /// <summary>
    /// 基础暴击距离
    /// </summary>
    public float CritBasicDis { get { return _CritBasicDis; } }

    private float _CritAddDis = 1000f;
    /// <summary>
    /// 暴击距离加成
    /// </summary>
    public float CritAddDis { get { return _CritAddDis; } }

    private float _CritMaxDis = 1500f;
    /// <summary>
    /// 最大暴击距离
    /// </summary>
    public float CritMaxDis { get { return _CritMaxDis; } }


    /// <summary>
    /// 1.拉起消耗（单程）
    /// </summary>
    private int _ClimboutConsumption = 20;
    public int ClimboutConsumption { get { return _ClimboutConsumption; } }

    /// <summary>
    /// 2.横滚消耗（双程）
    /// </summary>
    private int _HoriRollConsumption = 20;
    public int HoriRollConsumption { get { return _HoriRollConsumption; } }

    /// <summary>
    /// 3.180度翻转消耗（单程）
    /// </summary>
    private int _FlipFlopConsumption = 20;
    public int FlipFlopConsumption { get { return _FlipFlopConsumption; } }


    /// <summary>
    /// 最大追踪时间
    /// </summary>
    private int _DfmMaxTraceTime = 4;
    public int DfmMaxTraceTime { get { return _DfmMaxTraceTime; } }

    /// <summary>
    /// 每秒追踪角度
    /// </summary>
    private float _DfmTraceAnglePerSecond = 15f;
    public float DfmTraceAnglePerSecond { get { return _DfmTraceAnglePerSecond; } }

    /// <summary>
    /// 导弹角度回正阻力
    /// </summary>
    private float _DfmMissileAngleAdd = 2.5f;
    public float DfmMissileAngleAdd { get { return _DfmMissileAngleAdd; } }

    /// <summary>
    /// 蓄能时间
    /// </summary>
    private float _DfmStorageEnergyTime = 4f;
    public float DfmStorageEnergyTime { get { return _DfmStorageEnergyTime; } }

    private int _DfmDistance = 1000;
    public int DfmDistance { get { return _DfmDistance; } }

    /// <summary>
    /// 4.加速消耗（单程）
    /// </summary>
    private float _SpeedUpConsumption = 3;
    public float SpeedUpConsumption { get { return _SpeedUpConsumption; } }

    /// <summary>
    /// 每消耗显示相应图标
    /// </summary>
    private int _UpgradeRwdDmd = 5;//历史遗留问题废弃
    public int UpgradeRwdDmd { get { return _UpgradeRwdDmd; } }


    /// <summary>
    /// 初始位置候选数量
    /// </summary>
    private int _MapInitPosNum = 3;
    public int MapInitPosNum { get { return _MapInitPosNum; } }

    // 解锁条件天数
    private int _UnlockChangeNameLimit = 1;
    public int UnlockChangeNameLimit { get { return _UnlockChangeNameLimit; } }

    private int _UnlockShopLimit = 2;
    public int UnlockShopLimit { get { return _UnlockShopLimit; } }

    private int _UnlockTeamLimit = 4;
    public int UnlockTeamLimit { get { return _UnlockTeamLimit; } }

    private int _UnlockLabLimit = 8;
    public int UnlockLabLimit { get { return _UnlockLabLimit; } }

    private int _Unlock1v1 = 2;
    public int Unlock1v1 { get { return _Unlock1v1; } }

    private int _Unlock2v2 = 6;
    public int Unlock2v2 { get { return _Unlock2v2; } }


    /// <summary>
    /// 玩家生命
    /// </summary>
    private float _DM_Gold = 50;
    public float DM_Gold { get { return _DM_Gold; } }

    /// <summary>
    /// 碰撞条件
    /// </summary>
    private float _DM_T1 = 2.5f;
    public float DM_T1 { get { return _DM_T1; } }

    /// <summary>
    /// 直线伤害
    /// </summary>
    private float _DM_A1 = 2;
    /// <summary>
    /// The four damage groups A to D share one layout: the first value defaults to 2, the second to
    /// 0.2 and the third to 0.02, each configurable under its own name such as DM_B2.
    /// </summary>
    public float DM_A1 { get { return _DM_A1; } }
    /// <summary>
    /// 刺伤害
    /// </summary>
    private float _DM_A2 = 0.2f;
    public float DM_A2 { get { return _DM_A2; } }
    /// <summary>
    /// 内伤伤害
    /// </summary>
    private float _DM_A3 = 0.02f;
    public float DM_A3 { get { return _DM_A3; } }

    /// <summary>
    /// 球碰撞伤害
    /// </summary>
    private float _DM_B1 = 2;
    public float DM_B1 { get { return _DM_B1; } }
    /// <summary>
    /// 刺伤害
    /// </summary>
    private float _DM_B2 = 0.2f;
    public float DM_B2 { get { return _DM_B2; } }
    /// <summary>
    /// 内伤伤害
    /// </summary>
    private float _DM_B3 = 0.02f;
    public float DM_B3 { get { return _DM_B3; } }

    /// <summary>
    /// 立方碰撞伤害
    /// </summary>
    private float _DM_C1 = 2;
    public float DM_C1 { get { return _DM_C1; } }
    /// <summary>
    /// 刺伤害
    /// </summary>
    private float _DM_C2 = 0.2f;
    public float DM_C2 { get { return _DM_C2; } }
    /// <summary>
    /// 内伤伤害
    /// </summary>
    private float _DM_C3 = 0.02f;
    public float DM_C3 { get { return _DM_C3; } }

    /// <summary>
    /// 碰撞伤害
    /// </summary>
    private float _DM_D1 = 2;
    public float DM_D1 { get { return _DM_D1; } }
    /// <summary>
    /// 刺伤害
    /// </summary>
    private float _DM_D2 = 0.2f;
    public float DM_D2 { get { return _DM_D2; } }
    /// <summary>
    /// 内伤伤害
    /// </summary>
    private float _DM_D3 = 0.02f;
    public float DM_D3 { get { return _DM_D3; } }

    /// <summary>
    /// 备份数据上限
    /// </summary>
    private int _EquipRepMaxVolume = 16;
    public int EquipRepMaxVolume { get { return _EquipRepMaxVolume; } }

    /// <summary>
    /// 消耗剩余时间后蓝图包概率波动值
    /// </summary>
    private float _comBpPkgProb = 0.75F;
    /// <summary>
    /// The combat and PvP blueprint-pack chances both default to 0.75, with their Sub companions
    /// defaulting to 0.
    /// </summary>
    public float comBpPkgProb { get { return _comBpPkgProb; } }

    private float _comBpPkgProbSub = 0;
    public float comBpPkgProbSub { get { return _comBpPkgProbSub; } }

    private float _pvpBpPkgProb = 0.75F;
    public float pvpBpPkgProb { get { return _pvpBpPkgProb; } }

    private float _pvpBpPkgProbSub = 0;
    public float pvpBpPkgProbSub { get { return _pvpBpPkgProbSub; } }

    /// <summary>
    /// 消耗剩余时间后直接赠送buff
    /// </summary>
    private float _extraPvpBpPkgProb = 0.03F;
    public float extraPvpBpPkgProb { get { return _extraPvpBpPkgProb; } }

    /// <summary>
    /// The product evaluates to 14400 as the default; a configured int replaces it directly and is
    /// not multiplied.
    /// </summary>
    private int _extraPvpBpPkgItv = 4 * 60 * 60;
    public int extraPvpBpPkgItv { get { return _extraPvpBpPkgItv; } }

    /// <summary>
    /// 视频广告奖励
    /// </summary>
    private int _videoAdReward = 6;
    public int videoAdReward { get { return _videoAdReward; } }

    /// <summary>
    /// 分享角色解锁奖励
    /// </summary>
    private int _sharePlaneReward = 20;
    public int sharePlaneReward { get { return _sharePlaneReward; } }

    private float _PvpMissileLockDisScale = 1.2f;
    public float PvpMissileLockDisScale { get { return _PvpMissileLockDisScale; } }
    /// <summary>
    /// 1v1时长
    /// </summary>
    private int _RoundTime1v1 = 150;
    public int RoundTime1v1 { get { return _RoundTime1v1; } }

    /// <summary>
    /// 2v2时长
    /// </summary>
    private int _RoundTime2v2 = 180;
    public int RoundTime2v2 { get { return _RoundTime2v2; } }

    /// <summary>
    /// pvp缩圈时长
    /// </summary>
    private int _OverTimePvp = 60;
    public int OverTimePvp { get { return _OverTimePvp; } }

    /// <summary>
    /// 创建公会花费金币
    /// </summary>
    private int _CreateTeamGold = 1000;
    public int CreateTeamGold { get { return _CreateTeamGold; } }

    /// <summary>
    /// 公会升级花费金币
    /// </summary>
    private int _UpgradeTeamGold = 10000;
    public int UpgradeTeamGold { get { return _UpgradeTeamGold; } }

    /// <summary>
    /// 公会升级花费钻石
    /// </summary>
    private int _UpgradeTeamDiamond = 500;
    public int UpgradeTeamDiamond { get { return _UpgradeTeamDiamond; } }

    /// <summary>
    /// 公会最大人数（公会等级额外载入）
    /// </summary>
    private int _MaxTeamMembers = 30;
    public int MaxTeamMembers { get { return _MaxTeamMembers; } }

    /// <summary>
    /// 公会战超时
    /// </summary>
    private int _TeamBattleTimeoutInterval = 300;
    public int TeamBattleTimeoutInterval { get { return _TeamBattleTimeoutInterval; } }

    /// <summary>
    /// 飞机解锁指定等级，替换机型解锁
    /// </summary>
    private int _AccountReplaceLevel = 6;
    public int AccountReplaceLevel { get { return _AccountReplaceLevel; } }

    /// <summary>
    /// 每日任务解锁天数
    /// </summary>
    private int _UnlockDailyTaskLimit = 3;
    public int UnlockDailyTaskLimit { get { return _UnlockDailyTaskLimit; } }

    /// <summary>
    /// 改昵称花费钻石
    /// </summary>
    private int _ChangeNameDiamond = 200;
    public int ChangeNameDiamond { get { return _ChangeNameDiamond; } }
    static Dictionary<string, int> ags;

    /// <summary>
    /// Runs SetData on this instance with no exception handling, so a malformed file or value
    /// propagates out of LoadConfig, and fields already set by earlier elements keep their new
    /// values.
    /// </summary>
    protected override void LoadConfig()
    {
        SetData(this);
    }

    private static void SetData(UtilArgs tempInst)
    {
        // The root element's name is not checked, and only its direct children are read in
        // document order, so a repeated element name is applied twice and the later value wins.
        string xmlStr = ConfigDataHelper.ReadFileContent("utilArgs");
        XDocument xdoc = XDocument.Parse(xmlStr);

        Type tempType = typeof(UtilArgs);
        foreach (XElement element in xdoc.Root.Elements())
        {
            string valueStr = element.Value;
            string field = "_" + element.Name.ToString();
            // Every element needs a type attribute; without one, Attribute returns null and
            // reading Value throws.
            string type = element.Attribute("type").Value;

            // Both static and instance non-public fields are searched, but only names carrying the
            // leading underscore can match.
            FieldInfo fieldInfo = tempType.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
            if (fieldInfo != null)
            {
                switch (type)
                {
                    // int parses with the current culture, while float and the Vector3 components
                    // use the invariant culture, so decimals must use a dot, e.g. 0.75.
                    case "int":
                        fieldInfo.SetValue(tempInst, int.Parse(valueStr));
                        break;
                    case "float":
                        fieldInfo.SetValue(tempInst, float.Parse(valueStr, CultureInfo.InvariantCulture));
                        break;
                    case "string":
                        fieldInfo.SetValue(tempInst, valueStr);
                        break;
                    case "bool":
                        fieldInfo.SetValue(tempInst, bool.Parse(valueStr));
                        break;
                    // Parentheses are optional: both (1,2,3) and 1,2,3 become Vector3(1, 2, 3).
                    // Fewer than three comma parts throws, extra parts are ignored, and an empty
                    // value throws on the first-character check.
                    case "Vector3":
                        if (valueStr[0] == '(')
                        {
                            valueStr = valueStr.Trim(new char[] { '(', ')' });
                        }
                        string[] values = valueStr.Split(new char[] { ',' });
                        Vector3 vertor = new Vector3(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture));
                        fieldInfo.SetValue(tempInst, vertor);
                        break;
                    // An unknown type name is logged and skipped, leaving the field at its
                    // default.
                    default:
                        Debug.LogError(type + " invalid type");
                        break;
                }
            }
            else
            {
                // Logs the underscore-prefixed name, e.g. _AccArg did not config, then continues
                // with the next element.
                Debug.LogError(field + " did not config");
            }
        }
    }

    /// <summary>
    /// Lists every public property reachable by reflection on UtilArgs with its current value, so
    /// comparing the log against the XML shows which elements took effect.
    /// </summary>
    public void DataTest()
    {
        Type tempType = typeof(UtilArgs);
        PropertyInfo[] propertyInfo = tempType.GetProperties();
        foreach (PropertyInfo item in propertyInfo)
        {
            Debug.Log(item.Name + "  value:" + item.GetValue(this, null));
        }
    }
}
