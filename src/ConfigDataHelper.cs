/*
 * Reads config data by name from one of two sources, loose files under the ConfigFile folder or
 * ConfigFileAssetManager, and reloads every data manager in one call. ReadFileContent, ReadBytes
 * and IsFileExist all branch on UseLocalFile, so both sources must offer the same names.
 * ReloadAllConfig calls ManualReload on each DataMgrSingleton type in a fixed order, which also
 * creates any manager not yet in use, and then hands off to CfgDataCollection.ReloadAll.
 */
using System.Text;
using UnityEngine;

public class ConfigDataHelper
{

    /// <summary>
    /// Returns a constant false, so every call below takes the ConfigFileAssetManager branch.
    /// </summary>
    public static bool UseLocalFile
    {
        get
        {
            //读取线上bundle包中的配置文件   r59
            bool localFlag = false;
            return localFlag;
        }
    }

    /// <summary>
    /// The name carries no extension. On the local path, TextFileHelper tries .txt, .xml and .json
    /// and then the bare name, and returns null if none of them exists.
    /// </summary>
    public static string ReadFileContent(string _fileName)
    {
        if (UseLocalFile)
        {
            //直接使用本地文件   r59
            return TextFileHelper.ReadTextFromFileIgnoreSuffix(Application.dataPath + "/ConfigFile/" + _fileName);
        }
        else
        {
            //读取assetBundle 资源中的配置文件   r59
            //Reload之后会重新加载配置文件   r59
            return MonoSingleton<ConfigFileAssetManager>.inst.LoadText(_fileName);
        }
    }

    /// <summary>
    /// Locally the text is re-encoded as UTF-8, so a missing file gives null; the asset path asks
    /// the manager for the raw bytes.
    /// </summary>
    public static byte[] ReadBytes(string fileName)
    {
        if(UseLocalFile)
        {
            string content = ReadFileContent(fileName);
            if(content != null)
            {
                return Encoding.UTF8.GetBytes(content);
            }
            else
            {
                return null;
            }
        }
        else
        {
            // No UTF-8 round-trip happens on this path; the bytes come back as the manager
            // supplies them.
            return MonoSingleton<ConfigFileAssetManager>.inst.LoadBytes(fileName);
        }
    }

    /// <summary>
    /// Uses the same extension probing as ReadFileContent, so a true result on the local path means
    /// ReadFileContent will find a file.
    /// </summary>
    public static bool IsFileExist(string fileName)
    {
        if(UseLocalFile)
        {
            return TextFileHelper.IsFileExistIgnoreSuffix(Application.dataPath + "/ConfigFile/" + fileName);
        }
        else
        {
            return MonoSingleton<ConfigFileAssetManager>.inst.IsFileExist(fileName);
        }
    }

    public static void ReloadAllConfig()
    {
        // Each ManualReload re-runs that manager's LoadConfig and creates the instance first if it
        // does not exist yet. A manager whose LoadConfig reads another manager's Inst sees that
        // manager's data as it stands at this point, which is already reloaded only if it comes
        // earlier in this sequence.
        DataMgrSingleton<UtilArgs>.ManualReload();
        DataMgrSingleton<PartsDataMgr>.ManualReload();
        DataMgrSingleton<EquipmentDataMgr>.ManualReload();
        DataMgrSingleton<EquipmentSynthesizeMgr>.ManualReload();
        DataMgrSingleton<AIActionParaMgr>.ManualReload();
        DataMgrSingleton<AIPlaneAttrMgr>.ManualReload();
        DataMgrSingleton<PvpRobotDataMgr>.ManualReload();
        DataMgrSingleton<ExpDataMgr>.ManualReload();
        DataMgrSingleton<PlaneEtcInfoMgr>.ManualReload();
        DataMgrSingleton<PlaneAttrMgr>.ManualReload();
        DataMgrSingleton<PremiumDataMgr>.ManualReload();
        // The tech managers are reloaded as a group at this point in the sequence.
        ReloadTechModuleData();
        DataMgrSingleton<WeaponPropertyMgr>.ManualReload();
        DataMgrSingleton<WeaponPriceMgr>.ManualReload();
        DataMgrSingleton<WeaponDiscountDataMgr>.ManualReload();
        DataMgrSingleton<MissileComAttrMgr>.ManualReload();
        DataMgrSingleton<AchievementDataMgr>.ManualReload();
        DataMgrSingleton<ChannelGiftDataManager>.ManualReload();
        DataMgrSingleton<GameEtcCfgMgr>.ManualReload();
        DataMgrSingleton<PlaneCodeMgr>.ManualReload();
        DataMgrSingleton<PhotonParamMgr>.ManualReload();
        DataMgrSingleton<EtcParam>.ManualReload();
        DataMgrSingleton<PlaneSizeMgr>.ManualReload();
        DataMgrSingleton<PlaneRudderAngleDataMgr>.ManualReload();
        DataMgrSingleton<AIMoveStateParamMgr>.ManualReload();
        DataMgrSingleton<BirthPointMgr>.ManualReload();
        DataMgrSingleton<FlyControllerParam>.ManualReload();
        DataMgrSingleton<SupplyBoxDataMgr>.ManualReload();
        DataMgrSingleton<PlaneCameraPosMgr>.ManualReload();
        DataMgrSingleton<EtcUnitAttrMgr>.ManualReload();
        DataMgrSingleton<PvpBonusPkgCfgMgr>.ManualReload();
        DataMgrSingleton<RndBonusPkgCfgMgr>.ManualReload();
        DataMgrSingleton<BlueprintBonusPgkMgr>.ManualReload();
        DataMgrSingleton<PlaneUpgradeDataMgr>.ManualReload();
        // The map group and then the activity group follow the shared managers.
        LoadMapModuleData();
        LoadActivityModuleData();
        DataMgrSingleton<TerrainCloudParamMgr>.ManualReload();
        DataMgrSingleton<EtcUnitCoordMgr>.ManualReload();
        DataMgrSingleton<ResDropDataMgr>.ManualReload();
        DataMgrSingleton<EtcRewardDataMgr>.ManualReload();
        DataMgrSingleton<StoryDramaMgr>.ManualReload();
        DataMgrSingleton<RankDataMgr>.ManualReload();
        DataMgrSingleton<GoldExchangeDataMgr>.ManualReload();
        DataMgrSingleton<IAPProductManager>.ManualReload();
        DataMgrSingleton<LoginBonusDataMgr>.ManualReload();
        DataMgrSingleton<FestivalPlaneDataMgr>.ManualReload();
        DataMgrSingleton<BattleRewardScaleDataMgr>.ManualReload();
        DataMgrSingleton<FestivalShopAddDataMgr>.ManualReload();
        DataMgrSingleton<FestivalGiftDataMgr>.ManualReload();
        DataMgrSingleton<LuaScriptMgr>.ManualReload();
        DataMgrSingleton<FestivalColorSchemeMgr>.ManualReload();
        DataMgrSingleton<MedalCfgMgr>.ManualReload();
        DataMgrSingleton<StoryDialogTweenCfgMgr>.ManualReload();
        DataMgrSingleton<TeamPvpBonusDataMgr>.ManualReload();

        //UI数据加载
        DataMgrSingleton<LimitArgs>.ManualReload();

        // Runs only after every manager above has reloaded.
        CfgDataCollection.ReloadAll();
    }

    /// <summary>
    /// Reloads the four tech tables one after another.
    /// </summary>
    static void ReloadTechModuleData()
    {
        DataMgrSingleton<TechMaxLevMgr>.ManualReload();
        DataMgrSingleton<TechPathMgr>.ManualReload();
        DataMgrSingleton<TechPriceMgr>.ManualReload();
        DataMgrSingleton<TechPropertyMgr>.ManualReload();
    }

    static void ReloadCareerModuleData()
    {
        DataMgrSingleton<CareerChapterDataMgr>.ManualReload();
        DataMgrSingleton<Career_SweepDataMgr>.ManualReload();
        DataMgrSingleton<Career_SurvivalDataMgr>.ManualReload();
        DataMgrSingleton<Career_SpyDataMgr>.ManualReload();
        DataMgrSingleton<Career_PilotlessDataMgr>.ManualReload();
        DataMgrSingleton<Career_DuelDataMgr>.ManualReload();
        DataMgrSingleton<Career_DefenceDataMgr>.ManualReload();
        DataMgrSingleton<Career_BossDataMgr>.ManualReload();
        DataMgrSingleton<Career_BlitzDataMgr>.ManualReload();
        DataMgrSingleton<Career_AirRaidDataMgr>.ManualReload();
        DataMgrSingleton<Career_BattlefieldUnitCoordMgr>.ManualReload();
    }

    /// <summary>
    /// Reloads the map-mode tables, starting with MapBuildingCfgMgr.
    /// </summary>
    static void LoadMapModuleData()
    {
        DataMgrSingleton<MapBuildingCfgMgr>.ManualReload();
        DataMgrSingleton<Map_DefenceDataMgr>.ManualReload();
        DataMgrSingleton<Map_DuelDataMgr>.ManualReload();
        DataMgrSingleton<Map_SurvivalDataMgr>.ManualReload();
        DataMgrSingleton<Map_BlitzDataMgr>.ManualReload();
        DataMgrSingleton<Map_SpyDataMgr>.ManualReload();
        DataMgrSingleton<Map_SweepDataMgr>.ManualReload();
        DataMgrSingleton<Map_PilotlessDataMgr>.ManualReload();
        DataMgrSingleton<Map_AirRaidDataMgr>.ManualReload();
        DataMgrSingleton<Map_BossDataMgr>.ManualReload();
        DataMgrSingleton<Map_ResourceProduceMgr>.ManualReload();
        DataMgrSingleton<Map_AirRaidUnitCoordMgr>.ManualReload();
    }

    /// <summary>
    /// Reloads the activity-mode tables.
    /// </summary>
    static void LoadActivityModuleData()
    {
        DataMgrSingleton<EndlessWaveDataMgr>.ManualReload();
        DataMgrSingleton<DareModeDataMgr>.ManualReload();
        DataMgrSingleton<ActivityModeLimitDataMgr>.ManualReload();
    }

}
