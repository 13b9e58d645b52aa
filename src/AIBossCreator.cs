/*
 * Spawns a boss AI plane whose look and behavior come from data tables keyed by grade. The boss
 * attribute row gives a plane code, which maps to a boss plane name and then to a prefab name
 * under the AI fighter prefab folder. After instantiation it loads the plane's materials and
 * initializes the UnitManager as an AIPlane with the BossPlanes type and a localized alias chosen
 * by game mode. It then configures AIControl with the grade and the action component, registers
 * the unit by camp, and attaches a fly sound to the child named Fighter.
 */
using UnityEngine;

public class AIBossCreator : IUnitCreator
{
    //////////////////////////////////////////////////////////////////////////////////
    //Singleton
    private static AIBossCreator _instance;
    public static AIBossCreator inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AIBossCreator();
            }
            return _instance;
        }
    }
    //////////////////////////////////////////////////////////////////////////////////

    #region IUnitCreator  function

    public override GameObject CreateUnit(UnitPos unitPos)
    {
        //get basic properties
        AIPlaneAttr attr = DataMgrSingleton<AIPlaneAttrMgr>.Inst.GetBossAIAttr(unitPos.grade);
        string code = attr.GetPlaneCode();
        string planeName = UnitCreatorFactory.GetBossPlaneName(code);
        string prefabName = DataMgrSingleton<PlaneCodeMgr>.Inst.GetPlanePrefabName(planeName);
        Vector3 pos = unitPos.position;
        Quaternion rot = unitPos.rotation;
        Camps camp = unitPos.camp;
        int grade = unitPos.grade;
        // The specific type is fixed to BossPlanes here, so unitPos.specificType is not used.
        SpecificType p_specT = SpecificType.BossPlanes;
        string bossAlias = GetBossAlias();
        //Create obj
        GameObject unit = UnityEngine.Object.Instantiate(MonoSingleton<ResourcePool>.inst.LoadResource("Prefabs/AIFighterPrefabs/" + prefabName), pos, rot) as GameObject;
        // Appending the instance ID keeps names distinct when several instances share one prefab.
        unit.name = prefabName + "_" + unit.GetInstanceID();
        //Update plane material
        unit.GetComponentInChildren<PlaneMaterialLoader>().Load(planeName);

        //add unit manager
        UnitManager unitManager = unit.GetComponent<UnitManager>();
        unitManager.InitUnitManager(UnitType.AIPlane, p_specT, camp, bossAlias);
        unitManager.unitAction.SetGrade(grade);
        //add control
        AIControl control = unit.GetComponent<AIControl>();
        control.SetIntelligent(grade, true);
        control.SetUnitAction((PlaneActionBase)unitManager.unitAction, grade, p_specT, code);

        AddToList(unit, camp, unitManager);

        //add fly sound
        unitManager.unitAction.flyAudio = AddFlySound(unit.transform.Find("Fighter").gameObject);

        return unit;
    }

    /// <summary>
    /// Chooses the boss display name: Dare and Endless modes use fixed localization keys, and any
    /// other mode looks the name up by the current mission index.
    /// </summary>
    string GetBossAlias()
    {
        string str = string.Empty;
        switch (MonoSingleton<BeforeGameInfo>.inst.GameMode)
        {
            case GameModes.Dare:
                str = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("LcSato");
                break;
            case GameModes.Endless:
                str = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("DrGhost");
                break;
            default:
                str = LocalizeUtils.GetBossName(MonoSingleton<BeforeGameInfo>.inst.MissionIndex);
                break;
        }

        return str;
    }


    #endregion
}
