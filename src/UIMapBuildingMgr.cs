/*
 * Places one map building object per position id under this object and passes each building record
 * to the matching UI component. The prefab is chosen by building type and, for captured boss
 * buildings, by position id. Refreshes run in Start and whenever a "LoadMapRecord" message
 * arrives; the listener is added in Awake and removed in OnDestroy. Created objects are cached by
 * position id, so later refreshes reuse them instead of instantiating again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapBuildingMgr : MonoSingleton<UIMapBuildingMgr>
{
    //具体场景预设prefab
    public const string BUILDING_POS_Endless = "v1";
    public const string BUILDING_POS_Dare = "v2";

    //场景位置数据
    public MapBuildingPosMgr posMgr;
    //建筑物Prefab
    public GameObject buildingPrefab_pvp;
    public GameObject buildingPrefab_boss;
    public GameObject buildingPrefab_common;
    public GameObject buildingPrefab_endless;
    public GameObject buildingPrefab_dare;
    public GameObject buildingPrefab_resGold;
    public GameObject buildingPrefab_resChip;
    public GameObject buildingPrefab_resParts;
    public GameObject buildingPrefab_resPM;//加速芯片+氮气

    /// <summary>
    /// Cached transform of this object; every new building is parented to it.
    /// </summary>
    private Transform trans;
    /// <summary>
    /// Maps posId to the building object created for it, so each position holds at most one object
    /// across refreshes.
    /// </summary>
    private Dictionary<string, GameObject> buildingDic = new Dictionary<string, GameObject>();

    public override void Release()
    {
       
    }

    #region Unity
    /// <summary>
    /// Registering here, before Start, means a "LoadMapRecord" message sent early still triggers a
    /// refresh.
    /// </summary>
    void Awake()
    {
        trans = this.transform;
        AddListener();
    }
    void Start()
    {
        RefreshBuildings();
    }

    /// <summary>
    /// Unregistering keeps Messenger from calling OnLoadMapRecord on a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        RemoveListener();
    }
    #endregion

    #region Refresh
    private void RefreshBuildings()
    {
        RefreshBuildings_Coroutine();
    }

    /// <summary>
    /// Walks every record in BuildingList, gets or creates its object, then hands the record to the
    /// component that fits its type. Pvp records get an object but no data. The guide building is
    /// fetched only while the tutorial is running.
    /// </summary>
    private void RefreshBuildings_Coroutine()
    {
        List<MapBuilding> buildingList = MapBuildingRecordMgr.Inst.BuildingList;
        MapBuilding guideBuilding = null;
        if (TutorialMgr.Inst.IsWork)
        {
            guideBuilding = MapBuildingRecordMgr.Inst.GetTutorialGuideBuilding();
        }

        foreach (MapBuilding buildingData in buildingList)
        {
            //处理建筑物生成
            GameObject obj = FindOrCreateItem(buildingData);
            if (obj == null)
            {
                MyDebug.Debug.LogError("数据错误." + buildingData);
                continue;
            }
            //处理建筑物挑战信息
            if (buildingData.buildingType == MapBuildingType.Boss)
            {
                // The cast needs Boss-type records to be MapBuilding_Boss. Captured bosses were
                // given a resource prefab, so UIMapBuilding_Resource is read; uncaptured ones got
                // the boss prefab, read as UIMapBuilding_Common.
                MapBuilding_Boss buildingBossData = (MapBuilding_Boss)buildingData;
                if (buildingBossData.IsCaptured)//已攻占
                {
                    UIMapBuilding_Resource itemController = obj.GetComponent<UIMapBuilding_Resource>();
                    itemController.SetBuildingData(buildingBossData);
                }
                else//未攻占
                {
                    UIMapBuilding_Common itemController = obj.GetComponent<UIMapBuilding_Common>();
                    itemController.SetBuildingData(buildingBossData);
                }
            }
            else if (buildingData.buildingType == MapBuildingType.Normal)
            {
                UIMapBuilding_Common itemController = obj.GetComponent<UIMapBuilding_Common>();
                MapBuilding_Common buildingNormalData = (MapBuilding_Common)buildingData;
                itemController.SetBuildingData(buildingNormalData);

                //处理新手引导
                if (guideBuilding != null && buildingData.posId == guideBuilding.posId)
                {
                    itemController.AddGuideUI();
                }
            }
            else if (buildingData.buildingType == MapBuildingType.Endless)
            {
                UIMapBuilding_Endless itemController = obj.GetComponent<UIMapBuilding_Endless>();
                itemController.SetBuildingData(buildingData);
            }
            else if (buildingData.buildingType == MapBuildingType.Dare)
            {
                UIMapBuilding_Dare itemController = obj.GetComponent<UIMapBuilding_Dare>();
                itemController.SetBuildingData(buildingData);
            }
        }
    }
    #endregion

    #region Create Building
    /// <summary>
    /// Returns the cached object if posId is already known. Otherwise it needs a position from
    /// posMgr and returns null, after logging, when none exists; a new object is cached only if a
    /// prefab was found. A null result makes the caller log and skip the record.
    /// </summary>
    private GameObject FindOrCreateItem(MapBuilding buildingData)
    {
        string posId = buildingData.posId;
        GameObject obj = null;
        if (!buildingDic.TryGetValue(posId, out obj))
        {
            Vector3 pos = Vector3.zero;
            if (!posMgr.TryGetPos(posId, out pos))
            {
                MyDebug.Debug.LogError(posId + " 位置不存在");
                return obj;
            }

            //创建
            obj = CreateItemObj(buildingData);
            if (obj != null)
            {
                obj.name = posId;
                // Parenting first and then setting the world position puts the object exactly at
                // pos; the scale is then reset relative to this manager.
                obj.transform.parent = trans;
                obj.transform.position = pos;
                obj.transform.localScale = Vector3.one;
                buildingDic[posId] = obj;
            }
        }
        return obj;
    }

    /// <summary>
    /// Returns null when GetBuildingPrefab has no prefab for the record.
    /// </summary>
    private GameObject CreateItemObj(MapBuilding buildingData)
    {
        GameObject obj = null;
        GameObject prefab = GetBuildingPrefab(buildingData);
        if (prefab != null)
        {
            obj = Instantiate(prefab) as GameObject;
        }
        return obj;
    }

    /// <summary>
    /// For a captured boss, "bx1" gives the chip prefab, "bx2" the PM prefab, "bx3" the parts
    /// prefab and any other posId the gold prefab. Types not listed here give null.
    /// </summary>
    private GameObject GetBuildingPrefab(MapBuilding buildingData)
    {
        GameObject ret = null;
        MapBuildingType buildingType = buildingData.buildingType;
        if (buildingType == MapBuildingType.Pvp)
        {
            ret = buildingPrefab_pvp;
        }
        else if (buildingType == MapBuildingType.Normal)
        {
            ret = buildingPrefab_common;
        }
        else if (buildingType == MapBuildingType.Boss)
        {
            MapBuilding_Boss buildingData2 = (MapBuilding_Boss)buildingData;
            if (buildingData2.IsCaptured)
            {//已占领
                if (buildingData.posId == "bx1")
                {
                    ret = buildingPrefab_resChip;
                }
                else if (buildingData.posId == "bx2")
                {
                    ret = buildingPrefab_resPM;
                }
                else if (buildingData.posId == "bx3")
                {
                    ret = buildingPrefab_resParts;
                }
                else
                {
                    ret = buildingPrefab_resGold;
                }
            }
            else
            {//未占领
                ret = buildingPrefab_boss;
            }
        }
        else if (buildingType == MapBuildingType.Endless)
        {
            ret = buildingPrefab_endless;
        }
        else if (buildingType == MapBuildingType.Dare)
        {
            ret = buildingPrefab_dare;
        }
        return ret;
    }
    #endregion

    #region Listener

    private void AddListener()
    {
        Messenger.AddListener("LoadMapRecord", OnLoadMapRecord);
    }

    private void RemoveListener()
    {
        Messenger.RemoveListener("LoadMapRecord", OnLoadMapRecord);
    }

    /// <summary>
    /// Existing objects are reused and new records get new objects; objects whose records left the
    /// list stay in place.
    /// </summary>
    private void OnLoadMapRecord()
    {
        RefreshBuildings();
    }
    #endregion

}
