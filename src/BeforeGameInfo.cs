/*
 * Holds the choices made before a battle: game mode, mission index, terrain, map position and
 * mission category. It survives scene loads, so a battle scene can read these values during Awake.
 * Derived flags group the modes, for example into PvP and independent combat.
 */
using UnityEngine;

/// <summary>
/// 为场景提供Awake时必须获取的一些信息。
/// 该脚本使用了不销毁的特性，所以能跨场景获取信息
/// </summary>
public class BeforeGameInfo : MonoSingleton<BeforeGameInfo>
{
    /// <summary>
    /// When true, the TerrainName setter ignores writes, so the terrain set in the inspector stays
    /// in place.
    /// </summary>
    public bool isDebug = false;
    
    [SerializeField]
    GameModes gameMode;

    public GameModes GameMode
    {
        get { return gameMode; }
        set { gameMode = value; }
    }
    ///<summary>
    /// 是否为组队模式, 暂用于限制杀敌数分数.
    ///</summary>
    public bool IsTeamBattle { get; set; }

    /// <summary>
    /// Defaults to 1. BattlefieldPlaneMgr uses it as the key for per-mission data.
    /// </summary>
    int missionIndex = 1;
    public int MissionIndex
    {
        get { return missionIndex; }
        set { missionIndex = value; }
    }

    [SerializeField]
    TerrainNames terrainName;
    public TerrainNames TerrainName
    {
        get { return terrainName; }
        set {
            if (!isDebug)
            {
                terrainName = value;
            }
        }
    }

    ///<summary>
    ///选择的作战区域id.
    ///</summary>
    string mapPosId = string.Empty;
    public string MapPosId
    {
        get { return mapPosId; }
        set { mapPosId = value; }
    }

    ///<summary>
    /// 要开战的任务分类Code
    ///</summary>
    string _missionCategoryCode = "1_1";
    /// <summary>
    /// Setting the code also looks up and caches its category item. The default "1_1" is never
    /// looked up, so MCategoryItem stays null until this setter has run.
    /// </summary>
    public string missionCategoryCode
    {
        get { return _missionCategoryCode; }
        set {
            _missionCategoryCode = value;
            _MCategoryItem = DataMgrSingleton<MissionCategoryMgr>.Inst.GetMissionCategoryItem(value);
        }
    }

    MissionCategoryItem _MCategoryItem;

    public MissionCategoryItem MCategoryItem
    {
        get { return _MCategoryItem; }
    }

    ///<summary>
    /// Debug用信息
    ///</summary>
    public string TestPlaneName;

    void Awake()
    {
        // Keeps the object alive across scene loads, so values set before a battle scene loads can
        // still be read inside it.
        DontDestroyOnLoad(this);
    }

    public override void Release()
    {
    }

    //-----------Common获取时使用-----------

    public bool PvpMode
    {
        get
        {
            // True for both Photon modes. IgnorePauseMode below checks the same two modes.
            return (gameMode == GameModes.PHOTON_VER_1V1 || gameMode == GameModes.PHOTON_VER_2V2);
        }
    }

    public bool PvpMode1V1
    {
        get
        {
            return (gameMode == GameModes.PHOTON_VER_1V1);
        }
    }

    ///<summary>
    /// 暂停模式下，该模式能继续游戏
    ///</summary>
    public bool IgnorePauseMode
    {
        get
        {
            return gameMode == GameModes.PHOTON_VER_1V1 || gameMode == GameModes.PHOTON_VER_2V2;
        }
    }

    ///<summary>
    /// 是否为独立作战模式
    ///</summary>
    public bool IsIndependentCombat
    {
        get
        {
            // SCUFFLE always counts. MISSION counts only when the cached category item exists and
            // its majorIdx is 7, so with no category set the result is false.
            bool isIC = false;
            if (gameMode == GameModes.SCUFFLE)
            {
                isIC = true;
            }
            else if (gameMode == GameModes.MISSION && _MCategoryItem != null && _MCategoryItem.majorIdx == 7)
            {
                isIC = true;
            }

            return isIC;
        }
    }


}
