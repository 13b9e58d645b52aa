/*
 * Builds the lists of prefab names and paths to preload for the current battle: the player's
 * plane, the NPC planes including bosses, and extra ground or special units. Each public method
 * reads GameMode and MissionIndex from BeforeGameInfo and dispatches to a per-mode helper. Most
 * helpers follow the same chain: they fetch the mission data, take an AI level from it, look up
 * that level's attribute row, and convert its plane codes to names through PlaneCodeMgr. Most
 * results are merged through AddListToList, which skips empty names and duplicates. Boss names are
 * appended directly after the regular units.
 */
using MyDebug;
using System.Collections.Generic;

public class BattlefieldPlaneMgr
{
    #region Singleton
    /// <summary>
    /// The instance is created on first access to Inst, and the private constructor leaves Inst as
    /// the only way to get one.
    /// </summary>
    static private BattlefieldPlaneMgr _inst;
    private BattlefieldPlaneMgr() { }
    static public BattlefieldPlaneMgr Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new BattlefieldPlaneMgr();
            }
            return _inst;
        }
    }
    #endregion

    /// <summary>
    /// 获取玩家飞机预制路径列表.
    /// </summary>
    public List<string> GetPayerPlaneListToPool()
    {
        // The result always holds exactly one entry: the tutorial plane in TUTORIAL mode,
        // otherwise the player's current plane.
        List<string> list = new List<string>();
        GameModes mode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        switch (mode)
        {
            case GameModes.TUTORIAL:
                list.Add(TutorialMgr.Inst.GetTutorialPlane());
                break;
            default:
                list.Add(Singleton<PlaneRecordMgr>.inst.CurrentPlane);
                break;
        }
        return list;
    }

    /// <summary>
    /// 获取NPC飞机名称预制路径列表, 包括BOSS.
    /// </summary>
    public List<string> GetNpcPlaneNameListToPool()
    {
        // Each mode reads its own data source. The list starts empty, so the branches that merge
        // through AddListToList return no empty or repeated names.
        List<string> npcPlaneNameList = new List<string>();
        GameModes mode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        switch (mode)
        {
            case GameModes.TUTORIAL:
                // AddRange copies the tutorial names as they are, so unlike the other branches it
                // keeps empty or repeated names.
                npcPlaneNameList.AddRange(GetNpcPlaneList_Tutorial());
                break;
            case GameModes.PHOTON_VER_1V1:
            case GameModes.PHOTON_VER_2V2:
                AddListToList(GetNpcPlaneList_Pvp(), npcPlaneNameList);
                break;
            case GameModes.Map_AirRaid:
                AddListToList(GetNpcPlaneList_MapAirRaid(), npcPlaneNameList);
                break;
            case GameModes.Map_Defence:
                AddListToList(GetNpcPlaneList_MapDefence(), npcPlaneNameList);
                break;
            case GameModes.Map_Duel:
                AddListToList(GetNpcPlaneList_MapDuel(), npcPlaneNameList);
                break;
            case GameModes.Map_Blitz:
                AddListToList(GetNpcPlaneList_MapBlitz(), npcPlaneNameList);
                break;
            case GameModes.Map_Sweep:
                AddListToList(GetNpcPlaneList_MapSweep(), npcPlaneNameList);
                break;
            case GameModes.Map_Survival:
                AddListToList(GetNpcPlaneList_MapSurvival(), npcPlaneNameList);
                break;
            case GameModes.Map_Pilotless:
                AddListToList(GetNpcPlaneList_MapPilotless(), npcPlaneNameList);
                break;
            // Spy maps preload no NPC planes and, unlike an unlisted mode, log no error.
            case GameModes.Map_Spy:
                break;
            case GameModes.Map_Boss:
                AddListToList(GetNpcPlaneList_MapBoss(), npcPlaneNameList);
                break;
            case GameModes.Endless:
                AddListToList(GetNpcPlaneList_Endless(), npcPlaneNameList);
                break;
            case GameModes.Dare:
                AddListToList(GetNpcPlaneList_Dare(), npcPlaneNameList);
                break;
            // Any mode not listed above logs an error and returns an empty list.
            default:
                Debug.LogError("未处理npc飞机缓存列表.");
                break;
        }
        return npcPlaneNameList;
    }

    /// <summary>
    /// 获取杂兵实体预制路径
    /// </summary>
    public List<string> GetEtcUnitPrefabPathsToPool()
    {
        List<string> pathlist = new List<string>();

        GameModes mode = MonoSingleton<BeforeGameInfo>.inst.GameMode;
        switch (mode)
        {
            // Pilotless and Sweep each need one fixed unit prefab. Modes not listed here return an
            // empty list.
            case GameModes.Map_Pilotless:
                {
                    pathlist.Add("Prefabs/Pilotless/P1");
                }
                break;
            case GameModes.Map_Sweep:
                {
                    pathlist.Add("Prefabs/EtcUnit/BalloonBomb");
                }
                break;
            case GameModes.Map_AirRaid:
                {
                    int mi = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
                    // Each pack names a unit type for the current mission, and several packs may
                    // share the same type.
                    List<Map_AirRaidUnitCoordMgr.EtcUnitPack> packList = DataMgrSingleton<Map_AirRaidUnitCoordMgr>.Inst.GetEtcUnitPackList(mi);

                    foreach (Map_AirRaidUnitCoordMgr.EtcUnitPack packItem in packList)
                    {
                        string unitPrefabPath = string.Empty;
                        // Unit types other than the three listed leave the path empty, and such
                        // packs are skipped.
                        switch (packItem.unitType)
                        {
                            case SpecificType.AAGun:
                                unitPrefabPath = "Prefabs/EtcUnit/AAGun";
                                break;
                            case SpecificType.AAMissile:
                                unitPrefabPath = "Prefabs/EtcUnit/AAMissile";
                                break;
                            case SpecificType.RadarUnit:
                                unitPrefabPath = "Prefabs/EtcUnit/RadarUnit";
                                break;
                        }

                        if (!string.IsNullOrEmpty(unitPrefabPath))
                        {
                            // Duplicates are removed, so ten AAGun packs still give one AAGun
                            // path.
                            if (!pathlist.Contains(unitPrefabPath))
                            {
                                pathlist.Add(unitPrefabPath);
                            }
                        }
                    }
                }
                break;
        }

        return pathlist;
    }

    /// <summary>
    /// Appends each non-empty item that is not already present. A null array or a null list makes
    /// the call do nothing. Contains is a linear scan, so the cost grows with the list size times
    /// the input size.
    /// </summary>
    void AddArrToList(string[] arr, List<string> list)
    {
        if (arr != null && list != null)
        {
            foreach (string item in arr)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (!list.Contains(item))
                    {
                        list.Add(item);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// This applies the same filtering to a list source. Merging ["A", "", "A", "B"] into ["B"]
    /// leaves ["B", "A"].
    /// </summary>
    void AddListToList(List<string> listFrom, List<string> listTo)
    {
        if (listFrom != null && listTo != null)
        {
            foreach (string item in listFrom)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    if (!listTo.Contains(item))
                    {
                        listTo.Add(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tutorial NPCs take their plane codes from the survival AI table at the tutorial's NPC level.
    /// </summary>
    List<string> GetNpcPlaneList_Tutorial()
    {
        int level = TutorialMgr.Inst.GetNPCLevel();
        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetSurvivalAIAttr(level);
        return PlaneCodeToPlaneName(aiAttr.GetPlaneCodeList());
    }

    /// <summary>
    /// 守卫战.
    /// </summary>
    List<string> GetNpcPlaneList_MapDefence()
    {
        // The chain runs from the mission data for MissionIndex to an AI level, then to an
        // attribute row, then to plane names. If either the data or the row is missing, the result
        // is an empty list.
        List<string> list = new List<string>();
        int missionIndex = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_DefenceData defenceData = DataMgrSingleton<Map_DefenceDataMgr>.Inst.GetDefenceData(missionIndex);
        if (defenceData == null)
        {
            return list;
        }
        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(defenceData.aiLev);
        if (aiAttr == null)
        {
            return list;
        }
        AddListToList(PlaneCodeToPlaneName(aiAttr.GetPlaneCodeList()), list);
        return list;
    }

    /// <summary>
    /// 夜战.
    /// </summary>
    List<string> GetNpcPlaneList_MapBoss()
    {
        // Collects names for every unit level in waves 0 through MaxWave-1, skipping levels that
        // have no attribute row. The boss plane is then added last.
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_BossData bossData = DataMgrSingleton<Map_BossDataMgr>.Inst.GetBossData(m);
        if (bossData == null)
        {
            return list;
        }
        for (int i = 0; i < bossData.MaxWave; i++)
        {
            AiWave wave = bossData.waveList[i];
            for (int p = 0; p < wave.unitList.Count; p++)
            {
                AiWaveUnit unit = wave.unitList[p];
                AIPlaneAttr aiAttrTemp = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(unit.level);
                if (aiAttrTemp == null)
                {
                    continue;
                }
                AddListToList(PlaneCodeToPlaneName(aiAttrTemp.GetPlaneCodeList()), list);
            }
        }

        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetBossAIAttr(bossData.bossID);
        string planeCode = aiAttr.GetPlaneCode();
        // The boss name is built by UnitCreatorFactory from the boss's plane code, not by the
        // PlaneCodeMgr conversion used for regular units.
        string planeName = UnitCreatorFactory.GetBossPlaneName(planeCode);
        // The name is added directly, not through AddListToList, so it is not checked for
        // duplicates or emptiness.
        list.Add(planeName);
        return list;
    }

    List<string> GetNpcPlaneList_MapAirRaid()
    {
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_AirRaidData data = DataMgrSingleton<Map_AirRaidDataMgr>.Inst.GetAirRaidData(m);
        if (data == null)
        {
            return list;
        }
        // This is the same chain as in MapDefence, keyed by aiPlaneLev.
        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(data.aiPlaneLev);
        if (aiAttr == null)
        {
            return list;
        }
        AddListToList(PlaneCodeToPlaneName(aiAttr.GetPlaneCodeList()), list);
        return list;
    }

    List<string> GetNpcPlaneList_MapDuel()
    {
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_DuelData data = DataMgrSingleton<Map_DuelDataMgr>.Inst.GetDuelData(m);
        if (data == null)
        {
            return list;
        }

        // Duel preloads a single plane, looked up directly by aiID rather than through an AI
        // level. The name is added without an empty check.
        string planeName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneName(data.aiID);
        list.Add(planeName);
        return list;
    }

    List<string> GetNpcPlaneList_MapBlitz()
    {
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_BlitzData data = DataMgrSingleton<Map_BlitzDataMgr>.Inst.GetBlitzData(m);
        if (data == null)
        {
            return list;
        }
        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(data.aiLev);
        if (aiAttr == null)
        {
            return list;
        }
        AddListToList(PlaneCodeToPlaneName(aiAttr.GetPlaneCodeList()), list);
        return list;
    }

    List<string> GetNpcPlaneList_MapSweep()
    {
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_SweepData mapData = DataMgrSingleton<Map_SweepDataMgr>.Inst.GetSweepData(m);
        if (mapData == null)
        {
            return list;
        }
        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(mapData.aiPlaneLev);
        if (aiAttr == null)
        {
            return list;
        }
        AddListToList(PlaneCodeToPlaneName(aiAttr.GetPlaneCodeList()), list);
        return list;
    }

    List<string> GetNpcPlaneList_MapSurvival()
    {
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_SurvivalData data = DataMgrSingleton<Map_SurvivalDataMgr>.Inst.GetSurvivalData(m);
        if (data == null)
        {
            return list;
        }

        // Works like MapBoss without a boss entry: it reads every wave up to MaxWave and every
        // unit level in each.
        for (int i = 0; i < data.MaxWave; i++)
        {
            AiWave wave = data.waveList[i];
            for (int p = 0; p < wave.unitList.Count; p++)
            {
                AiWaveUnit unit = wave.unitList[p];
                AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(unit.level);
                if (aiAttr == null)
                {
                    continue;
                }
                AddListToList(PlaneCodeToPlaneName(aiAttr.GetPlaneCodeList()), list);
            }
        }

        return list;
    }

    List<string> GetNpcPlaneList_MapPilotless()
    {
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        Map_PilotlessData data = DataMgrSingleton<Map_PilotlessDataMgr>.Inst.GetPilotlessData(m);
        if (data == null)
        {
            return list;
        }

        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(data.aiPlaneLev);
        if (aiAttr == null)
        {
            return list;
        }

        AddListToList(PlaneCodeToPlaneName(aiAttr.GetPlaneCodeList()), list);

        return list;
    }

    List<string> GetNpcPlaneList_Pvp()
    {
        List<string> list = new List<string>();
        List<PlayerInfo> otherList = PhotonDataMgr.inst.GetOthers();
        foreach (PlayerInfo item in otherList)
        {
            // Each opponent's plane1 code is wrapped in a one-item list so the batch conversion
            // can be reused. AddListToList then drops duplicates when several opponents fly the
            // same plane.
            List<string> codeList = new List<string> { item.plane1 };
            AddListToList(PlaneCodeToPlaneName(codeList), list);            
        }
        return list;
    }

    ///<summary>
    /// 无尽模式.
    ///</summary>
    List<string> GetNpcPlaneList_Endless()
    {
        List<string> list = new List<string>();

        // Only wave 1's ordinary units are preloaded, and later Endless waves are not scanned for
        // regular units.
        EndlessWaveData data = DataMgrSingleton<EndlessWaveDataMgr>.Inst.GetWaveData(1);
        AiWave wave = data.wave;
        for (int p = 0; p < wave.unitList.Count; p++)
        {
            AiWaveUnit unit = wave.unitList[p];
            AIPlaneAttr aiAttrTemp = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(unit.level);
            if (aiAttrTemp == null)
            {
                continue;
            }
            AddListToList(PlaneCodeToPlaneName(aiAttrTemp.GetPlaneCodeList()), list);
        }

        // Waves are numbered 1 through MaxWave inclusive. The loop stops at the first wave with a
        // positive bossID, so if waves 5 and 10 both have bosses, only wave 5's boss is preloaded.
        for (int dataWaveIndex = 1; dataWaveIndex <= DataMgrSingleton<EndlessWaveDataMgr>.Inst.MaxWave; dataWaveIndex++)
        {
            data = DataMgrSingleton<EndlessWaveDataMgr>.Inst.GetWaveData(dataWaveIndex);
            if (data.bossID > 0)
            {
                AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetBossAIAttr(data.bossID);
                string planeCode = aiAttr.GetPlaneCode();
                string planeName = UnitCreatorFactory.GetBossPlaneName(planeCode);
                list.Add(planeName);
                break;
            }
        }
        return list;
    }

    ///<summary>
    /// 超难挑战模式
    ///</summary>
    List<string> GetNpcPlaneList_Dare()
    {
        List<string> list = new List<string>();
        int m = MonoSingleton<BeforeGameInfo>.inst.MissionIndex;
        // The wave units are collected as in MapBoss, and the level's boss plane name is then
        // appended directly.
        DareModeLevelData data = DataMgrSingleton<DareModeDataMgr>.Inst.GetLevelData(m);
        for (int i = 0; i < data.MaxWave; i++)
        {
            AiWave wave = data.waveList[i];
            for (int p = 0; p < wave.unitList.Count; p++)
            {
                AiWaveUnit unit = wave.unitList[p];
                AIPlaneAttr aiAttrTemp = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetOrdinaryAIAttr(unit.level);
                if (aiAttrTemp == null)
                {
                    continue;
                }

                AddListToList(PlaneCodeToPlaneName(aiAttrTemp.GetPlaneCodeList()), list);
            }
        }

        AIPlaneAttr aiAttr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetBossAIAttr(data.bossID);
        string planeCode = aiAttr.GetPlaneCode();
        string planeName = UnitCreatorFactory.GetBossPlaneName(planeCode);
        list.Add(planeName);
        return list;
    }

    List<string> PlaneCodeToPlaneName(List<string> planeCodeList)
    {
        // All code-to-name conversion for regular NPCs and PvP opponents goes through PlaneCodeMgr
        // here. Duel planes and boss names are resolved elsewhere.
        return DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlaneNameList(planeCodeList);
    }
}
